using UnityEngine;

/// <summary>
/// What the game page takes by touch (full-screen images).
/// </summary>
public static partial class Scenes
{
	/// <summary>
	/// A zoomable inline image opens the full-screen image.
	/// </summary>
	static void addTouchToGamePage(BBMasterLayout layout)
	{
		layout.imagePrefab.GetComponent<BBInlineImage>().fullScreenPrefab = fullScreenImagePrefab();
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
