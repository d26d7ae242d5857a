/*
 * Keeps one game session alive across scene loads: the loaded book, the current character and
 * section, and a save-games controller. Books are cached in a Hashtable under a name that carries
 * the language code stored in PlayerPrefs. Moving through the story goes through changeSection,
 * which looks up the section and lets the character apply it. Saving goes through the save
 * controller's autosave. This happens either directly or when "BBGameSaveNotification" arrives;
 * this object posts that notification itself on quit and pause. Non-game books skip character
 * changes and saves.
 */
using System.Collections;
using UnityEngine;

public class BBGameController : MonoBehaviour
{
	private static BBGameController sharedInstance = null;
	
	/// <summary>
	/// Found with FindObjectOfType and cached. It can return null after logging, so static helpers
	/// that use it need the object to exist in the scene.
	/// </summary>
	public static BBGameController instance {
		get {
			if( sharedInstance == null ){
				sharedInstance = FindObjectOfType(typeof (BBGameController)) as BBGameController;
				
				if( sharedInstance == null ){
					// should only occur if we've killed the instance
					Debug.Log( "Could not locate a BBGameController object. You have to have exactly one BBGameController in the scene.");
				}
			}
			return sharedInstance;
		}
	}
	
	public string bookName;
	
	public Hashtable books = new Hashtable() ;

	public bool nonGameBook ;
	
	public BBBook book;
	
	public BBCharacter character;
	public BBSection section;
	
	public BBSaveGamesController saveGameController;
	
	
	public float lastMarkerTime;
		
	/// <summary>
	/// Order matters: the book must be set before resetCharacter, because resetCharacter reaches
	/// changeSection, and changeSection returns early when the book is null. The marker item is
	/// given before the jump to section 1.
	/// </summary>
	public void restartBook(){
		loadMainBook();
		resetCharacter();

		character.pickupItemWithID( "CharacterFullyCreated", 1 );
		changeSection( 1 );
	}




	/// <summary>
	/// Logs the real time elapsed since the previous mark; a gap under 0.0001 seconds is shown as
	/// 0. Example: marks at 2.5 and 2.75 log a gap of 0.25.
	/// </summary>
	public void profileMark(string name){
		float timeSinceLastMark = Time.realtimeSinceStartup-lastMarkerTime;
		if( timeSinceLastMark < 0.0001f){
			timeSinceLastMark = 0;
		}
		Debug.Log( "mark:" + lastMarkerTime+"==>"+timeSinceLastMark + " -> " + name ); 			
		lastMarkerTime= Time.realtimeSinceStartup;
	}

	void OnApplicationQuit(){
		BBNotificationServer.instance.postNotification( "BBGameSaveNotification" ); 
	}
	/// <summary>
	/// Posts on both pause and resume, since the flag is not looked at.
	/// </summary>
	void OnApplicationPause( bool paused ){
		BBNotificationServer.instance.postNotification( "BBGameSaveNotification" ); 
	}

	public static void clearCache(){
		BBGameController.instance.books.Clear();
	}
	
	public static void loadMainBook(){
		Debug.Log( "LOAD MAIN BOOK -------------------------------------------->");
		BBBook mainBook = BBGameController.bookWithName( BBConfigManager.instance.stringForKey( "gamebookPrefix" ));
		BBGameController.instance.book = mainBook;
		BBGameController.instance.nonGameBook = false;
	}


	/// <summary>
	/// Always builds a fresh BBBook and overwrites its cache entry, where bookWithName reuses a
	/// cached one. It does not assign the book field.
	/// </summary>
	public static void reloadMainBook(){
		Debug.Log( "RELOAD MAIN BOOK -------------------------------------------->");
		BBGameController gcInstance = BBGameController.instance;
		string languageCode = PlayerPrefs.GetString( "au.com.privivel.language" , "en" );
		if( languageCode != "en" ){
			gcInstance.bookName = languageCode + "_" + BBConfigManager.instance.stringForKey( "gamebookPrefix" );
		} else {
			gcInstance.bookName = BBConfigManager.instance.stringForKey( "gamebookPrefix" );
		}
		
		BBBook newBook = new BBBook( gcInstance.bookName );
		Debug.Log( "cacheing book as "+gcInstance.bookName );
		gcInstance.books[ gcInstance.bookName ] = newBook;
	}

	
	/// <summary>
	/// The cache key is the language code, an underscore and the name: with "fr" and name "X" the
	/// key is "fr_X", while "en" or no stored language gives "X". The key is also left in the
	/// bookName field. A cached book gets updateConfig before it is returned.
	/// </summary>
	public static BBBook bookWithName( string bookName ){
		BBGameController gcInstance = BBGameController.instance;

		string languageCode = PlayerPrefs.GetString( "au.com.privivel.language" , "en" );
		if( languageCode != "en" ){
			gcInstance.bookName = languageCode + "_" + bookName;
		} else {
			gcInstance.bookName = bookName;
		}
		
		if( !gcInstance.books.ContainsKey( gcInstance.bookName  ) 
		    ){
			Debug.Log( "CANNOT FIND BOOK IN CACHE. LOADING NEW ONE. " + instance.bookName );			
			
			BBBook newBook = new BBBook( instance.bookName );
			gcInstance.books[ gcInstance.bookName ] = newBook;
			return newBook;
		}

		Debug.Log( "BOOK IS CACHED, RETURNING CACHED VERSION." );
		
		
		BBBook book = gcInstance.books[ gcInstance.bookName ] as BBBook;
		book.updateConfig();
		return book;
	}
	
	// Use this for initialization
	void Start ()
	{
		checkForOldCharacters();
	}
	
	/// <summary>
	/// Registers for the notification that OnApplicationQuit and OnApplicationPause post. The save
	/// controller is created here, so it exists before Start and before any save is made.
	/// </summary>
	void Awake ()
	{
		DontDestroyOnLoad( this.gameObject);
		saveGameController = new BBSaveGamesController();
		
		BBNotificationServer.instance.addObserver( gameObject , "BBGameSaveNotification" );
	}
	
	
	public void BBGameSaveNotification()	
	{
		// do not save book marks if SYA - Not strictly 100% correct since a DITB book could eventually be read by SYA 
		if( nonGameBook ){
			return;
		}
		// Quitting before a game was opened leaves no character to save.
		if( character == null ){
			return;
		}
					
		// otherwise...
		autoSave();
	}
	
	public void checkForOldCharacters()
	{
	}
	
	
	/// <summary>
	/// The flag is written before raw is checked, so even empty input sets it. Each key of the
	/// decoded JSON object becomes one character on the main book. The autosave key is stored as
	/// the autosave, with no step save; every other key is stored as a bookmark under that key's
	/// name.
	/// </summary>
	public void createNewCharacterSaveFromRaw( string raw )
	{
		
		// let DITB touch know that we have saved the file
PlayerPrefs.SetString( "BBHasRescuedCharacters", "YES" ); 
		
		if( raw == null || raw.Length == 0 ){
			return;
		}
		
		BBBook mainBook = BBGameController.bookWithName( BBConfigManager.instance.stringForKey( "gamebookPrefix" ));
		
		Hashtable saveGamesContainer =  (Hashtable) BBJSONParser.JsonDecode( raw );
		foreach( string tKey in saveGamesContainer.Keys )
		{
			Hashtable keyContent = saveGamesContainer[ tKey ] as Hashtable;

			BBCharacter character = new BBCharacter();
			character.book	= mainBook;
			character.loadFromOldEngineFile( keyContent );
			
			if( tKey == "BBAutosaveBookmarkNameKey" ){
				saveGameController.autosaveCharacter( character );
			} else {
				// restore the rest as bookmarks
				saveGameController.saveCharacterWithName( character, tKey );
			}

		}

	}
	
	
	
	
	public void loadCharacter()
	{
		Debug.Log( "save game controller: " + saveGameController );
		character = saveGameController.loadAutosavedCharacter();
	}

	
	public bool hasPlacedBookmarks()
	{
		if( saveGameController.saveGameNames().Count > 0 ){ return true; }
		return false;
	}
	
	
	/// <summary>
	/// Takes the last bookmark name, which is the most recent one, because saving moves a name to
	/// the end of the list. Call it only when hasPlacedBookmarks is true: an empty list would give
	/// index -1.
	/// </summary>
	public void loadLastBookmark()
	{
		ArrayList saveNames = saveGameController.saveGameNames() ;
        loadSavedGame( saveNames[ saveNames.Count-1] as string );
	}
	
	public void loadSavedGame( string theName )
	{
		character = saveGameController.loadSavedCharacter( theName );
		loadCurrentCharacterSection();
	}
	
	
	/// <summary>
	/// With no character this loads the autosave, or a brand new character when there is none.
	/// </summary>
	public void loadCurrentCharacterSection()
	{
		if( character == null ){
			// should never happen -- load old character
			loadCharacter();
		}
		
		// for stories like this, set the current section to the start always
		if( nonGameBook  ){
			changeSection( 1 );
			return;
		}
		
		changeSection( character.currentSectionID );
	}
	
	
	/// <summary>
	/// Step saves are named by step number. At step 5 this loads "BBAutosaveBookmarkStep_4", and
	/// the autosave afterwards passes false, so no new step save is written for the restored step.
	/// </summary>
	public void goBackOneStep()
	{
		int stepNum = character.stepNumber();
		
		// ignore attempts to go back before the first step
		if( stepNum <= 1 )
		{
			return;
		}
		
		// back off to the previous step
		loadSavedGame( BBSaveGamesController.saveNameForBackStep( stepNum-1 ) );
		
		// Gotcha : Temporary item may need purging (sad face)
		character.purgeTemporaryItems( 0 );
		
		saveGameController.autosaveCharacter( character, false );
		
	} 
	
	/// <summary>
	/// With saveStep true, a step save named after the character's step number is written besides
	/// the autosave.
	/// </summary>
	public void autoSave( bool saveStep )
	{
		saveGameController.autosaveCharacter( character, saveStep );
	
		// update achievements as well
		BBAchievementController.instance.saveItems();

	}

	public void autoSave()
	{
		autoSave( true );
	}
	
	
	/// <summary>
	/// The saved name list is cleared and the unused bookmark count is set to 0. The fresh
	/// character is then placed at its own currentSectionID.
	/// </summary>
	public void resetCharacter()
	{
		character = new BBCharacter();
		
		saveGameController.clearSaves();
		loadCurrentCharacterSection();
	}
	
	
	public bool deadPlayer(){
		return character.isDead();
	}
	
	public void changeSection( int newSectionNumber )
	{
		changeSection( newSectionNumber, true );
	}
	
	/// <summary>
	/// The book is given to the character before the null check. A section number of -1 means
	/// death: the character dies and is autosaved, and no section is looked up. With
	/// doModifyCharacter false, only the section moves and its effects are not applied.
	/// </summary>
	public void changeSection( int newSectionNumber, bool doModifyCharacter )
	{
		character.book = book; 
	
		if( book == null ){
			return;
		}
		
		if( newSectionNumber == -1 )
		{
			if( doModifyCharacter && !nonGameBook ){
				character.die();
				autoSave();
			}
			return;
		}
		
		section = book.sectionWithID( newSectionNumber );
		
		
		if( doModifyCharacter && !nonGameBook ){
			character.modifyWithSection( section );
		}
		
	}
}
