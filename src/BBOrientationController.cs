using UnityEngine;

/// <summary>
/// Decides the resolution mode from the screen's size; the inline image limits are fixed fields.
/// </summary>
public class BBOrientationController : MonoBehaviour
{
	private static BBOrientationController sharedInstance = null;

	public UIResolutionMode resolutionMode = UIResolutionMode.STANDARD;
	public float maxInlineImageWidth = 500;
	public float maxInlineImageHeight = 400;
	/// <summary>
	/// Screens whose longer side has at most this many pixels use the LOW resolution assets.
	/// </summary>
	public int lowResolutionMaxSize = 480;

	public static BBOrientationController instance {
		get {
			if (sharedInstance == null) {
				sharedInstance = FindObjectOfType(typeof(BBOrientationController)) as BBOrientationController;
			}
			return sharedInstance;
		}
	}

	void Awake()
	{
		startupOrientation();
	}

	public void startupOrientation()
	{
		int longSide = Screen.width > Screen.height ? Screen.width : Screen.height;
		resolutionMode = longSide <= lowResolutionMaxSize ? UIResolutionMode.LOW : UIResolutionMode.STANDARD;
	}
}
