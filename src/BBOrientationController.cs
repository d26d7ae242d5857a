using UnityEngine;

/// <summary>
/// Decides the resolution mode and the inline image limits for the screen's orientation.
/// </summary>
public class BBOrientationController : MonoBehaviour
{
	private static BBOrientationController sharedInstance = null;

	public UIResolutionMode resolutionMode = UIResolutionMode.STANDARD;
	public float maxInlineImageWidth = 500;
	public float maxInlineImageHeight = 400;

	public static BBOrientationController instance {
		get {
			if (sharedInstance == null) {
				sharedInstance = FindObjectOfType(typeof(BBOrientationController)) as BBOrientationController;
			}
			return sharedInstance;
		}
	}

	public void startupOrientation()
	{
	}
}
