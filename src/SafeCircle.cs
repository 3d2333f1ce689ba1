/*
 * Hurts the player once per second while they are outside this trigger zone. Going back inside
 * stops the damage. The player is found by the "Player" tag each frame until a match exists.
 */
using UnityEngine;

public class SafeCircle : MonoBehaviour
{
    /// <summary>
    /// This sets the damage per tick to 2^(Multipler-1). For example, 3 gives 4 damage and 1 gives
    /// 1.
    /// </summary>
    public float Multipler;
    public PlayerBehaviour myPlayer;
    public bool damaging;
	// Use this for initialization
	void Start () 
    {
		
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (!myPlayer && GameObject.FindGameObjectWithTag("Player") != null)
        {
            myPlayer = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerBehaviour>();
        }
	}
    void OnTriggerExit(Collider x)
    {
        if (myPlayer && x.gameObject == myPlayer.gameObject && !damaging)
        {
            damaging = true;
            // The damaging flag keeps repeated exits from starting more than one repeating invoke.
            // The first tick comes after one second.
            InvokeRepeating("DamageMyPlayer", 1,1);
        }
    }
    void OnTriggerEnter(Collider x)
    {
        if (myPlayer && x.gameObject == myPlayer.gameObject && damaging)
        {
            damaging = false;
            // Without arguments, this cancels every pending invoke on this behaviour.
            CancelInvoke();
        }
    }
    void DamageMyPlayer()
    {
        myPlayer.Damage(Mathf.Pow(2, Multipler - 1), -1);
    }
}
