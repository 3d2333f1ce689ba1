/*
 * Scrolls a minimap to follow the local player with two scrollbars, turns the needle to the
 * player's heading, and places the target and electric circles.
 */
using UnityEngine;
using UnityEngine.UI;
public class NewMap : MonoBehaviour {
	public RawImage MapImage;
	public Transform Needle, Player;
	public Scrollbar x,z;
	public Transform TargetCirle, TargetCircleUI, ElectricCirle, ElectricCircleUI;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (!Player) {
			if (GameObject.Find ("MyGameCanvas").GetComponent<ControlObject> ().myPlayerBehav) {
				Player = GameObject.Find("MyGameCanvas").GetComponent<ControlObject>().myPlayerBehav.playerAnimator.transform;
			}
		} else {
			// Position is divided by 500 to fit the 0 to 1 scrollbar range; x 250 gives 0.5.
			x.value = Player.transform.position.x/500.0f;
			z.value = Player.transform.position.z/500.0f;
			Needle.localEulerAngles = new Vector3 (0, 0,-Player.localEulerAngles.y);

			// Circle markers use the same -50 + position/5 mapping and 2.4 scale factor as the big
			// map.
			TargetCircleUI.transform.localPosition = new Vector3 (-50+TargetCirle.position.x/5, -50+ TargetCirle.position.z/5, 0);
			TargetCircleUI.transform.localScale  = new Vector3 (TargetCirle.localScale.x*1.44f/0.6f, TargetCirle.localScale.y*1.44f/0.6f, 1);

			ElectricCircleUI.transform.localPosition = new Vector3 (-50+ElectricCirle.position.x/5, -50+ ElectricCirle.position.z/5, 0);
			ElectricCircleUI.transform.localScale  = new Vector3 (ElectricCirle.localScale.x*1.44f/0.6f, ElectricCirle.localScale.y*1.44f/0.6f, 1);

		}
	}
}
