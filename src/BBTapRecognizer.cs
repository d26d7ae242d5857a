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
		Vector2 touchUpPosition = UICamera.lastTouchPosition;
		
		Vector2 maxBound = new Vector2(Screen.width*normalizedMaximum.x,Screen.height*normalizedMaximum.y);
		Vector2 minBound = new Vector2(Screen.width*normalizedMinimum.x,Screen.height*normalizedMinimum.y);
		
		if(touchUpPosition.x > maxBound.x)
		{
			// out of bounds
			return;
		}
		if(touchUpPosition.y > maxBound.y)
		{
			// out of bounds
			return;
		}
		
		if(touchUpPosition.x < minBound.x)
		{
			// out of bounds
			return;
		}
		if(touchUpPosition.y < minBound.y)
		{
			// out of bounds
			return;
		}
		
		// Movement beyond the threshold on either axis means a drag, not a tap; on large screens
		// the default of 10 becomes 20.
		if(Mathf.Abs(touchUpPosition.x - touchDownPosition.x) > tapMovementThreshold.x)
		{
			// did move too much to call it a tap.
			return;
		}
		if(Mathf.Abs(touchUpPosition.y - touchDownPosition.y ) > tapMovementThreshold.y)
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
