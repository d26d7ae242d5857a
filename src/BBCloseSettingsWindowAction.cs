/*
 * Posts a close-settings notification on click and, 1.1 seconds later via Invoke, a drag-position
 * reset notification.
 */
using UnityEngine;

public class BBCloseSettingsWindowAction : MonoBehaviour 
{
	void OnClick () 
	{
		BBNotificationServer.instance.postNotification("BBCloseSettingsNotification");
		Invoke("notifyDragReset",1.1f);
	}
	
	public void notifyDragReset()
	{
		BBNotificationServer.instance.postNotification("BBResetDragPositionNotification");
	}
}
