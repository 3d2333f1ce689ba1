/*
 * When the chopper leaves this trigger and ControlObject's LeftTime is 2 or less, the master
 * client sends JumpAll to all players through Photon. Each client then retags the chopper, makes
 * its local player jump if still aboard, and later flags and destroys the chopper.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlaneJumper : Photon.MonoBehaviour {
	bool once, bonce;
	GameObject Chopper;
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}
	void OnTriggerExit(Collider x)
	{
		// bonce limits this to one firing per client.
		if (!bonce)
		{
			if (x.gameObject.tag == "Chopper") {
				if (GameObject.Find ("MyGameCanvas").GetComponent<ControlObject> ().LeftTime <= 2) { 
					bonce = true;
					print ("I MADE IIIIIIIIT");
					if (PhotonNetwork.player.isMasterClient) {

						photonView.RPC ("JumpAll", PhotonTargets.All);
					}
				}
			}
		}
	}
	[PunRPC]
	void JumpAll()
	{
		Chopper = GameObject.FindGameObjectWithTag ("Chopper").gameObject; 
		// The new tag keeps later lookups by the Chopper tag from finding it again.
		Chopper.gameObject.tag = "Finish";
		StartCoroutine (killChopper ());
		if (GameObject.FindGameObjectWithTag ("Player").GetComponent<Controller>().InPlane) { 
			GameObject.FindGameObjectWithTag ("Player").GetComponent<Controller> ().JumpFromPlane ();
		}

	}
	/// <summary>
	/// ChopperGone is set after 5 seconds and the chopper is destroyed 25 seconds later, 30 in all.
	/// </summary>
	IEnumerator killChopper(){
		yield return new WaitForSeconds (5f);
		GameObject.Find ("Gameengine").GetComponent<WorkerInGame> ().ChopperGone = true;
		yield return new WaitForSeconds (25f);
		Destroy (Chopper);
	}
}
