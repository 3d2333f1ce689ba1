using UnityEngine;

public class Effects : MonoBehaviour {
	public GameObject BloodEffect;
	public GameObject Beton;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
