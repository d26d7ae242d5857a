using UnityEngine;

/*
	
	Recognize a swipe
	based on tap movement
	
	swipe up, right, down or left
	configurable for sensitivity.
	
	can be robust for high-density device resolutions.
	
*/


public class BBSwipeRecognizer : BBGestureRecognizer 
{
	
	/// <summary>
	/// Each recognizer detects one direction, so several are needed to cover all four.
	/// </summary>
	public SwipeDirection detectionDirection;
	private Vector2 swipeDistance;
	public bool didTrigger = false;
	public float triggerDistance = 20; // after this many points, we fire off a notification
	public float offAxisThreshold = 50; // after this many points off-axis, we don't fire the event.
	
	// for iPad-type displays, adjust the touch thresholds to be bigger.
	void Awake () 
	{
		// On screens whose longest side is above 1024 pixels, thresholds double, e.g. 20 becomes
		// 40.
		float maxDim = Screen.width;
		if(Screen.height > Screen.width)
		{
			maxDim = Screen.height;
		}
		if(maxDim > 1024)
		{
			triggerDistance *= 2;
			offAxisThreshold *= 2;
		}
	}
	
	protected override void OnPress(bool isPressed)
    {
		if(isPressed)
		{
			didTrigger = false;
			swipeDistance = Vector2.zero;
		}
    }
    
	protected override void OnDrag(Vector2 delta)
    {
		// Only one notification fires per press; OnPress clears the flag and the distance.
		if(didTrigger)
			return;
		
		// Movement adds up over the whole drag, so slow swipes trigger as well.
		swipeDistance += delta;
		// collect movement
		
		if(detectionDirection == SwipeDirection.SwipeUp && swipeDistance.y > triggerDistance 
		&& Mathf.Abs(swipeDistance.x) < offAxisThreshold )
		{
			notifyTarget();
			didTrigger = true;
		}
		
		if(detectionDirection == SwipeDirection.SwipeDown && swipeDistance.y < -triggerDistance 
		&& Mathf.Abs(swipeDistance.x) < offAxisThreshold  )
		{
			notifyTarget();
			didTrigger = true;
		}
		
		if(detectionDirection == SwipeDirection.SwipeLeft && swipeDistance.x < -triggerDistance 
		&& Mathf.Abs(swipeDistance.y) < offAxisThreshold   )
		{
			notifyTarget();
			didTrigger = true;
		}
		
		if(detectionDirection == SwipeDirection.SwipeRight && swipeDistance.x > triggerDistance 
		&& Mathf.Abs(swipeDistance.y) < offAxisThreshold )
		{
			notifyTarget();
			didTrigger = true;
		}
    }
}
