/*
 * Lets an object fall straight down with only vertical movement allowed. Ground items and weapons
 * that land on each other are nudged apart. On its first other collision, the object drops its
 * physics and this component.
 */
using UnityEngine;

public class RigidOptimizer : MonoBehaviour
{

    void Start()
    {
        Rigidbody addedRigid = gameObject.AddComponent(typeof(Rigidbody)) as Rigidbody;
        // All rotation and horizontal motion are frozen, so gravity can only move the object along
        // Y.
        addedRigid.constraints = RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
       // A drag of 6 slows the fall.
       addedRigid.drag = 6;

    }

   
    void OnCollisionEnter(Collision x)
    {
              if (x.gameObject.GetComponent<ItemGround>() || x.gameObject.GetComponent<WeaponGroundScript>() )
                {
                    // Each of x and z moves by up to 0.9 units in either direction, which spreads
                    // out stacked pickups.
                    this.transform.position = new Vector3(this.transform.position.x + Random.Range(-0.9f, 0.9f), this.transform.position.y, this.transform.position.z + Random.Range(-0.9f, 0.9f));

                    // The body is created again only if it is missing, so a second Rigidbody is
                    // never added.
                    if (!GetComponent<Rigidbody>())
                    {
                        Rigidbody addedRigid = gameObject.AddComponent(typeof(Rigidbody)) as Rigidbody;
                        addedRigid.constraints = RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
                        addedRigid.drag = 6;
                    }

                }
                else
                {
                    // Both removals happen at the end of the frame, which leaves the object
                    // resting where it hit.
                    Destroy(GetComponent<Rigidbody>());
                    Destroy(this);
                }
    }


}
