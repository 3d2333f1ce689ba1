using UnityEngine;
using UnityEngine.UI;

public class FullBlinker : MonoBehaviour {
	RawImage myIcon;
	float x;
	// Use this for initialization
	void Start () {
		myIcon=GetComponent<RawImage>();
		// Blinks for about 3 seconds, then destroys its parent.
		x=3;
	}
	
	// Update is called once per frame
	void Update () {
		if(x>=0f){
			// The alpha fades between 0 and 1 twice per second, keeping the original RGB.
			myIcon.color=new Color(myIcon.color.r,myIcon.color.g,myIcon.color.b,Mathf.PingPong(Time.time*2,1));
			x-=Time.deltaTime;
		}else{
			Destroy(transform.parent.gameObject);
		}
	}
}
