using UnityEngine;

/*
	
	This object uses the swipe recognizer and tap recognizer to implement the book-navigation gestures.
	
	Swipe up or down, or tap the center, to toggle the page buttons
	Swipe left to go forward in the text
	Swipe right to go back in the text
	Tap right to go forward in the text
	Tap left to go back in the text
	
	Notifies notification center to tell things to happen.
	
*/

public class BBSwipeNavigation : MonoBehaviour 
{
	
	/// <summary>
	/// Cleared during dice rolls, so every gesture below is ignored.
	/// </summary>
	public bool navigationEnabled = true;
	
	// messages from the swipe recognizers
	void swipeDown() 
	{
		if(!navigationEnabled)
			return;
		BBNotificationServer.instance.postNotification("BBTogglePageButtons");
	}
	void swipeUp() 
	{
		if(!navigationEnabled)
			return;
		BBNotificationServer.instance.postNotification("BBTogglePageButtons");
	}
	void tapCenter() 
	{
		if(!navigationEnabled)
			return;
		BBNotificationServer.instance.postNotification("BBTogglePageButtons");
	}
	void swipeLeft() 
	{
		if(!navigationEnabled)
			return;
		BBNotificationServer.instance.postNotification("BBFlipForward");
	}
	void tapRight() 
	{
		if(!navigationEnabled)
			return;
		BBNotificationServer.instance.postNotification("BBFlipForward");
	}
	void tapLeft() 
	{
		if(!navigationEnabled)
			return;
		BBNotificationServer.instance.postNotification("BBFlipBackward");
	}
	void swipeRight() 
	{
		if(!navigationEnabled)
			return;
		BBNotificationServer.instance.postNotification("BBFlipBackward");
	}
}
