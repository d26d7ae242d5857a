using System.Collections;
using UnityEngine;

/// <summary>
/// Notifications by name: every observer GameObject registered for a name receives the message of
/// that name when it is posted. Objects registered for late load receive "lateLoad" after the
/// Start calls of the frame they registered in.
/// </summary>
public class BBNotificationServer : MonoBehaviour
{
	private static BBNotificationServer sharedInstance = null;

	private Hashtable observers = new Hashtable();
	private ArrayList lateLoaders = new ArrayList();

	public static BBNotificationServer instance {
		get {
			if (sharedInstance == null) {
				sharedInstance = FindObjectOfType(typeof(BBNotificationServer)) as BBNotificationServer;
			}
			return sharedInstance;
		}
	}

	public void addObserver(GameObject observer, string notificationName)
	{
		ArrayList list = observers[notificationName] as ArrayList;
		if (list == null) {
			list = new ArrayList();
			observers[notificationName] = list;
		}
		if (!list.Contains(observer)) {
			list.Add(observer);
		}
	}

	/// <summary>
	/// Sends to a copy of the observer list, since an observer may destroy itself while it runs;
	/// destroyed observers are dropped.
	/// </summary>
	public void postNotification(string notificationName)
	{
		ArrayList list = observers[notificationName] as ArrayList;
		if (list == null) {
			return;
		}
		foreach (GameObject observer in new ArrayList(list)) {
			if (observer == null) {
				list.Remove(observer);
				continue;
			}
			observer.SendMessage(notificationName, SendMessageOptions.DontRequireReceiver);
		}
	}

	public void registerForLateLoad(GameObject go)
	{
		lateLoaders.Add(go);
	}

	void LateUpdate()
	{
		ArrayList due = lateLoaders;
		lateLoaders = new ArrayList();
		foreach (GameObject go in due) {
			if (go != null) {
				go.SendMessage("lateLoad", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
