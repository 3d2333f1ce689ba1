using UnityEngine;

public class h002_swing : MonoBehaviour
{
    System.Single feu;
    System.Int32 button;
    System.Single rSpeed = 1;

    System.Single r = 1;
    Quaternion eu = Quaternion.Euler(0, 0, 30);

    // Start is called before the first frame update
    void Start()
    {
        // feu is a quaternion component, not degrees: sin(15°) ≈ 0.259 for this 30° turn.
        feu = eu.z;
        button = 1;
    }

    // Update is called once per frame
    void Update()
    {
        // About one degree a frame at 60 frames a second, whatever the frame rate.
        r = 60 * Time.deltaTime;
        r += rSpeed * Time.deltaTime;
        // button 1 turns until z > 0.25 (≈29°), button 0 back until z < -0.2 (≈-23°).
        if (transform.rotation.z < feu && button == 1)
        {
            transform.rotation *= Quaternion.AngleAxis(r, new Vector3(0, 0, 0.1f));
            if (transform.rotation.z > 0.25)
            {
                button = 0;
            }
        }
        else if (transform.rotation.z > -feu && button == 0)
        {
            transform.rotation *= Quaternion.AngleAxis(r, new Vector3(0, 0, -0.1f));
            if (transform.rotation.z < -0.2)
            {
                button = 1;
            }
        }
    }
}
