using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// The host: what Unity does for the game. It sets the data and documents folders, registers the
/// scene builders, starts scene 0, runs the player loop and takes one command a line from
/// standard input:
///   &lt;object name&gt;[#n] &lt;message&gt; [argument]   a message to the n-th active object of that name
///   type &lt;text&gt;                              types into the popup's text input
///   set &lt;object&gt; &lt;field&gt; &lt;value&gt;             sets a script's public field, as the inspector does
///   wait &lt;seconds&gt;                           lets game time pass
///   mouse &lt;x&gt; &lt;y&gt;, mouse down [&lt;object&gt;], mouse up, scroll &lt;amount&gt;, touch [&lt;x&gt; &lt;y&gt; ...]
///                                            pointer input (screen pixels from the bottom left)
///   quit                                     quits the game
/// After each command it lets the scene settle and prints the screen.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		string dataPath = null;
		string documentsPath = null;
		for (int i = 0; i + 1 < args.Length; i += 2) {
			if (args[i] == "--data") {
				dataPath = args[i + 1];
			} else if (args[i] == "--documents") {
				documentsPath = args[i + 1];
			} else if (args[i] == "--cloud") {
				Scenes.cloudServerURL = args[i + 1];
			}
		}
		Host.start(dataPath ?? Host.findDataPath(), documentsPath ?? Host.defaultDocumentsPath());
		Console.Write(Host.screenText());

		string line;
		while ((line = Console.ReadLine()) != null) {
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) {
				continue;
			}
			Console.WriteLine("> " + line);
			if (!Host.execute(line)) {
				return 0;
			}
			Console.Write(Host.screenText());
		}
		Host.execute("quit");
		return 0;
	}
}

public static class Host
{
	public static float settleSeconds = 2f;

	public static void start(string dataPath, string documentsPath)
	{
		Engine.Reset();
		Application.dataPath = dataPath;
		Directory.CreateDirectory(documentsPath);
		Application.persistentDataPath = documentsPath;
		Scenes.register();
		Application.LoadLevel(0);
		Engine.Step();
		Application.LoadLevel(1);
		settle();
	}

	public static string findDataPath()
	{
		foreach (string start in new string[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory }) {
			for (string dir = start; dir != null; dir = Path.GetDirectoryName(dir)) {
				if (File.Exists(Path.Combine(dir, "Resources", "Config", "UnityConfig.txt"))) {
					return dir;
				}
			}
		}
		return Directory.GetCurrentDirectory();
	}

	public static string defaultDocumentsPath()
	{
		return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "gamebook");
	}

	public static void settle()
	{
		Engine.Run(settleSeconds);
	}

	public static void quit()
	{
		Application.Quit();
		Engine.Step();
	}

	/// <summary>
	/// Runs one command and lets the scene settle; false after quit.
	/// </summary>
	public static bool execute(string command)
	{
		string[] parts = command.Split(new char[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		try {
			if (parts[0] == "quit") {
				quit();
				return false;
			}
			if (parts[0] == "type") {
				find("PopupInputText").GetComponent<UILabel>().text = command.Substring(4).Trim();
				return true;
			}
			if (parts[0] == "set") {
				string[] setParts = command.Split(new char[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
				setField(find(setParts[1]), setParts[2], setParts[3]);
				return true;
			}
			if (parts[0] == "wait") {
				Engine.Run(parse(parts[1]));
				return true;
			}
			if (pointer(command.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))) {
				settle();
				return true;
			}
			GameObject target = find(parts[0]);
			if (target == null) {
				Console.WriteLine("no active object " + parts[0]);
			} else if (parts.Length > 2) {
				target.SendMessage(parts[1], argument(parts[2]), SendMessageOptions.DontRequireReceiver);
			} else if (parts.Length > 1) {
				target.SendMessage(parts[1], SendMessageOptions.DontRequireReceiver);
			}
			settle();
		} catch (Exception e) {
			Console.WriteLine("error: " + e.Message);
		}
		return parts[0] != "quit";
	}

	private static GameObject pressed;

	/// <summary>
	/// Pointer input, as the engine and the UI camera deliver it: the object pressed with
	/// "mouse down" gets OnMouseDown and OnPress(true), each move OnDrag(delta), and the release
	/// OnPress(false) and OnMouseUp. The scroll wheel turns for one frame; touches stay until the
	/// next touch command. False for any other command.
	/// </summary>
	private static bool pointer(string[] words)
	{
		if (words[0] == "scroll") {
			Input.scrollWheel = parse(words[1]);
		} else if (words[0] == "touch") {
			Touch[] touches = new Touch[(words.Length - 1) / 2];
			for (int i = 0; i < touches.Length; i++) {
				touches[i] = new Touch { fingerId = i, position = new Vector2(parse(words[2 * i + 1]), parse(words[2 * i + 2])) };
			}
			Input.SetTouches(touches);
		} else if (words[0] != "mouse") {
			return false;
		} else if (words[1] == "down") {
			Input.SetMouseButton(0, true);
			UICamera.lastTouchPosition = Input.mousePosition;
			pressed = words.Length > 2 ? find(words[2]) : null;
			send(pressed, "OnMouseDown", null);
			send(pressed, "OnPress", true);
		} else if (words[1] == "up") {
			Input.SetMouseButton(0, false);
			UICamera.lastTouchPosition = Input.mousePosition;
			send(pressed, "OnPress", false);
			send(pressed, "OnMouseUp", null);
			pressed = null;
		} else {
			Vector3 position = new Vector3(parse(words[1]), parse(words[2]), 0);
			send(pressed, "OnDrag", (Vector2)(position - Input.mousePosition));
			Input.mousePosition = position;
		}
		return true;
	}

	private static float parse(string text)
	{
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	private static void send(GameObject target, string message, object value)
	{
		if (target != null) {
			target.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Sets a public field of a script on the object, as the inspector does while the game runs.
	/// </summary>
	private static void setField(GameObject target, string field, string value)
	{
		foreach (MonoBehaviour script in target.GetComponents<MonoBehaviour>()) {
			FieldInfo info = script.GetType().GetField(field);
			if (info != null) {
				info.SetValue(script, Convert.ChangeType(value, info.FieldType, CultureInfo.InvariantCulture));
				return;
			}
		}
		Console.WriteLine("no field " + field + " on " + target.name);
	}

	private static object argument(string text)
	{
		int number;
		if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out number)) {
			return number;
		}
		float value;
		if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value)) {
			return value;
		}
		return text;
	}

	/// <summary>
	/// The n-th (from 1) active object of that name, for a name written "name#n".
	/// </summary>
	public static GameObject find(string nameWithIndex)
	{
		string[] parts = nameWithIndex.Split('#');
		int index = parts.Length > 1 ? int.Parse(parts[1]) : 1;
		GameObject[] found = activeObjects().Where(o => o.name == parts[0]).ToArray();
		return index >= 1 && index <= found.Length ? found[index - 1] : null;
	}

	private static IEnumerable<GameObject> activeObjects()
	{
		return (GameObject[])UnityEngine.Object.FindObjectsOfType(typeof(GameObject));
	}

	private static bool visible(Component c)
	{
		Vector3 scale = c.transform.lossyScale;
		return scale.x != 0 && scale.y != 0;
	}

	/// <summary>
	/// The visible labels (with their renderer, if any, on), images and sprites (with the alpha of
	/// those seen through) top to bottom (those on one line joined left to right), the game page's
	/// page line with the font and size of the page's text, then the objects that take clicks (an
	/// enabled collider), numbered where a name repeats.
	/// </summary>
	public static string screenText()
	{
		StringBuilder text = new StringBuilder();
		text.AppendLine("=== " + Application.loadedLevelName + " ===");
		UILabel[] labels = (UILabel[])UnityEngine.Object.FindObjectsOfType(typeof(UILabel));
		BBInlineImage[] images = (BBInlineImage[])UnityEngine.Object.FindObjectsOfType(typeof(BBInlineImage));
		UISprite[] sprites = (UISprite[])UnityEngine.Object.FindObjectsOfType(typeof(UISprite));
		BBBigImage[] bigImages = (BBBigImage[])UnityEngine.Object.FindObjectsOfType(typeof(BBBigImage));
		var items = labels.Where(l => !string.IsNullOrEmpty(l.text) && visible(l) && (l.renderer == null || l.renderer.enabled)).Select(l => (position: l.transform.position, text: l.text))
			.Concat(images.Where(i => visible(i.imageRenderer)).Select(i => (position: i.transform.position, text: "[image " + i.imageName + " " + i.finalWidth + "x" + i.finalHeight + "]")))
			.Concat(sprites.Where(s => !string.IsNullOrEmpty(s.spriteName) && s.color.a > 0 && visible(s)).Select(s => (position: s.transform.position, text: "[sprite " + s.spriteName + (s.color.a < 1 ? string.Format(CultureInfo.InvariantCulture, " alpha {0:0.00}", s.color.a) : "") + "]")))
			.Concat(bigImages.Where(b => b.window.activeInHierarchy).Select(b => (position: b.transform.position, text: "[big image " + b.imageRenderer.material.mainTexture?.name + " " + b.imageRenderer.transform.localScale.x + "x" + b.imageRenderer.transform.localScale.y + "]")));
		foreach (var line in items.GroupBy(i => (int)Math.Round(i.position.y)).OrderByDescending(g => g.Key)) {
			text.AppendLine(string.Join(" ", line.OrderBy(i => i.position.x).Select(i => i.text)));
		}
		BBPageFlipper flipper = UnityEngine.Object.FindObjectOfType(typeof(BBPageFlipper)) as BBPageFlipper;
		if (flipper != null && flipper.masterLayout.pageCount > 0) {
			UILabel pageText = ((BBLayoutPage)flipper.masterLayout.pages[flipper.pageIndex]).GetComponentInChildren<UILabel>();
			text.AppendLine("(page " + (flipper.pageIndex + 1) + " of " + flipper.masterLayout.pageCount + (pageText == null ? "" : ", " + pageText.trueTypeFont.name + " " + pageText.GetComponent<BBLayoutItem>().fontSize) + ")");
		}
		foreach (BBMapPan map in (BBMapPan[])UnityEngine.Object.FindObjectsOfType(typeof(BBMapPan))) {
			Vector3 at = map.transform.localPosition;
			var shown = map.GetComponentsInChildren<BBZoomTile>().Where(t => t.renderer.enabled).GroupBy(t => t.tileSet);
			text.AppendLine(string.Format(CultureInfo.InvariantCulture, "[map at {0:0},{1:0} zoom {2:0.##}, tiles shown: {3}]", at.x, at.y,
				map.GetComponentInChildren<BBMapScale>().transform.localScale.x, string.Join(", ", shown.Select(g => g.Count() + " of set " + g.Key))));
		}
		Dictionary<string, int> seen = new Dictionary<string, int>();
		List<string> clickable = new List<string>();
		foreach (BoxCollider collider in (BoxCollider[])UnityEngine.Object.FindObjectsOfType(typeof(BoxCollider))) {
			if (!collider.enabled || !visible(collider)) {
				continue;
			}
			string name = collider.gameObject.name;
			seen[name] = seen.ContainsKey(name) ? seen[name] + 1 : 1;
			clickable.Add(seen[name] > 1 ? name + "#" + seen[name] : name);
		}
		text.AppendLine("[click: " + string.Join(", ", clickable) + "]");
		return text.ToString();
	}
}
