/*
 * Turns a door child toward a target rotation that a Photon RPC toggles between closed and ±90
 * degrees, and plays open and close sounds. A Player-tagged object entering the trigger makes this
 * the DoorCanvas's door and shows its prompt. Grab uses that player's side of the door to pick the
 * swing direction.
 */
using UnityEngine;

public class Doors : Photon.MonoBehaviour {
	bool once=false;
	public Transform Player;
	public DoorCanvas myDoorCanvas;
	public bool Open=false;
	public Transform myDoor;
	AudioSource sound;
	float OpenAngle;
	Transform DoorTarget;
	public bool Reverse=false;
	// Use this for initialization
	void Start () {
		if(myDoor==null){
			myDoor=transform.GetChild(0).transform;
		}
		if(myDoor!=null){
			myDoor.gameObject.isStatic=false;
		}
		if(myDoor!=null){
			myDoor.GetComponent<BoxCollider>().isTrigger=false;
		}
		if(myDoor!=null){
			myDoor.gameObject.layer=2;
		}
		if(GetComponent<AudioSource>()==null){
			sound = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
			sound.spatialBlend=1.0f;
			sound.minDistance=1;
			sound.maxDistance=7;
			sound.rolloffMode=AudioRolloffMode.Linear;
		}else{
			sound=GetComponent<AudioSource>();
		}
		// An empty transform sharing the door's parent; its local Euler angles are the rotation
		// LateUpdate drives the door toward.
		DoorTarget=new GameObject().transform;
		DoorTarget.transform.parent=myDoor.transform.parent;
		DoorTarget.localEulerAngles=Vector3.zero;
	}
	void LateUpdate(){
		// At 150 degrees per second, a 90-degree swing takes about 0.6 seconds.
		if(myDoor.rotation!=DoorTarget.rotation)
			myDoor.rotation=Quaternion.RotateTowards(myDoor.rotation,DoorTarget.rotation,Time.deltaTime*150);
	}
	public void Grab(){
		Vector3 localPos=myDoor.transform.InverseTransformPoint(Player.transform.position);
		// A player at exactly x == 0 matches neither branch, so the previous OpenAngle is sent.
		if(localPos.x>0){
			OpenAngle=-90*((Reverse)?(-1):(1));
		}
		if(localPos.x<0){
			OpenAngle=90*((Reverse)?(-1):(1));
		}
		photonView.RPC("OpenIt",PhotonTargets.All,OpenAngle);
	}
	[PunRPC]
	void OpenIt(float x){
		// Open flips on each call, so the same RPC both opens and closes; x is used only when
		// opening.
		Open=!Open;
		if(Open){
			sound.PlayOneShot(GameObject.Find("Gameengine").GetComponent<WeaponTaker>().Doors[0]);
			OpenAngle=x;
			DoorTarget.localEulerAngles=new Vector3(0,x,0);
		}else{
			sound.PlayOneShot(GameObject.Find("Gameengine").GetComponent<WeaponTaker>().Doors[1]);
			DoorTarget.localEulerAngles=new Vector3(0,0,0);
		}
	}
	void OnTriggerEnter(Collider col){
		if(!once && col.gameObject.tag=="Player"){
			if(myDoorCanvas==null){
				myDoorCanvas=GameObject.Find("DoorCanvas_").GetComponent<DoorCanvas>();
			}
			if(myDoorCanvas.myDoor!=this){
				myDoorCanvas.myDoor=this;
			}
			myDoorCanvas.transform.GetChild(0).gameObject.SetActive(true);
			once=true;
			Player=col.transform;
		}
	}
	void OnTriggerExit(Collider col){
		if(once && col.gameObject.tag=="Player"){
			Player=null;
			once=false;
			myDoorCanvas.transform.GetChild(0).gameObject.SetActive(false);
		}
	}
}
