/*
 * Fades a wind sound in while the player is falling. Once Landed is set, the sound fades out and
 * its object is destroyed.
 */
using UnityEngine;

public class WindSound : MonoBehaviour
{
    public bool Landed;
    AudioSource myA;



    // Use this for initialization
    void Start()
    {
        // The object is renamed to "DivingSound" when it starts.
        gameObject.name = "DivingSound";
        myA = GetComponent<AudioSource>();
    }
    void Update()
    {
        if (!Landed)
        {
            if (myA != null)
            {
                // Each frame the volume moves a fraction deltaTime of its distance to 1, so the
                // fade-in slows down near full volume.
                myA.volume = Mathf.Lerp(myA.volume, 1, Time.deltaTime);
            }
        }
        if (Landed)
        {
            // The fade-out is linear at 5 units per second, so going from full volume to 0 takes
            // about 0.2 seconds. MoveTowards reaches exactly 0, which makes the equality check
            // hold.
            myA.volume = Mathf.MoveTowards(myA.volume, 0, Time.deltaTime * 5);
            if (myA.volume == 0)
            {
                Destroy(this.gameObject);
            }
        }
    }



}
