/*
 * Swaps the player's animator controller between a dance and a standard controller on every client
 * through Photon RPCs. Only the owning client starts the dance, and any movement, jump or crouch
 * input stops it.
 */
using UnityEngine;

public class DanceAnimator : Photon.MonoBehaviour {
	private PlayerBehaviour pb;
	private Animator animator;
	public RuntimeAnimatorController standart;
	public RuntimeAnimatorController dance;
	public bool dancing=false;

	// Use this for initialization
	void Start () {
		pb=GetComponent<PlayerBehaviour>();
		animator=pb.playerAnimator;
		if(photonView.isMine)
			GameObject.Find("MyGameCanvas").GetComponent<ControlObject>().DanceButton.SetActive(true);
	}
	
	// Update is called once per frame
	void Update () {
		// Only the owner checks input, because dancing is set only by DanceMe and StopDance on the
		// owning client.
		if(photonView.isMine && dancing){
			if(pb.xAxis!=0 || pb.yAxis!=0 || pb.controller.Jumping || pb.controller.Crouching)
				StopDance();
		}
	}
	public void DanceMe(){
		dancing=true;
		photonView.RPC ("dancerpc",PhotonTargets.All,null);
	}
	[PunRPC]
	void dancerpc(){
		animator.runtimeAnimatorController=dance;
	}
	public void StopDance(){
		dancing=false;
		photonView.RPC ("stopdancerpc",PhotonTargets.All,null);
	}
	[PunRPC]
	void stopdancerpc(){
		animator.runtimeAnimatorController=standart;
	}
}
