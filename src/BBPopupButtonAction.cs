using UnityEngine;

public class BBPopupButtonAction : MonoBehaviour 
{
	public GameObject popupDelegate;
	public int buttonTag;
	public string pressedMessage = "buttonPressed";
	
	
	/// <summary>
	/// A click (NGUI, the autoplayer) presses the button as a touch does.
	/// </summary>
	void OnClick()
	{
		doTouchUp();
	}

	/// <summary>
	/// Reached through SendMessage by name from the touch system, so the method name must stay as
	/// it is.
	/// </summary>
	private void doTouchUp() 
	{
		if(popupDelegate == null)
		{
			return;
		}
		// The receiver gets buttonTag as its only argument, which tells it which button was
		// pressed; a missing handler is silently ignored.
		popupDelegate.SendMessage(pressedMessage,buttonTag, SendMessageOptions.DontRequireReceiver);
	}
}
