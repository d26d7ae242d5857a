using UnityEngine;

/// <summary>
/// The main menu's jobs: language, credits, settings widgets and cloud book updates, with their
/// parts kept in the scene control and on the game page.
/// </summary>
public static partial class Scenes
{
	/// <summary>
	/// The server that cloud book updates come from (the host's --cloud option); without one the
	/// main menu has no cloud download.
	/// </summary>
	public static string cloudServerURL;

	/// <summary>
	/// Scene control parts: the font sets and text size and the listener that the device messages
	/// on resume.
	/// </summary>
	static void addMenuServices(GameObject control)
	{
		BBFontController fonts = control.AddComponent<BBFontController>();
		string[] keys = { "classic", "modern", "large" };
		fonts.fontSets = new BBFontSet[keys.Length];
		fonts.fontSetsLOW = new BBFontSet[keys.Length];
		for (int i = 0; i < keys.Length; i++) {
			fonts.fontSets[i] = fontSet(keys[i], "");
			fonts.fontSetsLOW[i] = fontSet(keys[i], "LOW");
		}
		fonts.labelFont = new Font("label");
		fonts.handwrittenFont = new Font("handwritten");
		fonts.currentFontSize = 24;
		make("iOSListener", 0, 0, control.transform).AddComponent<BBiOSListener>();
	}

	static BBFontSet fontSet(string key, string suffix)
	{
		BBFontSet set = new BBFontSet();
		set.fontKey = key;
		set.regular = new Font(key + suffix);
		set.bold = new Font(key + "Bold" + suffix);
		set.italic = new Font(key + "Italic" + suffix);
		return set;
	}

	static void addMenuControls()
	{
		button("Credits", "Credits", 0, -60).AddComponent<BBShowCreditsAction>();
		Transform window = make("SettingsWindow", 0, 0).AddComponent<BBSettingsWindow>().transform;
		button("English", "English", -100, -120, window).AddComponent<BBChangeLanguageAction>().language = BBLanguage.ENGLISH;
		button("Francais", "Français", 100, -120, window).AddComponent<BBChangeLanguageAction>().language = BBLanguage.FRENCH;

		label("TextSizeLabel", "Text size", -100, -180, window);
		GameObject sliderObject = make("TextSizeSlider", 100, -180, window);
		sliderObject.AddComponent<UISlider>();
		sliderObject.AddComponent<BBTextSizeSlider>().valueLabel = label("TextSizeValue", "", 100, 0, sliderObject.transform).GetComponent<UILabel>();

		GameObject title = make("SettingsTitle", 0, -240, window);
		title.AddComponent<TextMesh>().font = new Font("label");
		title.AddComponent<Renderer>();
		BBConfigTextMesh titleText = title.AddComponent<BBConfigTextMesh>();
		titleText.configKey = "settings title";
		titleText.maxWidth = 300;
		titleText.textColor = Color.white;
		button("CloseSettings", "Close settings", 0, -300, window).AddComponent<BBCloseSettingsWindowAction>();

		if (cloudServerURL != null) {
			addCloudDownload();
		}
	}

	/// <summary>
	/// Updates of the sample book, English and French, from the cloud server's books/ folder.
	/// </summary>
	static void addCloudDownload()
	{
		GameObject cloudObject = prefab("CloudDownload");
		BBCloudDownload cloud = cloudObject.AddComponent<BBCloudDownload>();
		cloud.configURL = cloudServerURL + "config/appConfig.json";
		cloud.bookURL = cloudServerURL + "books/";
		cloud.usesZippedFiles = true;
		cloud.bookConfigSets = new CloudConfigSet[] { cloudSet("sample"), cloudSet("sample.fr") };
		cloud.progressBar = make("CloudProgressBar", 0, -340, cloudObject.transform);
		cloud.statusLabel = label("CloudStatus", "", 0, 0, cloud.progressBar.transform).GetComponent<UILabel>();
		cloud.bigBlackThing = make("CloudBlocker", 0, 0, cloudObject.transform);
		cloud.bigBlackThing.SetActive(false);
		cloudObject.SetActive(true);
	}

	static CloudConfigSet cloudSet(string bookID)
	{
		CloudConfigSet set = new CloudConfigSet();
		set.bookID = bookID;
		set.bookKey = "gamebookPrefix";
		set.bookName = "sample";
		set.baseVersion = 1;
		return set;
	}

	/// <summary>
	/// The main menu button serves gamebooks; a non-gamebook such as the credits closes with its
	/// own button.
	/// </summary>
	static void addGamePageControls()
	{
		GameObject.Find("MainMenu").AddComponent<BBNonGamebookDetector>();
		GameObject close = button("Close", "Close", 0, -370);
		close.AddComponent<BBSceneLoadAction>().sceneToLoad = "mainMenu";
		BBNonGamebookDetector detector = close.AddComponent<BBNonGamebookDetector>();
		detector.destroyIfGameBook = true;
		detector.destroyIfNotGameBook = false;
	}
}
