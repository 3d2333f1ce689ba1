/*
 * Marks the tagged player as safe while they are inside this trigger zone. It also sets doOnce on
 * an AirDropChopper that enters the zone.
 */
using UnityEngine;

public class TargetCircle : MonoBehaviour
{
    public PlayerBehaviour myPlayer;
    public bool damaging;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (!myPlayer && GameObject.FindGameObjectWithTag("Player") != null)
        {
            myPlayer = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerBehaviour>();
        }
    }
    void OnTriggerExit(Collider x)
    {
        if (myPlayer && x.gameObject == myPlayer.gameObject)
        {
            if(myPlayer.InSafe) myPlayer.InSafe = false;
        }
    }
    void OnTriggerEnter(Collider x)
    {
        if (myPlayer && x.gameObject == myPlayer.gameObject)
        {
            // InSafe is written only when its value changes.
            if(!myPlayer.InSafe)myPlayer.InSafe = true;
          
        }
        if(x.gameObject.tag== "AirDropChopper")
        {
            // This assumes that any object tagged AirDropChopper has a ChopperAirDrop component.
            x.gameObject.GetComponent<ChopperAirDrop>().doOnce = true;
            print("geldi");
        }

    }
}
