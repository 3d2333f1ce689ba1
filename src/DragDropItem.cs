/*
 * Lets a bag-slot icon follow the mouse, but only if the slot's Bag entry is not -1. On release, a
 * move of over 200 units drops the item and a shorter move uses it; either way the icon snaps
 * back.
 */
using UnityEngine;

public class DragDropItem : MonoBehaviour {
	public bool drag=false;
	public int slot;
	Vector3 startPos;
	// Use this for initialization
	void Start () {
		startPos=transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		if(drag){
			transform.position=Input.mousePosition;
		}
	}
	public void Dragin(){
		if(GameObject.Find("MyGameCanvas").GetComponent<ControlObject>().Bag[slot]!=-1){
			drag=true;
			startPos=transform.position;
		}
	}
	public void Leftin(){
		drag=false;
		print(Vector3.Distance(startPos, transform.position));
		if(Vector3.Distance(startPos, transform.position)>200){
			GameObject.Find("MyGameCanvas").GetComponent<ControlObject>().DropItem(slot);
		}else{
			GameObject.Find("MyGameCanvas").GetComponent<ControlObject>().UseItem(slot);
		}
		transform.position=startPos;
	}
}
