/*
 * On the owning client, Update copies the stick axes from PlayerBehaviour, applies the one-frame
 * toggles, then either pins the body to the chopper or a car, or fires, walks and runs a jump or
 * dive down to height 0. Button methods only set the flags and fields that Update reads. The
 * stream sends position and rotation from the owner, and other copies ease toward the last pose
 * received. JumpFromPlane only acts after GoToPlane, because ride is set only in GoToPlaneRPC on
 * the owner.
 */
using UnityEngine;

/// <summary>
/// Moves the player. The owner walks, jumps, rides the chopper and cars; other copies follow the
/// pose that arrives through the stream. Button requests act once in Update and clear in
/// LateUpdate, so the other scripts see them for that frame.
/// </summary>
public class Controller : Photon.MonoBehaviour
{
    /// <summary>
    /// Overwritten from PlayerBehaviour every owner frame, so values written here from elsewhere do
    /// not last.
    /// </summary>
    public float xAxis;
    public float yAxis;
    public float camxAxis;
    public float camyAxis;
    public bool Jumping;
    /// <summary>
    /// A true value toggles or acts once in Update. LateUpdate then clears it, so a press lasts
    /// exactly one frame.
    /// </summary>
    public bool Crouching;
    public bool Proning;
    public bool Aiming;
    public bool AimOnWeapon;
    public bool Reloading;
    public bool Equiping;
    public bool Bagged;
    public bool InPlane;
    public bool Driving;
    /// <summary>
    /// Non-null while seated. Driving picks the driver seat; otherwise the body sits at the car's
    /// origin.
    /// </summary>
    public CarGround CarIn;
    public int CarSlot;

    public float Speed = 5f;
    public float JumpSpeed = 5f;
    public float DiveSpeed = 20f;
    public GameObject DiveSound;

    PlayerBehaviour pb;
    ClothSerializer cloth;
    Transform ride;
    bool prone;
    bool shooting;
    bool diving;
    /// <summary>
    /// Starts at JumpSpeed and loses 9.81 per second. With 5, a jump from height 0 peaks about 1.27
    /// up and lands after about 1.02 s.
    /// </summary>
    float verticalSpeed;
    /// <summary>
    /// Starts at the spawn point so a remote copy doesn't slide in from the origin before the first
    /// stream arrives.
    /// </summary>
    Vector3 netPos;
    Quaternion netRot = Quaternion.identity;

    void Awake()
    {
        pb = GetComponent<PlayerBehaviour>();
        cloth = GetComponent<ClothSerializer>();
        netPos = transform.position;
        // Another player's copy must not take over the main camera or the HUD.
        if (!photonView.isMine)
        {
            pb.cam.GetComponent<Camera>().enabled = false;
            pb.cam.gameObject.tag = "Untagged";
            GetComponent<HUDBehaviour>().enabled = false;
        }
    }

    void Update()
    {
        if (!photonView.isMine)
        {
            // The blend factor is deltaTime × 10. At 60 fps each frame closes about a sixth of the
            // gap, and at 10 fps or slower it snaps.
            transform.position = Vector3.Lerp(transform.position, netPos, Time.deltaTime * 10f);
            transform.rotation = Quaternion.Slerp(transform.rotation, netRot, Time.deltaTime * 10f);
            return;
        }
        xAxis = pb.xAxis;
        yAxis = pb.yAxis;

        if (Crouching)
        {
            pb.crouch = !pb.crouch;
        }
        if (Proning)
        {
            prone = !prone;
        }
        if (Reloading && pb.currentWeapon)
        {
            pb.currentWeapon.Reload();
        }
        if (Equiping)
        {
            pb.equippedWeapon = !pb.equippedWeapon;
        }

        // The toggles above still apply in a ride, but walking and firing are skipped.
        if (InPlane)
        {
            transform.position = ride.position;
            return;
        }
        if (CarIn)
        {
            transform.position = Driving ? CarIn.DriverPos.position : CarIn.transform.position;
            return;
        }

        // Stays true while the trigger is held. WeaponBase.Fire applies the fire rate and stops on
        // an empty magazine.
        if (shooting && pb.equippedWeapon && pb.currentWeapon)
        {
            pb.currentWeapon.Fire();
        }

        // Crouching or prone halves the speed, so Speed 5 gives 2.5 units per second. The input
        // isn't normalised, so a diagonal (1,1) moves √2 faster.
        float speed = Speed * (pb.crouch || prone ? 0.5f : 1f);
        transform.position += transform.rotation * new Vector3(xAxis, 0f, yAxis) * speed * Time.deltaTime;

        // The ground is at height 0: there is no terrain collision here.
        if (diving)
        {
            transform.position -= Vector3.up * DiveSpeed * Time.deltaTime;
        }
        else if (Jumping)
        {
            verticalSpeed -= 9.81f * Time.deltaTime;
            transform.position += Vector3.up * verticalSpeed * Time.deltaTime;
        }
        // Only a dive or a jump ever lands. Walking keeps whatever height the body has.
        if (transform.position.y <= 0f && (diving || Jumping))
        {
            transform.position = new Vector3(transform.position.x, 0f, transform.position.z);
            Jumping = false;
            verticalSpeed = 0f;
            if (diving)
            {
                diving = false;
                GameObject.Find("DivingSound").GetComponent<WindSound>().Landed = true;
            }
        }
    }

    /// <summary>
    /// Runs after every Update of the frame, so other scripts see the requests before they are
    /// cleared.
    /// </summary>
    void LateUpdate()
    {
        Crouching = false;
        Proning = false;
        Reloading = false;
        Equiping = false;
    }

    public void Jumper()
    {
        // No new jump while airborne, diving, in the chopper or in a car.
        if (!Jumping && !diving && !InPlane && !CarIn)
        {
            Jumping = true;
            verticalSpeed = JumpSpeed;
        }
    }

    public void ShootNow()
    {
        shooting = true;
    }

    public void StopShooting()
    {
        shooting = false;
    }

    public void GetBag()
    {
        cloth.HasBag = true;
    }

    public void WearHelmet(int level, float live)
    {
        pb.HelmetMultipler = level;
        pb.HelmetLive = live;
        cloth.HasHelmet = true;
    }

    public void HelmetOff()
    {
        cloth.HasHelmet = false;
    }

    public void GoToPlane()
    {
        photonView.RPC("GoToPlaneRPC", PhotonTargets.All, null);
    }

    [PunRPC]
    void GoToPlaneRPC()
    {
        // Each client tags its own copy Player and every other copy Enemy. The enemy searches and
        // the win check count these tags.
        gameObject.tag = photonView.isMine ? "Player" : "Enemy";
        GameObject chopper = GameObject.FindGameObjectWithTag("Chopper");
        // If no object is tagged Chopper, InPlane stays false and JumpFromPlane does nothing.
        if (photonView.isMine && chopper)
        {
            ride = chopper.GetComponent<Chopper>().DropPos;
            InPlane = true;
        }
    }

    public void JumpFromPlane()
    {
        if (!InPlane)
        {
            return;
        }
        InPlane = false;
        transform.position = ride.position;
        GameObject.Find("MyGameCanvas").GetComponent<ControlObject>().parachuteIcon.SetActive(false);
        Instantiate(DiveSound, transform.position, Quaternion.identity);
        diving = true;
    }

    public void GetInCar()
    {
        // Without this, a trigger held on entry would fire again once GetOutCar clears CarIn.
        shooting = false;
    }

    public void GetOutCar()
    {
        // The get-out button is never hidden: a press while walking does nothing.
        if (CarIn == null)
        {
            return;
        }
        // GetOut takes the slot counted from 1, while OutSlots is indexed from 0. Both need CarIn,
        // so they run before it is cleared.
        CarIn.GetOut(CarSlot + 1);
        transform.position = CarIn.OutSlots[CarSlot].position;
        Driving = false;
        CarIn = null;
        GameObject.Find("CarCanvas").transform.GetChild(1).gameObject.SetActive(false);
    }

    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            // Written and read in the same order: position, then rotation.
            stream.SendNext(transform.position);
            stream.SendNext(transform.rotation);
        }
        else
        {
            netPos = (Vector3)stream.ReceiveNext();
            netRot = (Quaternion)stream.ReceiveNext();
        }
    }
}
