/*
 * Initializes a touch controller, then each frame polls and updates it. While the aim zone is
 * pressed, it reads the zone's hold duration, position and drag deltas; on a double tap, it reads
 * the tap position.
 */
using UnityEngine;

public class GameTouchControl : MonoBehaviour {
	//===================
	
	public TouchController ctrl;


	public const int ZONE_AIM = 0;
	
	//===================
	
	// Use this for initialization
	void Start () {
		ctrl.InitController();
	}
	
	// Update is called once per frame
	
	
	void Update () {
		
		if( ctrl != null ){
			TouchZone aimZone = ctrl.GetZone( ZONE_AIM );

			
			
			// Poll and Update run before the zone is queried, so the reads below reflect this
			// frame.
			ctrl.PollController();
			ctrl.UpdateController();
			
			//-------------------------
			
			if( aimZone.UniPressed() ){
				
				float aimTapHeldDur = aimZone.GetMultiTouchDuration();
				Vector2 aimTapPos = aimZone.GetMultiPos();
				Vector2 aimDragDelta = aimZone.GetMultiDragDelta();
				Vector2 aimDragDeltaLast = aimZone.GetMultiDragDelta( true );

				
			}
			
			if( aimZone.JustDoubleTapped() ){
				Vector2 aimDblTapPos = aimZone.GetTapPos();

				
			}
		}
	}
}
