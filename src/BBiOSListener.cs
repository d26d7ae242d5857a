using UnityEngine;

/// <summary>
/// This script sets up the GameObject that receives messages from iOS 
/// </summary>
public class BBiOSListener : MonoBehaviour
{
	public GameObject resumeTarget;
	public string resumAction;

	// Use this for initialization
	void Start ()
	{
		// Native code addresses messages by GameObject name, so this exact name must not change.
		gameObject.name = "iOSListener";
	}

	/// <summary>
	/// Sample method for getting a string from the iOS world.
	/// We plan on passing Json messages, so this will be critical.
	/// </summary>
	public void logTest (string message)
	{
		Debug.Log ("FROM IOS: " + message);
	}

	/// <summary>
	/// For iOS only, this method is called by ios EAGLViewController.m when Unity is resumed.
	/// We need to re-establish our orientation when we resume. 
	/// </summary>
	public void resumeUnity ()
	{
		Debug.Log ("---------------------------> resumeUnity");

		// Restores normal time in case the game was paused when it was suspended.
		Time.timeScale = 1;

		BBOrientationController.instance.startupOrientation ();

		if (resumeTarget != null) {
			// DontRequireReceiver means a target without this method does not raise an error.
			resumeTarget.SendMessage (resumAction, SendMessageOptions.DontRequireReceiver);
		}
	}
}
