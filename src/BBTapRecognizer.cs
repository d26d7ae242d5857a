using UnityEngine;

public class BBTapRecognizer : BBGestureRecognizer 
{
	
	private Vector2 touchDownPosition;
	
	// for shrunken text fields
	public Vector2 normalizedMinimum = Vector2.zero;
	public Vector2 normalizedMaximum = Vector2.one;
	
	public Vector2 tapMovementThreshold = new Vector2(10f, 10f);
	
	// for iPad-type displays, adjust the touch thresholds to be bigger.
	void Awake () 
	{
		float maxDim = Screen.width;
		if(Screen.height > Screen.width)
		{
			maxDim = Screen.height;
		}
		if(maxDim > 1024)
		{
			tapMovementThreshold *= 2;
		}
	}
	
	protected override void OnPress(bool isPressed)
    {
		if(isPressed == false)
		{
			onTouchUp();
		}
		else
		{
			onTouchDown();
		}
    }
	
	private void onTouchUp() 
	{
		// This holds the release position, not a difference.
		Vector2 delta = UICamera.lastTouchPosition;
		
		Vector2 maxBound = new Vector2(Screen.width*normalizedMaximum.x,Screen.height*normalizedMaximum.y);
		Vector2 minBound = new Vector2(Screen.width*normalizedMinimum.x,Screen.height*normalizedMinimum.y);
		
		if(delta.x > maxBound.x)
		{
			// out of bounds
			return;
		}
		if(delta.y > maxBound.y)
		{
			// out of bounds
			return;
		}
		
		if(delta.x < minBound.x)
		{
			// out of bounds
			return;
		}
		if(delta.y < minBound.y)
		{
			// out of bounds
			return;
		}
		
		// Movement beyond the threshold on either axis means a drag, not a tap; on large screens
		// the default of 10 becomes 20.
		if(Mathf.Abs(delta.x - touchDownPosition.x) > tapMovementThreshold.x)
		{
			// did move too much to call it a tap.
			return;
		}
		if(Mathf.Abs(delta.y - touchDownPosition.y ) > tapMovementThreshold.y)
		{
			// did move too much to call it a tap.
			return;
		}
        
        target.SendMessage(message,SendMessageOptions.DontRequireReceiver);
	}
	
	private void onTouchDown()
	{
		touchDownPosition = UICamera.lastTouchPosition;
	}
}
