using UnityEngine;

/// <summary>
/// A touch as it is handed to touchable objects with the singleTouch message.
/// </summary>
public class BBTouchEvent
{
	public int touchID;
	public GameObject touchedObject;
	public TouchPhase phase;
	public int touchIndex;
}
