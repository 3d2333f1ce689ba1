using UnityEngine;

public class GrabMe : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	public void Grabber(){
		// The parent must have a Grab method; SendMessage by default reports an error if no
		// receiver is found.
		transform.parent.SendMessage("Grab");
	}
}
