using UnityEngine;

/// <summary>
/// Draws an editor sphere of the set radius and colour; this class has no runtime behaviour.
/// </summary>
public class ChopperRandomizer : MonoBehaviour
{
public float range;
public Color myc; 
	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
	}
 void OnDrawGizmos()
 {
    Gizmos.color = myc;
    Gizmos.DrawSphere(transform.position,range);
 }
}
