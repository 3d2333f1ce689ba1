/*
 * Moves a shared helicopter that the master client owns and flies forward once a start condition
 * holds. Every client spins its rotors and shows a parachute prompt. The master sets Go, together
 * with onceIcon, when the count of Enemy-tagged objects equals the number of other players and
 * ControlObject.LeftTime is at most 1. The owner's position, rotation and onceIcon reach other
 * clients through OnPhotonSerializeView, and those clients ease their transform toward them.
 */
using UnityEngine;

public class Chopper : Photon.MonoBehaviour
{
    Vector3 Pos;
    Quaternion Rot;

    public Transform CamAimPos;
    public Transform DropPos;
    public Transform Pervane1;
    public Transform Pervane2;
    bool Go;
    bool onceIcon;
    bool doOnce;
    ControlObject myc;
	
    void Start()
    {
        myc=GameObject.Find("MyGameCanvas").GetComponent<ControlObject>();
    }
    // Update is called once per frame
    void Update()
    {
        // Each rotor turns 720 degrees per second about its local Y axis.
        if(Pervane1)
        Pervane1.Rotate(0,Time.deltaTime*720,0);
        if(Pervane2)
        Pervane2.Rotate(0,Time.deltaTime*720,0);

        if (PhotonNetwork.player.isMasterClient)
        {
            if(photonView.ownerId!=PhotonNetwork. player.ID)
         {
         photonView.RequestOwnership();   
         }
            if (!Go && (GameObject.FindGameObjectsWithTag("Enemy").Length == PhotonNetwork.otherPlayers.Length)  && myc.LeftTime<=1)
			{
				Go = true;
				onceIcon=true;
			}
        }

        // onceIcon arrives from the master. doOnce makes each client show the parachute icon and
        // hide the preparing message only once, and only while its own controller is in the plane.
        if(onceIcon && GameObject.Find("MyGameCanvas").GetComponent<ControlObject>().myManController.InPlane && !doOnce)
        {
         doOnce=true;
         GameObject.Find("MyGameCanvas").GetComponent<ControlObject>().parachuteIcon.SetActive(true);   
         GameObject.Find("PreparingMsg").transform.GetChild(0).gameObject.SetActive(false);   
        }
        if (photonView.isMine)
        {
            // Without braces, only the translate depends on Go; the owner records its pose every
            // frame either way.
            if (Go)
                transform.Translate(Vector3.forward*Time.deltaTime*20);
                Pos=transform.position;
                Rot=transform.rotation;
        }
        else
        {
            // Remote copies close a fraction deltaTime*5 of the gap per frame and take the
            // rotation as received.
            transform.position = Vector3.Lerp(transform.position, Pos, Time.deltaTime*5);
            transform.rotation = Rot;
        }
    }
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            stream.SendNext(Pos);
            stream.SendNext(Rot);
            stream.SendNext(onceIcon);
        }
        else
        {
            Pos = (Vector3)stream.ReceiveNext();
            Rot = (Quaternion)stream.ReceiveNext();
            onceIcon = (bool)stream.ReceiveNext();
        }
    }
}
