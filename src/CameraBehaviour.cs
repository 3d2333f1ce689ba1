using UnityEngine;

/// <summary>
/// The player's camera: the look drag turns the player and tilts the camera by the saved
/// sensitivity, and auto-aim locks on the closest enemy in front.
/// </summary>
public class CameraBehaviour : MonoBehaviour
{
    public float mouseSensitivity;
    public bool autoAim;
    public GameObject AimLooker;
    public bool AimOnce;
    // Degrees turned per centimetre dragged at sensitivity 1.
    public float LookSpeed = 30f;
    public float LockRange = 100f;
    public float LockAngle = 30f;

    PlayerBehaviour pb;
    Controller controller;
    float pitch;

    void Start()
    {
        // "Sens" is the menu's sensitivity slider.
        mouseSensitivity = PlayerPrefs.GetFloat("Sens");
        pb = transform.root.GetComponent<PlayerBehaviour>();
        controller = transform.root.GetComponent<Controller>();
    }

    void Update()
    {
        if (!controller.photonView.isMine)
        {
            return;
        }
        controller.transform.Rotate(0f, controller.camxAxis * mouseSensitivity * LookSpeed, 0f);
        pitch = Mathf.Clamp(pitch - controller.camyAxis * mouseSensitivity * LookSpeed, -80f, 80f);
        transform.localEulerAngles = new Vector3(pitch, 0f, 0f);

        AimOnce = false;
        if (autoAim && pb.equippedWeapon && pb.currentWeapon)
        {
            GameObject enemy = FindClosestEnemy();
            if (enemy)
            {
                Vector3 toEnemy = enemy.transform.position - transform.position;
                if (toEnemy.magnitude <= LockRange && Vector3.Angle(transform.forward, toEnemy) <= LockAngle)
                {
                    AimOnce = true;
                    controller.transform.rotation = Quaternion.LookRotation(new Vector3(toEnemy.x, 0f, toEnemy.z));
                }
            }
        }
    }

    /// <summary>
    /// The nearest enemy player or car driver, or null.
    /// </summary>
    public GameObject FindClosestEnemy()
    {
        GameObject closest = null;
        float distance = float.MaxValue;
        foreach (string tag in new[] { "Enemy", "AimHelpObj" })
        {
            foreach (GameObject candidate in GameObject.FindGameObjectsWithTag(tag))
            {
                float d = Vector3.Distance(candidate.transform.position, transform.position);
                if (d < distance)
                {
                    distance = d;
                    closest = candidate;
                }
            }
        }
        return closest;
    }
}
