using UnityEngine;

/// <summary>
/// What the game page takes by touch (full-screen images, swipes and taps, the page buttons) and
/// the map scene.
/// </summary>
public static partial class Scenes
{
	/// <summary>
	/// A zoomable inline image opens the full-screen image. The swipe and tap recognizers sit on
	/// SwipeNavigation and send it their messages: taps on the left, centre or right third of the
	/// screen. The page buttons (those of the bottom row and the map button) show or hide together.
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
		foreach (string name in new string[] { "MainMenu", "Close", "AddBookmark", "Restart" }) {
			GameObject.Find(name).transform.parent = pageButtons.transform;
		}
		button("Map", "Map", -150, -370, pageButtons.transform).AddComponent<BBSimpleSceneLoadAction>().sceneToLoad = "map";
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

	/// <summary>
	/// Scene 5: the map, through its own camera, whose world unit is half the screen height.
	/// MapRoot scales what it holds to pixels, the units of mouse and touch moves. Map pans;
	/// MapTiles zooms and shows the tile set for its scale. The tiles are built over one world
	/// unit around MapTiles and load while inside the culling volume, the screen.
	/// </summary>
	static void buildMap()
	{
		label("Title", "Map", 0, 300);
		button("Back", "Back", 0, -370).AddComponent<BBSimpleSceneLoadAction>().sceneToLoad = "GamePage";

		GameObject camera = make("MapCamera", 0, 0);
		camera.AddComponent<Camera>().orthographicSize = 1;
		GameObject screenVolume = make("CullingVolume", 0, 0, camera.transform);
		screenVolume.transform.localScale = new Vector3(2f * Screen.width / Screen.height, 2, 10);
		screenVolume.AddComponent<Renderer>().enabled = false;
		GameObject root = make("MapRoot", 0, 0, camera.transform);
		GameObject holder = make("MapHolder", 0, 0, make("MapView", 0, 0, root.transform).transform);

		GameObject mapObject = make("Map", 0, 0, holder.transform);
		mapObject.AddComponent<BoxCollider>();
		BBMapPan map = mapObject.AddComponent<BBMapPan>();
		map.scaleObject = holder;

		GameObject tiles = make("MapTiles", 0, 0, mapObject.transform);
		BBZoomSimple zoom = tiles.AddComponent<BBZoomSimple>();
		tiles.AddComponent<BBMapScale>();
		zoom.maxTilesetNumber = 2;
		zoom.cullingVolume = screenVolume;
		zoom.tilePrefab = prefab("tile");
		zoom.tilePrefab.AddComponent<Renderer>().material.mainTexture = new Texture2D(256, 256) { name = "tilePlaceholder" };
		// The placeholder is as large as the tiles at the start scale; it also sets the pan limits.
		zoom.placeHolderTile = make("MapPlaceholder", 0, 0, mapObject.transform);
		zoom.placeHolderTile.AddComponent<Renderer>();
		zoom.placeHolderTile.transform.localScale = new Vector3(zoom.startScaleLandscape, zoom.startScaleLandscape, 1) * (Screen.height / 2f);
		map.textureObj = zoom.placeHolderTile;
		// The tiles are built over one world unit around MapTiles: these are its corners.
		float halfUnit = Screen.height / 4f;
		map.upperLeft = make("upperLeft", -halfUnit, halfUnit, tiles.transform);
		map.lowerRight = make("lowerRight", halfUnit, -halfUnit, tiles.transform);
		// Scaled last, since parenting keeps world scales.
		root.transform.localScale = Vector3.one * (2f / Screen.height);
	}
}
