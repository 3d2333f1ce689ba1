using UnityEngine;

public class WheezingScript : MonoBehaviour
{
    public AudioClip[] Sounds;
    // Use this for initialization
    void Start()
    {
        // Integer Random.Range excludes the max, so every clip can play; an empty array throws.
        GetComponent<AudioSource>().PlayOneShot(Sounds[Random.Range(0, Sounds.Length)]);

    }

    // Update is called once per frame
    void Update()
    {

    }
}
