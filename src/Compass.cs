/*
 * Turns this object to point horizontally at the object named TargetCircle. Its first child is
 * shown only while the player is outside the safe area, and the player is looked up by tag each
 * frame until one is found.
 */
using UnityEngine;

public class Compass : MonoBehaviour
{
    public Transform Safe;
    public PlayerBehaviour myWorker;
    // Start is called before the first frame update
    void Start()
    {
        // Looked up by name once; if no such object exists, Safe stays null and Update skips the
        // LookAt step.
        Safe = GameObject.Find("TargetCircle").transform;
    }

    // Update is called once per frame
    void Update()
    {
        if (!myWorker)
        {
            if (GameObject.FindGameObjectWithTag("Player") != null)
            {
                myWorker = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerBehaviour>();
            }
        }
        else
        {
            if (myWorker.InSafe && transform.GetChild(0).gameObject.activeInHierarchy)
            {
                transform.GetChild(0).gameObject.SetActive(false);
            }

            if (!myWorker.InSafe && !transform.GetChild(0).gameObject.activeInHierarchy)
            {
                transform.GetChild(0).gameObject.SetActive(true);
            }
            if (Safe)
            {
                transform.LookAt(Safe.position);
            }

            // Keeps only the yaw from LookAt, so a target above or below the compass leaves it
            // lying flat.
            transform.localEulerAngles = new Vector3(0, transform.localEulerAngles.y, 0);
        }
    }
}
