using UnityEngine;

/// <summary>
/// The scenes, built in code the way the Unity editor would hold them: names, tags, positions
/// (pixels, origin at the screen centre, y up) and components. Prefabs are inactive objects.
/// </summary>
public static partial class Scenes
{
	public static void register()
	{
		Engine.RegisterScene(0, "startup", buildStartup);
		Engine.RegisterScene(1, "mainMenu", buildMainMenu);
		Engine.RegisterScene(2, "GamePage", buildGamePage);
		Engine.RegisterScene(3, "achievements", buildAchievements);
		Engine.RegisterScene(4, "artGallery", buildArtGallery);
		Engine.RegisterScene(5, "map", buildMap);
	}

	/// <summary>
	/// Scene 0: the controller creator and its scene control prefab, which is kept across scenes.
	/// </summary>
	static void buildStartup()
	{
		GameObject control = prefab("_SCENE_CONTROL");
		control.AddComponent<BBNotificationServer>();
		BBConfigManager config = control.AddComponent<BBConfigManager>();
		config.inlineImageNativeSize = new Vector2(400, 300);
		control.AddComponent<BBGameController>();
		control.AddComponent<BBAchievementController>();
		control.AddComponent<BBSceneLoadController>();
		control.AddComponent<BBScreenShotController>();
		control.AddComponent<BBOrientationController>();
		control.AddComponent<BBDebugConsole>();
		control.AddComponent<BBAutoPlayer>();
		addSceneLoader(control.transform);
		addPopupPanel(control.transform);
		addAchievementPopup(control.transform);
		addMenuServices(control);

		GameObject creatorObject = prefab("ControllerCreator");
		BBControllerCreator creator = creatorObject.AddComponent<BBControllerCreator>();
		creator.sceneControlPrefab = control;
		creator.supportedLanguages = new BBLanguage[] { BBLanguage.ENGLISH, BBLanguage.FRENCH };
		creatorObject.SetActive(true);
	}

	static void buildMainMenu()
	{
		label("Title", "Main menu", 0, 300).AddComponent<BBUISpacer>();
		GameObject glow = make("PlayGlow", 0, 0);
		glow.AddComponent<UISprite>().spriteName = "glow";
		glow.AddComponent<BBAlphaPulse>();
		button("Play", "Play", 0, 0).AddComponent<BBCheckPlayerStateAction>();
		addAchievementMenuButtons();
		addMenuControls();
		addButtonSounds();
	}

	/// <summary>
	/// The scene loader with its cover: a black sprite over the screen, clear until a load fades it
	/// in.
	/// </summary>
	static void addSceneLoader(Transform parent)
	{
		GameObject loader = make("BBSceneLoader", 0, 0, parent);
		loader.transform.localScale = new Vector3(Screen.width, Screen.height, 1);
		UISprite cover = loader.AddComponent<UISprite>();
		cover.spriteName = "black";
		cover.color = new Color(0, 0, 0, 0);
		loader.AddComponent<BBSceneLoader>();
		loader.AddComponent<BBFader>();
	}

	/// <summary>
	/// Each button of the scene (a clickable object at the top of the hierarchy or in the settings
	/// window) plays a click through its button message.
	/// </summary>
	static void addButtonSounds()
	{
		AudioClip click = new AudioClip();
		click.name = "click";
		foreach (BoxCollider collider in (BoxCollider[])Object.FindObjectsOfType(typeof(BoxCollider))) {
			if (collider.transform.parent == null || collider.transform.parent.GetComponent<BBSettingsWindow>() != null) {
				collider.gameObject.AddComponent<PlaySoundOnEvent>().Clip = click;
				UIButtonMessage message = collider.gameObject.AddComponent<UIButtonMessage>();
				message.target = collider.gameObject;
				message.functionName = "PlaySound";
			}
		}
	}

	static void buildGamePage()
	{
		GameObject layoutObject = make("MasterLayout", -300, 240);
		layoutObject.tag = "masterLayout";
		layoutObject.AddComponent<BBLinePool>();
		BBMasterLayout layout = layoutObject.AddComponent<BBMasterLayout>();
		BBPageFlipper flipper = make("PageFlipper", 0, 0).AddComponent<BBPageFlipper>();
		flipper.masterLayout = layout;
		layout.pageFlipper = flipper;

		GameObject word = prefab("word");
		word.AddComponent<UILabel>();
		word.AddComponent<BBLayoutItem>();
		layout.wordPrefab = word;

		GameObject link = prefab("link");
		link.AddComponent<UILabel>();
		link.AddComponent<BBLayoutItem>();
		link.AddComponent<BoxCollider>();
		link.AddComponent<BBStoryLinkAction>();
		layout.linkPrefab = link;

		GameObject linkImage = prefab("linkImage");
		linkImage.AddComponent<UIImageButton>().target = make("linkImageSprite", 0, 0, linkImage.transform).AddComponent<UISprite>();
		linkImage.AddComponent<BoxCollider>();
		linkImage.AddComponent<BBLayoutImage>();
		linkImage.AddComponent<BBStoryLinkAction>();
		layout.linkImagePrefab = linkImage;

		GameObject image = prefab("image");
		BBInlineImage inlineImage = image.AddComponent<BBInlineImage>();
		image.AddComponent<BoxCollider>();
		inlineImage.imageRenderer = make("picture", 0, 0, image.transform).AddComponent<Renderer>();
		layout.imagePrefab = image;

		addDiceThrower();
		addCombat(layoutObject);
		make("SwipeNavigation", 0, 0).AddComponent<BBSwipeNavigation>();
		button("MainMenu", "Main menu", 0, -370).AddComponent<BBSimpleSceneLoadAction>().sceneToLoad = "mainMenu";
		addGamePageControls();
		addBookmarksAndInventory();
		addTouchToGamePage(layout);
	}

	/// <summary>
	/// The shared popup, kept across scenes with the scene control: its text, the text input with
	/// its blinking cursor and the buttons AutoplayPopupButton_0 to 4.
	/// </summary>
	static void addPopupPanel(Transform parent)
	{
		GameObject panelObject = make("PopupPanel", 0, 0, parent);
		BBUIPopupPanel panel = panelObject.AddComponent<BBUIPopupPanel>();
		panel.window = make("PopupWindow", 0, 340, panelObject.transform);
		panel.contentLabel = label("PopupText", "", 0, 0, panel.window.transform).GetComponent<UILabel>();
		panel.inputField = make("PopupInput", 0, -25, panel.window.transform);
		panel.inputLabel = label("PopupInputLabel", "", 0, 0, panel.inputField.transform).GetComponent<UILabel>();
		panel.inputText = button("PopupInputText", "", 200, 0, panel.inputField.transform).GetComponent<UILabel>();
		GameObject cursor = label("PopupCursor", "|", 400, 0, panel.inputField.transform);
		cursor.AddComponent<Renderer>();
		cursor.AddComponent<BBBlinkingCursor>();
		panel.buttons = new GameObject[5];
		for (int i = 0; i < panel.buttons.Length; i++) {
			panel.buttons[i] = button("AutoplayPopupButton_" + i, "", -300 + 150 * i, -50, panel.window.transform);
			BBPopupButtonAction action = panel.buttons[i].AddComponent<BBPopupButtonAction>();
			action.popupDelegate = panelObject;
			action.buttonTag = i;
		}
		panel.window.SetActive(false);
	}

	public static GameObject make(string name, float x, float y, Transform parent = null)
	{
		GameObject made = new GameObject(name);
		if (parent != null) {
			made.transform.parent = parent;
		}
		made.transform.localPosition = new Vector3(x, y, 0);
		return made;
	}

	/// <summary>
	/// An inactive object: a prefab, or an object whose fields are set before it wakes.
	/// </summary>
	public static GameObject prefab(string name, Transform parent = null)
	{
		GameObject made = make(name, 0, 0, parent);
		made.SetActive(false);
		return made;
	}

	public static GameObject label(string name, string text, float x, float y, Transform parent = null)
	{
		GameObject made = make(name, x, y, parent);
		made.AddComponent<UILabel>().text = text;
		return made;
	}

	public static GameObject button(string name, string text, float x, float y, Transform parent = null)
	{
		GameObject made = label(name, text, x, y, parent);
		made.AddComponent<BoxCollider>();
		return made;
	}
}
