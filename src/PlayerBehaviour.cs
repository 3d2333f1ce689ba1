using UnityEngine;

/// <summary>
/// The player's state: life, helmet, ammo pools and the weapon in hand. Hits arrive as an RPC and
/// only the owner's copy takes the damage, so each death is counted once.
/// </summary>
public class PlayerBehaviour : Photon.MonoBehaviour
{
    public float life = 100f;
    public bool InSafe;
    public Animator playerAnimator;
    public float xAxis;
    public float yAxis;
    public Controller controller;
    public bool crouch;
    public bool aim;
    public bool equippedWeapon;
    public WeaponBase currentWeapon;
    // Same index as ControlObject.Weapons and GrabList.
    public WeaponBase[] weapons;
    public Transform cam;
    public CameraBehaviour cameraBehaviour;
    public float HelmetMultipler;
    public float HelmetLive;
    public int ARAmmo;
    public int SMGAmmo;
    public int SRAmmo;
    public int PSAmmo;
    public int SGAmmo;

    ControlObject myCanvas;
    bool dead;
    bool sawEnemy;
    bool won;

    void Start()
    {
        myCanvas = GameObject.Find("MyGameCanvas").GetComponent<ControlObject>();
    }

    void Update()
    {
        if (!photonView.isMine || dead || won || gameObject.tag != "Player")
        {
            return;
        }
        // The win: the last enemy is gone while this player still stands.
        int enemies = GameObject.FindGameObjectsWithTag("Enemy").Length;
        if (enemies > 0)
        {
            sawEnemy = true;
        }
        else if (sawEnemy)
        {
            won = true;
            myCanvas.PlayerDead();
        }
    }

    public void SwitchWeapon(int no)
    {
        for (int i = 0; i < weapons.Length; i++)
        {
            weapons[i].gameObject.SetActive(i == no);
        }
        currentWeapon = weapons[no];
        equippedWeapon = true;
    }

    public void HitbyPlayer(int shooterId, float dmg, float multipler)
    {
        photonView.RPC("HitRPC", PhotonTargets.All, shooterId, dmg, multipler);
    }

    [PunRPC]
    void HitRPC(int shooterId, float dmg, float multipler)
    {
        if (!photonView.isMine)
        {
            return;
        }
        float damage = dmg * multipler;
        // A helmet softens head hits and wears by the full damage.
        if (HelmetMultipler > 0f && multipler > 1f)
        {
            HelmetLive -= damage;
            damage /= 1f + HelmetMultipler;
            if (HelmetLive <= 0f)
            {
                myCanvas.BreakHelmet();
            }
        }
        Damage(damage, shooterId);
    }

    /// <summary>
    /// shooterId -1 is the zone, which gives nobody a kill.
    /// </summary>
    public void Damage(float dmg, int shooterId)
    {
        if (!photonView.isMine || dead)
        {
            return;
        }
        life -= dmg;
        myCanvas.GetDamege();
        if (life <= 0f)
        {
            life = 0f;
            dead = true;
            myCanvas.PlayerDead();
            photonView.RPC("DeadRPC", PhotonTargets.All, shooterId, PlayerPrefs.GetString("NickName"));
        }
    }

    [PunRPC]
    void DeadRPC(int shooterId, string victimName)
    {
        // Untagged copies drop out of the Enemy and Player counts on every client.
        gameObject.tag = "Untagged";
        if (shooterId != -1 && PhotonNetwork.player.ID == shooterId)
        {
            GameObject.Find("MyGameCanvas").GetComponent<ControlObject>().GotKill(victimName);
        }
    }
}
