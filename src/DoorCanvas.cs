/*
 * Forwards a UI open request to the assigned door, if any.
 */
using UnityEngine;

public class DoorCanvas : MonoBehaviour {
	public Doors myDoor;

	public void OpenDoor(){
		if(myDoor!=null){
			myDoor.Grab();
		}
	}
}
