/*
 * Flies a supply helicopter toward the TargetCircle object and spawns one crate from DropList
 * after a random delay. The master client claims ownership and runs the drop timer. The owner
 * moves the helicopter and streams its pose, the remaining DropTime and the chosen DropId so other
 * clients copy them. Every client destroys its copy 180 seconds after Start.
 */
using UnityEngine;
using System.Collections;

public class ChopperAirDrop : Photon.MonoBehaviour
{
    Vector3 Pos;
    Quaternion Rot;

    public Transform DropPos;
    public Transform Pervane1;
    public Transform Pervane2;
    bool Go;
    public bool doOnce;
    ControlObject myc;
    public GameObject[] DropList;
    public int DropId;
    public float DropTime;
    void Start()
    {
        myc=GameObject.Find("MyGameCanvas").GetComponent<ControlObject>();
        // Float Random.Range is inclusive, so the delay lies between 3 and 9 seconds; non-owners'
        // values are overwritten by the stream.
        DropTime=Random.Range(3f,9f);
        transform.LookAt(GameObject.Find("TargetCircle").transform.position);
        if(photonView.isMine)
    {
        // Flattening the rotation to yaw keeps the flight level even if the target lies above or
        // below.
        transform.localEulerAngles=new Vector3(0,transform.localEulerAngles.y,0);
        // Integer Random.Range excludes the upper bound, so any DropList index can be picked.
        DropId=Random.Range(0,DropList.Length);
    }
        StartCoroutine(KillThis());
    }
    IEnumerator KillThis()
    {
        yield return new WaitForSeconds(180);
        Destroy(this.gameObject);
    }
    // Update is called once per frame
    void Update()
    {
        if(Pervane1)
        Pervane1.Rotate(0,Time.deltaTime*720,0);
        if(Pervane2)
        Pervane2.Rotate(0,Time.deltaTime*720,0);

        if(PhotonNetwork.player.isMasterClient)
        {
            if(photonView.ownerId!=PhotonNetwork.player.ID)
            {
                photonView.RequestOwnership();
            }
            // The timer runs only while doOnce is true. Example: DropTime 0.01 with a 0.02 frame
            // becomes -0.01. The next frame takes the else branch and spawns the crate, and Go
            // blocks any further spawn.
            if(doOnce && DropTime>=0)
            {
                DropTime-=Time.deltaTime;
            }
            else
            if(doOnce && DropTime<=0 && !Go)
            {
                Go=true;
                // Spawned as a scene object, so it belongs to the room rather than this client;
                // PUN loads it by the prefab's name.
                PhotonNetwork.InstantiateSceneObject(DropList[DropId].name, DropPos.position, Quaternion.identity, 0, null);
            }
        }

        if (photonView.isMine)
        {
            transform.Translate(Vector3.forward*Time.deltaTime*20);
                Pos=transform.position;
                Rot=transform.rotation;
        }
        else
        {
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
            stream.SendNext(DropTime);
            stream.SendNext(DropId);
        }
        else
        {
            Pos = (Vector3)stream.ReceiveNext();
            Rot = (Quaternion)stream.ReceiveNext();
            DropTime = (float)stream.ReceiveNext();
            DropId = (int)stream.ReceiveNext();
        }
    }
}
