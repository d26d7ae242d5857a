/*
 * Loads the main book, then refreshes every child's display once late load runs and again each
 * time the gallery is enabled.
 */
using UnityEngine;
 
public class BBArtGalleryViewController : MonoBehaviour
{
		
	public void Start()
	{
		BBGameController.loadMainBook();
		BBNotificationServer.instance.registerForLateLoad(gameObject);
	}
	
	public void lateLoad()
	{
		BroadcastMessage("updateDisplay", SendMessageOptions.DontRequireReceiver);
	}
	
	public void OnEnable()
	{
		BroadcastMessage("updateDisplay", SendMessageOptions.DontRequireReceiver);
	}
}
