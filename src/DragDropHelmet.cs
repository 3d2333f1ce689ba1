/*
 * Makes a helmet icon follow the mouse while dragged. On release, a move of over 200 units from
 * the drag start drops the helmet, and the icon then snaps back.
 */
using UnityEngine;

public class DragDropHelmet : MonoBehaviour {
	public bool drag=false;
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
		drag=true;
		startPos=transform.position;
	}

	public void Leftin(){
		drag=false;
		print(Vector3.Distance(startPos,transform.position));
		if(Vector3.Distance(startPos, transform.position)>200){
			GameObject.Find("MyGameCanvas").GetComponent<ControlObject>().DropHelmet();
		}
		transform.position=startPos;
	}
}
