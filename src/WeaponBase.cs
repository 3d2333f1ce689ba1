using UnityEngine;

/// <summary>
/// A weapon in the player's hands. A shot takes a bullet from the magazine, adds recoil and hits the
/// nearest target close to the camera's aim within range; a reload fills the magazine from the
/// pool of its ammo type (item id 4 AR, 5 SMG, 6 SR, 7 PS, 8 SG, as in ControlObject.bulletCheck).
/// </summary>
public class WeaponBase : MonoBehaviour
{
    public bool Scopable;
    public float currentRecoil;
    public float damage = 20f;
    // Seconds between shots while the trigger is held.
    public float fireRate = 0.1f;
    public int magazine = 30;
    public int bullets;
    public float recoilPerShot = 0.05f;
    public float recoilRecovery = 0.2f;
    public int ammoType = 4;
    public float range = 150f;
    // Degrees off the camera's forward that still count as a hit.
    public float hitAngle = 5f;

    PlayerBehaviour pb;
    float nextShot;

    void Awake()
    {
        pb = transform.root.GetComponent<PlayerBehaviour>();
    }

    void Update()
    {
        currentRecoil = Mathf.MoveTowards(currentRecoil, 0f, recoilRecovery * Time.deltaTime);
    }

    public void Fire()
    {
        if (bullets <= 0 || Time.time < nextShot)
        {
            return;
        }
        bullets--;
        nextShot = Time.time + fireRate;
        currentRecoil += recoilPerShot;
        GameObject target = FindTarget();
        if (target)
        {
            int shooter = PhotonNetwork.player.ID;
            if (target.tag == "Enemy")
            {
                target.GetComponent<PlayerBehaviour>().HitbyPlayer(shooter, damage, 1f);
                GameObject.Find("MyGameCanvas").GetComponent<ControlObject>().HitPoint(damage);
            }
            else
            {
                CarGround car = target.transform.root.GetComponent<CarGround>();
                car.CarHitted(shooter, damage);
                car.HitbyPlayer(shooter, damage, 1f);
            }
        }
        ShowAmmo();
    }

    GameObject FindTarget()
    {
        GameObject best = null;
        float distance = range;
        foreach (string tag in new[] { "Enemy", "AimHelpObj" })
        {
            foreach (GameObject candidate in GameObject.FindGameObjectsWithTag(tag))
            {
                Vector3 toTarget = candidate.transform.position - pb.cam.position;
                if (toTarget.magnitude <= distance && Vector3.Angle(pb.cam.forward, toTarget) <= hitAngle)
                {
                    distance = toTarget.magnitude;
                    best = candidate;
                }
            }
        }
        return best;
    }

    public void Reload()
    {
        int taken = Mathf.FloorToInt(Mathf.Min(magazine - bullets, Pool));
        bullets += taken;
        Pool -= taken;
        ShowAmmo();
    }

    int Pool
    {
        get
        {
            switch (ammoType)
            {
                case 4: return pb.ARAmmo;
                case 5: return pb.SMGAmmo;
                case 6: return pb.SRAmmo;
                case 7: return pb.PSAmmo;
                default: return pb.SGAmmo;
            }
        }
        set
        {
            switch (ammoType)
            {
                case 4: pb.ARAmmo = value; break;
                case 5: pb.SMGAmmo = value; break;
                case 6: pb.SRAmmo = value; break;
                case 7: pb.PSAmmo = value; break;
                default: pb.SGAmmo = value; break;
            }
        }
    }

    void ShowAmmo()
    {
        if (HUDBehaviour.instance)
        {
            HUDBehaviour.instance.weaponAmmo.text = bullets + " / " + Pool;
        }
    }
}
