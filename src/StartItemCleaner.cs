/*
 * Clears leftover ground items and weapons from its trigger area for three seconds. After that it
 * destroys its own GameObject.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StartItemCleaner : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        StartCoroutine(Killer());
    }
    IEnumerator Killer()
    {
        yield return new WaitForSeconds(3);
    
            Destroy(this.gameObject);

    }
    void OnTriggerStay(Collider x)
    {
        // An object that has both components is handled by the first check. The second Destroy
        // call on it changes nothing more.
        if (x.gameObject.GetComponent<ItemGround>() != null)
        {
            Destroy(x.gameObject);
        }
        if (x.gameObject.GetComponent<WeaponGroundScript>() != null)
        {
            Destroy(x.gameObject);
        }
    }
}
