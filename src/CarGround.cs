/*
 * Handles boarding, damage and explosion for a two-seat car whose driving is done by CarDrive on
 * the same object. A trigger records the first Player-tagged root that enters, and Update scales
 * in a seat prompt for it. GetIn and GetOut run on the boarding client and set up local controls
 * and timing. They then broadcast GetInRPC or GetOutRPC so every client updates seat flags, the
 * driver model and the handbrake. Damage arrives through CarHitted and is applied only by the
 * view's owner. At zero the owner broadcasts explodeCar, which sets the Exploded flag that both
 * this class and CarDrive check.
 */
using UnityEngine;

public class CarGround : Photon.MonoBehaviour
{
    /// <summary>
    /// Set while a Player is tracked in the trigger, so a second one entering is ignored until the
    /// first leaves.
    /// </summary>
    bool once;
    public Transform Player;
    public Transform Scaler1;
    public Transform Scaler2;
    public Transform Icon1;
    public Transform Icon2;
    public bool Slot1;
    public bool Slot2;
    public int id1;
    public int id2;
    public Transform CamPos;
    public Transform[] OutSlots;
    Rigidbody myB;
    public GameObject myDriver;
    public GameObject CarCover;
    public Transform DriverPos;
    /// <summary>
    /// Remaining health; only the owning client's value is decremented.
    /// </summary>
    public float Damage;
    public GameObject ExplosionObjet;
    public GameObject BodyDriver;
    public AudioClip ExploAudio;
    public bool Exploded;
    int PlayerID;
    int Lastx; // only 1 and 2 values .... 1 for driver 2 for passanger
    int DriverId;
    int PassangerId;
    // Use this for initialization
	void Start ()
    {
        Damage=500; //will change for car types
        // Holds the car in place until a driver boards; GetInRPC releases it and GetOutRPC sets it
        // again.
        gameObject.GetComponent<CarDrive>().handbrakeInput=1; // for run start
        myB = GetComponent<Rigidbody>();
        // Each car spawns its own cover object and hands it this car's CarDrive.
        GameObject Spawncar = Instantiate(CarCover, transform.position, transform.rotation);
        Spawncar.GetComponent<CarCover>().myCar=GetComponent<CarDrive>();
        // Integer Random.Range excludes the upper bound, so names run from 0 to 19.
        Spawncar.gameObject.name=Random.Range(0,20).ToString(); //was giving same name for everyCar dunno why
    }

	
	// Update is called once per frame
	void Update ()
    {
        if(Player)
        {
            // Scaler1 eases toward full size while seat 1 is free and toward zero once it is
            // taken, closing a fraction deltaTime*20 of the remaining gap each frame.
            if (!Slot1)
            {
            Scaler1.localScale = Vector3.Lerp(Scaler1.localScale, new Vector3(1,1,1), Time.deltaTime*20);
            }
            else
            {
            Scaler1.localScale = Vector3.Lerp(Scaler1.localScale, Vector3.zero, Time.deltaTime*20);
            
            }
            Icon1.LookAt(Camera.main.transform.position);
        }
        else
        {
            // With nobody in range, both prompts vanish at once rather than easing.
            Scaler1.localScale = Vector3.zero;
            Scaler2.localScale = Vector3.zero;
        }
    }
    public void HitbyPlayer(int shooterid,float dmg,float multipler)
    {
        // Hits on the car body pass to the driver's PlayerBehaviour; with no driver the hit is
        // dropped.
        if(myDriver) // kill driver
        {
          myDriver.gameObject.GetComponent<PlayerBehaviour>().HitbyPlayer(shooterid,dmg,multipler);
        }
    }
    public void CarHitted(int ShooterID,float dmg)
    {
        // Sent to every client, but CarDamager changes state only on the owner.
        photonView.RPC("CarDamager", PhotonTargets.All,ShooterID,dmg);
    }
    [PunRPC]
    void CarDamager(int ShooterId,float dmg)
    {
        if(photonView.isMine)
        {
        Damage-=dmg;
        // The Exploded check stops later hits from broadcasting the explosion again once the flag
        // is set.
        if(Damage<=0 && !Exploded)
        {
        //do driverdeath
        photonView.RPC("explodeCar", PhotonTargets.All);
            if(Slot1)
            {
                // A driver in seat 1 takes 500 damage, credited to the shooter.
                myDriver.gameObject.GetComponent<PlayerBehaviour>().HitbyPlayer(ShooterId,500,1); // damage the driver
            }
        }
        }

    }
    [PunRPC]
    void explodeCar()
    {
        Exploded=true;
        ExplosionObjet.SetActive(true);
        // Upward force scales with mass, so heavier cars are lifted alike.
        GetComponent<Rigidbody>().AddForce(transform.up*GetComponent<Rigidbody>().mass*10000*Time.deltaTime);
        GetComponent<AudioSource>().pitch=1;
        GetComponent<AudioSource>().volume=1;
        GetComponent<AudioSource>().minDistance=15;
        GetComponent<AudioSource>().maxDistance=150;
        GetComponent<AudioSource>().PlayOneShot(ExploAudio);
    }
    public void GetIn(int x)
    {
        // Only the driver seat takes ownership, so this client's CarDrive becomes the one whose
        // inputs and pose are streamed.
        if(x==1)
        if(photonView.ownerId!=PhotonNetwork. player.ID)
        {
         photonView.RequestOwnership();   
        }
        if(x==1)
        {            
            // The physics timestep tightens to 0.05 while driving; GetOut sets it to 0.1.
            Time.fixedDeltaTime=0.05f;
            GameObject.Find("CarCanvas").transform.GetChild(1).gameObject.SetActive(true);
            // Points the mobile buttons at this car's CarDrive; GetOut clears it.
            GameObject.Find("RCCCanvas").GetComponent<RCC_MobileButtons>().carControllers = gameObject.GetComponent<CarDrive>();
            id1=PhotonNetwork.player.ID;
            Player.gameObject.GetComponent<Controller>().Driving=true;
            Player.gameObject.GetComponent<Controller>().CarIn=this;
            Player.gameObject.GetComponent<Controller>().GetInCar();
            Player.gameObject.GetComponent<Controller>().CarSlot=0;
        }
        if(x==2)
        {
            id2=PhotonNetwork.player.ID;
            Player.gameObject.GetComponent<Controller>().CarIn=this;
            Player.gameObject.GetComponent<Controller>().GetInCar();
            Player.gameObject.GetComponent<Controller>().CarSlot=1;
        }
        // Broadcasts the seat, the local player's PhotonView id and the saved Gender index, so
        // every client can attach the driver and pick the model.
        photonView.RPC("GetInRPC", PhotonTargets.All,x,GameObject.Find("MyGameCanvas").GetComponent<ControlObject>().myManController.gameObject.GetComponent<PhotonView>().viewID,PlayerPrefs.GetInt("Gender"));
    }
    [PunRPC]
    void GetInRPC(int x,int ID,int Char)
    {
        if(x==1)
        {
        myDriver=PhotonView.Find(ID).gameObject;
        }
        Lastx=x;
        if(x==1)
        {
            BodyDriver.tag="AimHelpObj";
        Slot1=true;
        gameObject.GetComponent<CarDrive>().handbrakeInput=0;
        GetComponent<AudioSource>().Play();
        var models = GameObject.Find("Gameengine").GetComponent<WeaponTaker>().EmptyPlayerModels;
        // An out-of-range Char skips the model, but the seat state above is still set.
        if(Char>=0 && Char<models.Length)
        {
        GameObject newDriver = Instantiate(models[Char],DriverPos.position,DriverPos.rotation);
        // Parented under DriverPos with zeroed local offset and rotation and unit scale, so the
        // model rides with the car.
        newDriver.transform.parent=DriverPos;
        newDriver.transform.localPosition=Vector3.zero;
        newDriver.transform.localEulerAngles=Vector3.zero;
        newDriver.transform.localScale=new Vector3(1,1,1);
        }
        }
        if(x==2)
        {
        Slot2=true;

        }
    }
    public void GetOut(int x)
    {
        Time.fixedDeltaTime=0.1f;
        photonView.RPC("GetOutRPC",PhotonTargets.All,x);
        GetComponent<SphereCollider>().enabled=false; // to solve stuck player on get out
        GetComponent<SphereCollider>().enabled=true;
        GameObject.Find("RCCCanvas").GetComponent<RCC_MobileButtons>().carControllers=null;
    }
    [PunRPC]
    void GetOutRPC(int x)
    {
        if(x==1)
        {
            BodyDriver.tag="Untagged";
        myDriver=null;
        Slot1=false;
        gameObject.GetComponent<CarDrive>().handbrakeInput=1;
        GetComponent<AudioSource>().Stop(); // close speed sounds
        // Destroy takes effect at the end of the frame, so childCount stays stable while this loop
        // runs.
        for(int i =0;i<DriverPos.childCount;i++)
        {
          Destroy(DriverPos.GetChild(i).gameObject);
        }
        }
        if(x==2)
        {
        Slot2=false;
        }
    }
    void OnTriggerEnter(Collider col)
    {
        // Exploded cars never pick up a new Player.
        if(!once && col.transform.root.gameObject.tag=="Player" && !Exploded)
        {
            once =true;
            Player = col.transform.root.transform;
        }    
    }
    void OnTriggerExit(Collider col)
    {
        // Any Player-tagged root that leaves clears the tracked player, not only the one stored.
        if(once && col.transform.root.gameObject.tag=="Player")
        {
            once =false;
            Player = null;
        }
    }

}
