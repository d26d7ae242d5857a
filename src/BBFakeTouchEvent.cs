/*
 * Simulates a touch by sending singleTouch, with itself as the argument, to a target object: first
 * in the Began phase through doFakeTouch, then in the Ended phase through touchOff.
 */
using UnityEngine;

public class BBFakeTouchEvent : BBTouchEvent {

	public BBFakeTouchEvent( GameObject target ) {
		touchID = 10001;
		touchedObject = target;
		phase = TouchPhase.Began;
		touchIndex = 0;
	}
	
	public void doFakeTouch( GameObject target ) {
		
		touchedObject = target;
		phase = TouchPhase.Began;
		if (touchedObject != null) {
			touchedObject.SendMessage("singleTouch", this, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void touchOff() {
		phase = TouchPhase.Ended;
		if (touchedObject != null) {
			touchedObject.SendMessage("singleTouch", this, SendMessageOptions.DontRequireReceiver);
		}
	}
}
