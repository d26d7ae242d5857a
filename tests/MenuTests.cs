/*
 * Covers the main menu and settings: language switching, credits, scene loading behind its fade
 * cover, cloud book updates from a local HTTP server, text size and font sets, configurable text
 * meshes, resolution on resume and build-time config entries. Tests restart the game with
 * TestWorld.startGame, often on a fresh documents folder, so that files written by one start are
 * read by the next. BookServer and zipped build the cloud side: a manifest naming the newest book
 * file, and a zip archive holding it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;
using Xunit;

public class MenuTests
{
	public class Receiver : MonoBehaviour
	{
		/// <summary>
		/// Records the names of the messages it receives, in order.
		/// </summary>
		public List<string> calls = new List<string>();
		void setBookToLoad() { calls.Add("setBookToLoad"); }
		void resumed() { calls.Add("resumed"); }
	}

	[Fact]
	public void LanguageSwitchReadsThePrefixedBookAndTheStartResetsUnsupportedLanguages()
	{
		string documents = TestWorld.newDocumentsFolder();
		TestWorld.startGame(documents);
		Host.execute("Francais OnClick");
		// The French button stores the language code and reloads the main menu with the
		// fr_-prefixed book.
		Assert.Equal("fr", PlayerPrefs.GetString("au.com.privivel.language"));
		Assert.Equal("mainMenu", Application.loadedLevelName);
		Assert.True(BBGameController.instance.books.ContainsKey("fr_sample"));

		Host.execute("Play OnClick");
		Assert.Equal("fr_sample", BBGameController.instance.book.bookName);
		Assert.Contains("Rendez-vous au 17", Host.screenText());

		// An unsupported stored language is reset to en on the next start, which opens the English
		// book.
		PlayerPrefs.SetString("au.com.privivel.language", "es");
		TestWorld.startGame(documents);
		Assert.Equal("en", PlayerPrefs.GetString("au.com.privivel.language"));
		Host.execute("Play OnClick");
		Assert.Equal("sample", BBGameController.instance.book.bookName);
	}

	[Fact]
	public void TextsTheEnglishBookSetsAreGoneAfterTheSwitchToFrench()
	{
		TestWorld.startGame();
		BBConfigManager.instance.addBookConfigEntry("bookmarks empty", "English only");
		Host.execute("Francais OnClick");
		Host.execute("Play OnClick");
		// The book config entry set before the switch is no longer in effect once the French book
		// is loaded, so the note does not read English only.
		Assert.Equal("You have no bookmarks to place.", TestWorld.text("BookmarkNote"));
	}

	[Fact]
	public void CreditsShowSectionZeroWithoutChangingTheCharacter()
	{
		TestWorld.startGame();
		Host.execute("Play OnClick");
		Host.execute("Autoplay_activeLink OnClick");
		Host.execute("MainMenu OnClick");

		Host.execute("Credits doTouchUp");
		Assert.Equal("GamePage", Application.loadedLevelName);
		// Credits show section 0, but the character keeps its section 2 and 8 Gold, so Play
		// afterwards resumes at section 2.
		Assert.Equal(0, BBGameController.instance.section.sectionID);
		Assert.Contains("Credits.", Host.screenText());
		Assert.Null(Host.find("MainMenu"));
		Assert.Equal(2, TestWorld.character().currentSectionID);
		Assert.Equal(8, TestWorld.character().inventoryItemQuantity("Gold"));

		Host.execute("Close doTouchUp");
		Assert.Equal("mainMenu", Application.loadedLevelName);
		Host.execute("Play OnClick");
		Assert.Equal(2, BBGameController.instance.section.sectionID);
		Assert.Null(Host.find("Close"));
	}

	[Fact]
	public void ScenesLoadAfterTheCoverFadesInOrAtOnceWithoutTheLoader()
	{
		TestWorld.startGame();
		BBSceneLoadController loader = UnityEngine.Object.FindObjectOfType(typeof(BBSceneLoadController)) as BBSceneLoadController;
		loader.loadLevelInBackground("achievements");
		// After 0.4 s the scene has not changed yet while the loader cover fades in; by 0.6 s it
		// has.
		Engine.Run(0.4f);
		Assert.Equal("mainMenu", Application.loadedLevelName);
		Assert.InRange(GameObject.Find("BBSceneLoader").GetComponent<UISprite>().color.a, 0.75f, 1f);
		Engine.Run(0.2f);
		Assert.Equal("achievements", Application.loadedLevelName);

		Host.execute("MainMenu OnClick");
		Assert.Equal(1, Application.loadedLevel);
		// MainMenu goes through the loader, which records scene number 1.
		Assert.Equal(1, GameObject.Find("BBSceneLoader").GetComponent<BBSceneLoader>().sceneNumber);

		// With the loader object destroyed, loading by index happens within a single step, with no
		// fade.
		UnityEngine.Object.Destroy(GameObject.Find("BBSceneLoader"));
		Engine.Step();
		loader.loadLevelInBackground(3);
		Engine.Step();
		Assert.Equal("achievements", Application.loadedLevelName);

		GameObject autoLoader = Scenes.prefab("AutoLoad");
		autoLoader.AddComponent<BBAutoLoadBook>();
		Receiver receiver = autoLoader.AddComponent<Receiver>();
		autoLoader.SetActive(true);
		// BBAutoLoadBook sends setBookToLoad to its own object some time between 0.4 and 0.6 s
		// after it becomes active.
		Engine.Run(0.4f);
		Assert.Empty(receiver.calls);
		Engine.Run(0.2f);
		Assert.Equal(new[] { "setBookToLoad" }, receiver.calls);
	}

	/// <summary>
	/// A loopback HTTP server answering GETs from a table of paths; it counts the requests.
	/// </summary>
	class BookServer : IDisposable
	{
		public readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
		public readonly string url;
		public int requests;
		readonly HttpListener listener = new HttpListener();

		public BookServer()
		{
			// Binding a TcpListener to port 0 lets the system pick a free port, which is read and
			// released for the HttpListener to use.
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			url = "http://127.0.0.1:" + port + "/";
			listener.Prefixes.Add(url);
			listener.Start();
			// Requests are served on a background thread so the test thread can keep running the
			// game.
			new Thread(serve) { IsBackground = true }.Start();
		}

		void serve()
		{
			while (listener.IsListening) {
				HttpListenerContext context;
				try {
					// GetContext blocks until a request arrives; closing the listener makes it
					// throw HttpListenerException, which ends the thread.
					context = listener.GetContext();
				} catch (HttpListenerException) {
					return;
				}
				// The count is raised with Interlocked because the test thread reads it.
				Interlocked.Increment(ref requests);
				byte[] body;
				// The request path without its leading slash is looked up in files; an unknown
				// path gets 404 and an empty body.
				context.Response.StatusCode = files.TryGetValue(context.Request.Url.AbsolutePath.TrimStart('/'), out body) ? 200 : 404;
				context.Response.OutputStream.Write(body ?? new byte[0]);
				context.Response.Close();
			}
		}

		public void Dispose()
		{
			listener.Close();
		}
	}

	static byte[] zipped(string name, string text)
	{
		MemoryStream memory = new MemoryStream();
		// Setting Password makes SharpZipLib write the entry encrypted; disposing the stream
		// finishes the archive before its bytes are taken.
		using (ZipOutputStream zip = new ZipOutputStream(memory)) {
			zip.Password = "ZIP_PASSWORD_PLACEHOLDER";
			zip.PutNextEntry(new ZipEntry(name));
			byte[] data = Encoding.UTF8.GetBytes(text);
			zip.Write(data, 0, data.Length);
		}
		return memory.ToArray();
	}

	[Fact]
	public void CloudUpdateDownloadsANewerBookOnceAndEndsQuietlyWithoutTheServer()
	{
		string documents = TestWorld.newDocumentsFolder();
		string book = File.ReadAllText(Path.Combine(TestWorld.repositoryRoot(), "Resources", "GAML", "sample.txt")).Replace("Credits.", "New credits.");
		BookServer server = new BookServer();
		// The manifest names the newest book file, and the archive sits under that name plus .zip.
		server.files["books/sample/manifest.txt"] = Encoding.UTF8.GetBytes("2_sample.txt");
		server.files["books/sample/2_sample.txt.zip"] = zipped("2_sample.txt", book);
		Scenes.cloudServerURL = server.url;
		try {
			TestWorld.startGame(documents);
			BBCloudDownload cloud = UnityEngine.Object.FindObjectOfType(typeof(BBCloudDownload)) as BBCloudDownload;
			Assert.Equal(new[] { "sample" }, cloud.setsThatChanged);
			Assert.Empty(cloud.setsBeingProcessed);
			Assert.Empty(BBGameController.instance.books);
			// The first start downloads and unpacks the book into the documents folder, keeps the
			// manifest and removes the zip.
			Assert.Equal(book, File.ReadAllText(documents + "/sample00_external.txt"));
			Assert.Equal("2_sample.txt", File.ReadAllText(documents + "/sample00_manifest.txt"));
			Assert.False(File.Exists(documents + "/sample00_external.txt.zip"));
			Host.execute("Credits doTouchUp");
			Assert.Contains("New credits.", Host.screenText());

			TestWorld.startGame(documents);
			// Three requests in all: the first start fetched the manifest and the zip, the second
			// only the manifest, which names the book already held.
			Assert.Equal(3, server.requests);
			Assert.Empty((UnityEngine.Object.FindObjectOfType(typeof(BBCloudDownload)) as BBCloudDownload).setsThatChanged);
			Assert.NotEmpty(BBGameController.instance.books);

			// An archive with no entries under a newer manifest name leaves the old manifest in
			// place, so the failed update keeps the earlier book.
			MemoryStream empty = new MemoryStream();
			new ZipOutputStream(empty).Dispose();
			server.files["books/sample/manifest.txt"] = Encoding.UTF8.GetBytes("3_sample.txt");
			server.files["books/sample/3_sample.txt.zip"] = empty.ToArray();
			TestWorld.startGame(documents);
			Assert.Empty((UnityEngine.Object.FindObjectOfType(typeof(BBCloudDownload)) as BBCloudDownload).setsBeingProcessed);
			Assert.Equal("2_sample.txt", File.ReadAllText(documents + "/sample00_manifest.txt"));

			// With the server gone, the start still completes and the downloaded book stays in
			// use.
			server.Dispose();
			TestWorld.startGame(documents);
			Assert.Empty((UnityEngine.Object.FindObjectOfType(typeof(BBCloudDownload)) as BBCloudDownload).setsBeingProcessed);
			Host.execute("Credits doTouchUp");
			Assert.Contains("New credits.", Host.screenText());
		} finally {
			Scenes.cloudServerURL = null;
			server.Dispose();
		}
	}

	[Fact]
	public void TextSizeAndFontSetReachTheNextLayout()
	{
		TestWorld.startGame();
		Host.execute("Play OnClick");
		Assert.Contains("(page 1 of 1, classic 24)", Host.screenText());
		Host.execute("MainMenu OnClick");
		Host.execute("TextSizeSlider OnSliderChange 1");
		Host.execute("_SCENE_CONTROL incrementFontSetIndex 1");
		Host.execute("Play OnClick");
		// Slider value 1 sets size 50, and one step of the font set moves from classic to modern;
		// the bigger text spreads over 3 pages.
		Assert.Contains("(page 1 of 3, modern 50)", Host.screenText());
	}

	[Fact]
	public void SettingsWidgetsMapTheSliderWrapFontSetsAndCloseTheWindow()
	{
		string documents = TestWorld.newDocumentsFolder();
		TestWorld.startGame(documents);
		Assert.Equal("24", TestWorld.text("TextSizeValue"));
		// The slider maps linearly onto sizes 1 to 50, size = 1 + 49 × value, so 24 sits at 23/49
		// and 0 gives 1.
		Assert.Equal(23f / 49f, Host.find("TextSizeSlider").GetComponent<UISlider>().sliderValue, 5);
		Host.execute("TextSizeSlider OnSliderChange 0");
		Assert.Equal("1", TestWorld.text("TextSizeValue"));
		Assert.Equal(1f, BBFontController.instance.currentFontSize);

		BBFontController fonts = BBFontController.instance;
		fonts.incrementFontSetIndex(1);
		fonts.incrementFontSetIndex(1);
		fonts.incrementFontSetIndex(1);
		// Three steps forward return to index 0, and one step back wraps to the large set, which
		// is kept across a restart.
		Assert.Equal(0, fonts.currentFontSetIndex);
		fonts.incrementFontSetIndex(-1);
		Assert.Equal("large", fonts.keyForTextFont());
		TestWorld.startGame(documents);
		Assert.Equal("large", BBFontController.instance.regularTextFont().name);

		TextMesh title = GameObject.Find("SettingsTitle").GetComponent<TextMesh>();
		Assert.Equal("Settings", title.text);
		BBConfigManager.instance.addBookConfigEntry("settings title", "Réglages");
		// A book config entry changes the title text at once.
		Assert.Equal("Réglages", title.text);
		GameObject copy = (GameObject)UnityEngine.Object.Instantiate(title.gameObject);
		copy.GetComponent<BBConfigTextMesh>().textColor = Color.red;
		copy.GetComponent<BBConfigTextMesh>().maxWidth = 0.4f;
		Engine.Step();
		Assert.Equal(Color.red, copy.GetComponent<TextMesh>().color);
		Assert.Equal(Color.white, title.color);
		// The copy's color and width limit apply after one step, leaving the original white.
		Assert.Equal(0.4f, copy.transform.localScale.x, 3);

		GameObject window = GameObject.Find("SettingsWindow");
		window.transform.localPosition = new Vector3(0, 200, 0);
		Host.find("CloseSettings").SendMessage("OnClick");
		Assert.Null(Host.find("English"));
		Assert.DoesNotContain("Close settings", Host.screenText());
		// The window moves only after the close: it is still at y 200 at once and back at zero
		// after 1.2 s.
		Assert.Equal(new Vector3(0, 200, 0), window.transform.localPosition);
		Engine.Run(1.2f);
		Assert.Equal(Vector3.zero, window.transform.localPosition);

		BBConfigManager.instance.configuration["moreGamebooksLink_desktop"] = "http://localhost/more";
		BBConfigManager.openMoreBooksLink();
		Assert.Equal("http://localhost/more", Application.lastOpenedURL);
		BBConfigManager.instance.configuration["crossPromoURL"] = "http://localhost/promo";
		// crossPromoURL, once set, is opened in place of the desktop link.
		BBConfigManager.openMoreBooksLink();
		Assert.Equal("http://localhost/promo", Application.lastOpenedURL);
	}

	[Fact]
	public void OrientationPicksLowResolutionOnSmallScreensAndAgainOnResume()
	{
		try {
			Screen.width = 480;
			Screen.height = 320;
			TestWorld.startGame();
			// A 480×320 screen gives low resolution mode and the LOW variant of the font.
			Assert.Equal(UIResolutionMode.LOW, BBOrientationController.instance.resolutionMode);
			Assert.Equal("classicLOW", BBFontController.instance.regularTextFont().name);

			Screen.width = 1024;
			Screen.height = 768;
			Time.timeScale = 0;
			BBiOSListener listener = GameObject.Find("iOSListener").GetComponent<BBiOSListener>();
			listener.resumeTarget = new GameObject("target");
			Receiver receiver = listener.resumeTarget.AddComponent<Receiver>();
			listener.resumAction = "resumed";
			// On resume the mode is picked again for the new 1024×768 size, time scale goes from 0
			// back to 1, and the resume action is sent to the target.
			GameObject.Find("iOSListener").SendMessage("resumeUnity");
			Assert.Equal(UIResolutionMode.STANDARD, BBOrientationController.instance.resolutionMode);
			Assert.Equal(1f, Time.timeScale);
			Assert.Equal(new[] { "resumed" }, receiver.calls);
		} finally {
			Screen.width = 1024;
			Screen.height = 768;
		}
	}

	[Fact]
	public void BuildTimeEntriesOutliveTheRootConfigLoad()
	{
		TestWorld.reset();
		GameObject buildConfig = Scenes.prefab("BuildTimeConfig");
		BuildTimeConfig entries = buildConfig.AddComponent<BuildTimeConfig>();
		entries.configKeys = new[] { "gamebookPrefix", "build" };
		entries.configValues = new[] { "fr_sample", "test" };
		GameObject control = Scenes.prefab("_SCENE_CONTROL");
		control.AddComponent<BBNotificationServer>();
		control.AddComponent<BBConfigManager>().buildTimeConfigPrefab = buildConfig;
		control.SetActive(true);

		// Values from the build-time prefab are kept after the config manager loads the root
		// config, whose own keys such as settings title are also there.
		Assert.Equal("test", BBConfigManager.instance.stringForKey("build"));
		Assert.Equal("fr_sample", BBConfigManager.instance.stringForKey("gamebookPrefix"));
		Assert.Equal("Settings", BBConfigManager.instance.stringForKey("settings title"));
	}
}
