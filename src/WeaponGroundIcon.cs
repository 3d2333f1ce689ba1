/*
 * Animates the grab prompt of a ground weapon while a player stands in its trigger.
 * WeaponGroundScript adds and removes this component.
 */
using UnityEngine;

public class WeaponGroundIcon : MonoBehaviour
{
    WeaponGroundScript myWeapon;
    // Use this for initialization
    void Start()
    {
        myWeapon = GetComponent<WeaponGroundScript>();
    }

    // Update is called once per frame
    void Update()
    {
        if (myWeapon.Player)
        {
            if (myWeapon.Scaler.localScale.x < 1)
            {
                // Each frame the scale covers a fraction of 20*deltaTime of the remaining gap to
                // 1, so it grows fast and then slows down.
                myWeapon.Scaler.localScale = Vector3.Lerp(myWeapon.Scaler.localScale, new Vector3(1, 1, 1), Time.deltaTime * 20);
            }

            // The icon is turned every frame to face the main camera.
            myWeapon.Icon.LookAt(Camera.main.transform.position);
        }
    }
}
