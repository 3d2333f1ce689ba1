using UnityEngine;
using UnityEngine.UI;

public class PingPonger : MonoBehaviour {

	public RawImage myImg;
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Alpha cycles 0 to 1 and back every two seconds; color channels stay unchanged.
		myImg.color = new Color (myImg.color.r, myImg.color.g, myImg.color.b, Mathf.PingPong (Time.time, 1));
	}
}
