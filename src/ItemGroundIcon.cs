using UnityEngine;

public class ItemGroundIcon : MonoBehaviour {
	ItemGround myItem;
	// Use this for initialization
	void Start () {
		myItem=GetComponent<ItemGround>();
	}
	
	// Update is called once per frame
	void Update () {
		if(myItem!=null && myItem.Player!=null){
			// Grows the prompt toward full size and stops once x reaches 1.
			if(myItem.Scaler.localScale.x<1){
				myItem.Scaler.localScale=Vector3.Lerp(myItem.Scaler.localScale,new Vector3(1,1,1),Time.deltaTime*20);
			}
			// The icon faces the main camera every frame.
			myItem.Icon.LookAt(Camera.main.transform.position);
		}
	}
}
