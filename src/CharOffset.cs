using UnityEngine;

/// <summary>
/// Holds an Offset value; this class has no behaviour of its own.
/// </summary>
public class CharOffset : MonoBehaviour {
    public float Offset;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
