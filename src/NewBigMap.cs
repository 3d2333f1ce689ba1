/*
 * Places a map needle and the target and electric circle markers on a UI map from world positions,
 * once the local player's transform is found through ControlObject on MyGameCanvas.
 */
using UnityEngine;
using UnityEngine.UI;
public class NewBigMap : MonoBehaviour {

	public RawImage MapImage;
	public Transform Needle, Player, TargetCirle, TargetCircleUI, ElectricCirle, ElectricCircleUI;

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
			// World x and z are divided by 5 and shifted by -50, so 0 to 500 maps to -50 to 50; a
			// player at x 250 sits at 0.
			Needle.localPosition = new Vector3 (-50+Player.transform.position.x/5, -50+ Player.transform.position.z/5, 0);

			Needle.localEulerAngles = new Vector3 (0, 0,-Player.localEulerAngles.y);
			TargetCircleUI.transform.localPosition = new Vector3 (-50+TargetCirle.position.x/5, -50+ TargetCirle.position.z/5, 0);
			// Circle scale is multiplied by 1.44/0.6, which is 2.4.
			TargetCircleUI.transform.localScale  = new Vector3 (TargetCirle.localScale.x*1.44f/0.6f, TargetCirle.localScale.y*1.44f/0.6f, 1);

			ElectricCircleUI.transform.localPosition = new Vector3 (-50+ElectricCirle.position.x/5, -50+ ElectricCirle.position.z/5, 0);
			ElectricCircleUI.transform.localScale  = new Vector3 (ElectricCirle.localScale.x*1.44f/0.6f, ElectricCirle.localScale.y*1.44f/0.6f, 1);

			}
	}
}
