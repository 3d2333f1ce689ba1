using UnityEngine;

public class h002_findCam : MonoBehaviour
{
    public Transform Target;
    // Start is called before the first frame update
    void Start()
    {
        // Needs a camera tagged MainCamera to exist when Start runs.
        Target = Camera.main.gameObject.transform;
    }

    // Update is called once per frame
    void Update()
    {
        // Copies the camera's orientation, so the sprite stays parallel to the view.
        transform.rotation = Quaternion.LookRotation(Target.forward, Target.up);
    }
}
