/*
 * On release, switches to the weapon numbered by the parent object's name, parsed as an integer.
 */
using UnityEngine;

public class DropDragWeapon : MonoBehaviour {
	public int WeaponNo;
	public int weaponCode;
	ControlObject myo;

	// Use this for initialization
	void Start () {
		myo=GameObject.Find("MyGameCanvas").GetComponent<ControlObject>();
	}
	
	public void Leftin(){
		myo.SwitchWeapon(int.Parse(transform.parent.gameObject.name));
	}
}
