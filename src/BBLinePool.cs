using UnityEngine;

/// <summary>
/// The text lines of the layout: their height, lineSpacing times the font controller's current
/// font size.
/// </summary>
public class BBLinePool : MonoBehaviour
{
	private static BBLinePool sharedInstance = null;

	public float lineSpacing = 1.5f;

	public float lineHeight {
		get { return BBFontController.instance.currentFontSize * lineSpacing; }
	}

	public static BBLinePool instance {
		get {
			if (sharedInstance == null) {
				sharedInstance = FindObjectOfType(typeof(BBLinePool)) as BBLinePool;
			}
			return sharedInstance;
		}
	}
}
