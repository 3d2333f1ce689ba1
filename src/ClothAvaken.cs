using UnityEngine;

/// <summary>
/// Sets the target renderer on or off once at start, according to Hide.
/// </summary>
public class ClothAvaken : MonoBehaviour
{
    public SkinnedMeshRenderer myTarget;
    public bool Hide;

	// Use this for initialization
	void Start ()
    {
        if (Hide)
        {
            myTarget.enabled = false;
        }
        else
        {
            myTarget.enabled = true;
        }
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
