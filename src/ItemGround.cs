/*
 * A ground pickup that is a bag, helmet, vest or item id. Grab hands it to the local ControlObject
 * and destroys the pickup on every client through an RPC. The first Player or WaitingPlayer
 * entering the trigger gets a grab prompt and an ItemGroundIcon, which are removed when that same
 * collider leaves.
 */
using UnityEngine;

public class ItemGround : Photon.MonoBehaviour {

	public int id;
	public bool Bag,Helmet,Vest;
	bool once = false;
	public Transform Player;
	public Transform Scaler;
	public Transform Icon;
	ControlObject myCan;
	public int BulletCount;
	public GameObject GrabCanvas;
	public int Level;
	public float HelmetLive;
	// Use this for initialization
	void Start () {
		myCan=GameObject.Find("MyGameCanvas").GetComponent<ControlObject>();
		GrabCanvas=myCan.GrabCanvas;
	}
	void Update () {
	}
	public void Grab(){
		if(Bag){
			// A bag is taken only if none is carried; otherwise the pickup stays.
			if(!myCan.Bagged){
				myCan.GrabBag();
				photonView.RPC("OpenIt",PhotonTargets.All);
				print("yerdenal");
			}
		}else{
			if(Helmet){
				myCan.WearHelmet(Level,HelmetLive);
				photonView.RPC("OpenIt",PhotonTargets.All);
			}else{
				if(Vest){
					myCan.myPlayerBehav.gameObject.GetComponent<ClothSerializer>().HasVest=true;
					photonView.RPC("OpenIt",PhotonTargets.All);
				}else{
					if(myCan.HasSlot()){
						// For ids above 3, BulletCount is handed over as GrabbedAmmo before
						// GrabItem runs.
						if(id>3){
							myCan.GrabbedAmmo=BulletCount;
						}
						myCan.GrabItem(id);
						photonView.RPC("OpenIt",PhotonTargets.All);
					}else{
						// With no free slot, the pickup stays and FullBlinker is called instead.
						myCan.FullBlinker();
					}
				}
			}
		}
	}
	[PunRPC]
	void OpenIt(){
		Destroy(gameObject);
	}
	/// <summary>
	/// Sends the value to every client, so a later Grab on any client reads the same count.
	/// </summary>
	public void BulletFix(int x){
		photonView.RPC("FixBullets",PhotonTargets.All,x);
	}
	[PunRPC]
	void FixBullets(int x){
		BulletCount=x;
	}
	public void HelmetLiver(float Live){
		photonView.RPC("helmetFix",PhotonTargets.All,Live);
	}
	[PunRPC]
	void helmetFix(float live){
		HelmetLive=live;
	}
	void OnTriggerEnter(Collider col){
		if(!once){
			if(col.gameObject.tag=="Player" || col.gameObject.tag=="WaitingPlayer"){
				once=true;
				Player=col.transform;
				GameObject s=Instantiate(GrabCanvas,transform.position,transform.rotation) as GameObject;
				s.transform.parent=transform;
				s.transform.localPosition=Vector3.zero;
				s.transform.localEulerAngles=Vector3.zero;
				// Sibling index 0 keeps the prompt as child 0, which OnTriggerExit destroys.
				s.transform.SetSiblingIndex(0);
				Scaler=s.transform.GetChild(0).transform;
				Icon=s.transform.GetChild(0).transform.GetChild(0).transform;
				gameObject.AddComponent(typeof(ItemGroundIcon));
			}
		}
	}
	void OnTriggerExit(Collider col){
		if(once){
			if(col.transform==Player){
				once=false;
				Player=null;
				if(GetComponent<ItemGroundIcon>()){
					Destroy(GetComponent<ItemGroundIcon>());
				}
				Destroy(transform.GetChild(0).gameObject);
			}
		}
	}
}
