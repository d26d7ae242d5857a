using UnityEngine;

/// <summary>
/// The settings window: BBCloseSettingsNotification hides the widgets it holds, and
/// BBResetDragPositionNotification puts it back at the position the scene gave it.
/// </summary>
public class BBSettingsWindow : MonoBehaviour
{
	private Vector3 scenePosition;

	void Start()
	{
		scenePosition = transform.localPosition;
		BBNotificationServer.instance.addObserver(gameObject, "BBCloseSettingsNotification");
		BBNotificationServer.instance.addObserver(gameObject, "BBResetDragPositionNotification");
	}

	void BBCloseSettingsNotification()
	{
		foreach (Transform widget in transform) {
			widget.gameObject.SetActive(false);
		}
	}

	void BBResetDragPositionNotification()
	{
		transform.localPosition = scenePosition;
	}
}
