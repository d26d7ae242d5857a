using UnityEngine;

/// <summary>
/// What the game page takes by touch (full-screen images, swipes and taps, the page buttons).
/// </summary>
public static partial class Scenes
{
	/// <summary>
	/// A zoomable inline image opens the full-screen image. The swipe and tap recognizers sit on
	/// SwipeNavigation and send it their messages: taps on the left, centre or right third of the
	/// screen. The page buttons show or hide together.
	/// </summary>
	static void addTouchToGamePage(BBMasterLayout layout)
	{
		layout.imagePrefab.GetComponent<BBInlineImage>().fullScreenPrefab = fullScreenImagePrefab();

		GameObject navigation = GameObject.Find("SwipeNavigation");
		navigation.AddComponent<BoxCollider>().size = new Vector3(Screen.width, Screen.height, 1);
		foreach (SwipeDirection direction in new SwipeDirection[] { SwipeDirection.SwipeUp, SwipeDirection.SwipeDown, SwipeDirection.SwipeLeft, SwipeDirection.SwipeRight }) {
			BBSwipeRecognizer swipe = navigation.AddComponent<BBSwipeRecognizer>();
			swipe.detectionDirection = direction;
			swipe.message = "swipe" + direction.ToString().Substring(5);
		}
		string[] taps = { "tapLeft", "tapCenter", "tapRight" };
		for (int i = 0; i < taps.Length; i++) {
			BBTapRecognizer tap = navigation.AddComponent<BBTapRecognizer>();
			tap.message = taps[i];
			tap.normalizedMinimum = new Vector2(i / 3f, 0);
			tap.normalizedMaximum = new Vector2((i + 1) / 3f, 1);
		}

		GameObject pageButtons = make("PageButtons", 0, 0);
		GameObject.Find("MainMenu").transform.parent = pageButtons.transform;
		layout.pageFlipper.pageButtons = pageButtons;
	}

	/// <summary>
	/// The full-screen image: a black backdrop and the picture, both fading in when it opens.
	/// </summary>
	static GameObject fullScreenImagePrefab()
	{
		GameObject fullScreen = prefab("FullScreenImage");
		fullScreen.AddComponent<BoxCollider>();
		BBFullScreenImage viewer = fullScreen.AddComponent<BBFullScreenImage>();
		viewer.showOnStart = true;
		viewer.image = fullScreen.AddComponent<BBInlineImage>();
		GameObject backdrop = make("Backdrop", 0, 0, fullScreen.transform);
		backdrop.transform.localScale = new Vector3(Screen.width, Screen.height, 1);
		backdrop.AddComponent<Renderer>().material.color = new Color(0, 0, 0, 0);
		viewer.blackBackdrop = backdrop.AddComponent<BBFader>();
		viewer.image.imageRenderer = make("picture", 0, 0, fullScreen.transform).AddComponent<Renderer>();
		viewer.imageFader = viewer.image.imageRenderer.gameObject.AddComponent<BBFader>();
		return fullScreen;
	}
}
