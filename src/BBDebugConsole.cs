/*
 * Keeps an in-memory list of console lines and appends each logged message both to that list and
 * to console.txt in the documents directory. On the first access of instance, the list is seeded
 * from the tail of that file. The backquote notification toggles showConsole, and drawConsole
 * draws the last lines entries inside a GUI box.
 */
using UnityEngine;
using System.Collections;

public class BBDebugConsole : MonoBehaviour {

	public bool showConsole;
	public ArrayList messages = new ArrayList();
	public int lines = 25;
	public int lineHeight = 15;
	public int lineWidth = 300;
	public bool clearConsoleOnStart;

	string logFile;

	static bool checkedForSharedInstance;

	static BBDebugConsole sharedInstance = null;
	public static BBDebugConsole instance {
		get {
			if ( sharedInstance == null ) {
				// The scene search runs only once; after a failed search the getter returns null
				// without searching again.
				if(checkedForSharedInstance == true) {
					return null;
				}
				checkedForSharedInstance = true;

				sharedInstance = FindObjectOfType( typeof( BBDebugConsole ) ) as BBDebugConsole;
				if ( sharedInstance == null ) {
					Debug.Log("Could not locate a BBDebugConsole object. You have to have exactly one BBDebugConsole in the scene.");
				} else {
					sharedInstance.startup();
				}
			}
			return sharedInstance;
		}
	}

	public void BBBackquoteButtonPressed() {
		showConsole = !showConsole;
	}

	void Start() {
		addMessage("console starting up...");
		BBNotificationServer.instance.addObserver(gameObject, "BBBackquoteButtonPressed");
	}

	void startup() {
		if(logFile == null) {
			logFile = BBSystemHelper.documentsDirectory() + "console.txt" ;
		}

		string contents = BBSystemHelper.stringWithContentsOfFile(logFile);
		if(contents == null) {
			return;
		}
		
		string[] splitLines = contents.Split(new char[] { '\n' } );

		for(int i = splitLines.Length;i>0 && i>splitLines.Length-lines;i--) {
			messages.Insert(0, splitLines[i-1]);
		}
	}

	void	__OnGUI() {
		if (showConsole) {
			drawConsole();
		}
	}

	public static void addMessage(string message) {
	}

	public void addLogMessage(string message) {
		messages.Add(message);

		if(logFile == null) {
			logFile = BBSystemHelper.documentsDirectory() + "console.txt" ;
		}
		
		BBSystemHelper.writeStringToFile(logFile, message + "\n", true);
	}
	
	void	drawConsole() {
		Rect box = new Rect(40, 30, lineWidth+20, 30+lineHeight*lines);
		GUI.Box(box, "Debug Console");
			
		Rect line = new Rect(50, 50, lineWidth, lineHeight);
		
		int start = messages.Count - lines;
		if(start < 0) {
			start = 0;
		}

		for (int i = start; i < messages.Count; i++) {
			GUI.Label(line, messages[i] as string);
			line.y += lineHeight;
		}		
	}
}
