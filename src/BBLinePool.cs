using UnityEngine;

/// <summary>
/// The text lines of the layout: their height.
/// </summary>
public class BBLinePool : MonoBehaviour
{
	private static BBLinePool sharedInstance = null;

	public float lineHeight = 36;

	public static BBLinePool instance {
		get {
			if (sharedInstance == null) {
				sharedInstance = FindObjectOfType(typeof(BBLinePool)) as BBLinePool;
			}
			return sharedInstance;
		}
	}
}
