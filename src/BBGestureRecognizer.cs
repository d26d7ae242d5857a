using UnityEngine;

/*
	
	base class for touch event recognition.
	has target, method, and calls notifyTarget when it's decided to call that event.
	
*/

public class BBGestureRecognizer : MonoBehaviour 
{
	public GameObject target;
	public string message = "onSwipe";
	
	void Start () 
	{
		// Without a set target, messages go to this object.
		if(target == null)
		{
			target = gameObject;
		}
	}
	
	public void notifyTarget()
	{
		target.SendMessage(message,SendMessageOptions.DontRequireReceiver);
	}
	
	protected virtual void OnPress(bool isPressed)
    {
    }
    
	protected virtual void OnDrag(Vector2 delta)
    {
    }
}
