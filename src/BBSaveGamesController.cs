using UnityEngine;
using System.Collections;

/** Saved game controller: keeps the list of save names,
 *  the autosave, the back-step saves and the bookmarks.
 */
public class BBSaveGamesController
{
    
    public ArrayList saveGames = new ArrayList();
	public ArrayList unusedBookmarks = new ArrayList();

	public BBSaveGamesController()
	{
		loadSavesFromDisk();
	}
	
	
	public void clearSaves()
	{
		saveGames.Clear();
		PlayerPrefs.SetInt( "BBUnusedBookmarkCount", 0 );
	}

    /// Load the list of save names from disk.
    public void loadSavesFromDisk()
    {
        string filepath = BBSystemHelper.documentsDirectory() + "savegameNames";
        string raw = BBSystemHelper.stringWithContentsOfFile( filepath );

		if( raw == null ){ return; }
        if( raw.Length < 1 ){ return; }

		ArrayList tmpArray = (ArrayList)BBJSONParser.JsonDecode( raw );
		
		foreach( string s in tmpArray ){
			saveGames.Add( s );
		}
    }
    
	// This writes the master list of save names to disk
	public void writeSaveGameNamesToDisk(){
        string filepath = BBSystemHelper.documentsDirectory() + "savegameNames";
        BBSystemHelper.saveStringToFile( BBJSONParser.JsonEncode( saveGames ), filepath );
	}
	
	// Manage the two types of bookmarks (earned and unused) by converting all earned into unused and saving that number
	public void writeBookmarksToDisk()
	{
		// The stored count plus the quantities held in unusedBookmarks is written back as the new
		// unused count.
		int count = availableBookmarkCount();
		foreach( BBInventoryItem i in unusedBookmarks ){
			count = count + i.quantity;
		}
		PlayerPrefs.SetInt( "BBUnusedBookmarkCount", count );
	}
	

    /// Saves the current game state under the autosave name
	
	public void autosaveCharacter( BBCharacter theCharacter )
	{
		autosaveCharacter( theCharacter, false );
	}
    public void autosaveCharacter( BBCharacter theCharacter, bool saveStep )
    {
        // The autosave is always overwritten; the back-step save is only added when saveStep is
        // true.
        saveCharacterWithName( theCharacter, "BBAutosaveBookmarkNameKey" );
		
        if( saveStep )
			saveCharacterWithName( theCharacter, saveNameForBackStep(theCharacter.stepNumber()) );
    }
	
	public static string saveNameForBackStep(int step)
	{
		return "BBAutosaveBookmarkStep_" + step;
	}
	
	
	/// <summary>
	/// Adds the character's earned bookmarks to the stored unused count, e.g. 2 stored plus 3
	/// earned gives 5.
	/// </summary>
	public void saveBookmarks( BBCharacter theCharacter )
	{
		ArrayList charBookmarks = theCharacter.bookmarks();
		
		// carry over any unused bookmarks that were existing at the time of the save to the next
		int count = availableBookmarkCount();
		
		foreach( BBInventoryItem bm in charBookmarks ){
			count = count + bm.quantity;
		} 

		PlayerPrefs.SetInt( "BBUnusedBookmarkCount", count );		
		
	}
	
	public void saveCharacterWithName( BBCharacter theCharacter, string saveName )
	{
        // Bookmarks saving
		saveBookmarks ( theCharacter );
		// Bookmarks are cleared after counting so the same ones are not counted again at the next
		// save.
		theCharacter.clearBookmarks();
		
        BBSavedGame.saveGame( theCharacter, saveName );
		
		// we must bring earlier backsteps to the end
		// not doing so might delete some steps later on in the game in any of the savegame controller methods
		if(saveGames.Contains(saveName))
			saveGames.Remove(saveName);

			// Re-adding at the end keeps saveGames ordered by most recent save, which
			// loadLastBookmark depends on.
			saveGames.Add( saveName );
			
			writeSaveGameNamesToDisk();
		}
	
	
	/// <summary>
	/// With no readable autosave, brandNewCharacter also clears the save list.
	/// </summary>
	public BBCharacter loadAutosavedCharacter()
	{
		BBCharacter savedCharacter = loadSavedCharacter( "BBAutosaveBookmarkNameKey" );
		
		// return saved game
		if( savedCharacter != null ){
			return savedCharacter;
		}
		
		return brandNewCharacter();
	}
	
	
	public BBCharacter brandNewCharacter(){
		
		clearSaves();
		
		BBCharacter newCharacter = new BBCharacter();
		
		return newCharacter;
		
	}
	
	
    public BBCharacter loadSavedCharacter( string saveName )
    {
        BBSavedGame bSG = new BBSavedGame( saveName );
        BBCharacter savedCharacter = bSG.savedCharacter();
		
		// return saved game
		if( savedCharacter != null ){
			return savedCharacter;
		}
		
		return null;
		
    }
	
	/// <summary>
	/// Only bookmarks are returned; the autosave and back-step saves are left out.
	/// </summary>
	public ArrayList saveGameNames()
	{
		ArrayList	bookMarkArray	= new ArrayList();
		
		foreach (string saveName in saveGames)
		{
			if (saveName == "BBAutosaveBookmarkNameKey")
				continue;
			
			if (saveName.StartsWith("BBAutosaveBookmarkStep_"))
				continue;
			
			bookMarkArray.Add(saveName);
		}
		
		return bookMarkArray;
	}
	
	public int availableBookmarkCount() 
	{ 
		if( BBConfigManager.instance.boolForKey( "allowUnlimitedBookmarks" ) )
		{
			// With unlimited bookmarks the count always reads 10, so using one never lowers it.
			return 10 ;
		}
		
		return PlayerPrefs.GetInt( "BBUnusedBookmarkCount", 0); 
	}
	
	
	public void useNextBookmarkForCharacter( BBCharacter theCharacter, int displayID )
	{

		int availableCount = availableBookmarkCount();
		if( availableCount < 1 ){
			return ;
		}
		
		availableCount = availableCount - 1;
		PlayerPrefs.SetInt( "BBUnusedBookmarkCount", availableCount );

		string saveName = bookmarkNameForCharacter( theCharacter, displayID );
		saveCharacterWithName( theCharacter, saveName );
		return ;
	}
	
	/// <summary>
	/// Duplicate names get " #2", " #3" and so on; after 1000 tries the base name is returned even
	/// if it is taken.
	/// </summary>
	private string bookmarkNameForCharacter( BBCharacter theCharacter, int sectionID )
	{
    	string fmtnm = BBConfigManager.instance.stringForKey( "bookmark name" );
		fmtnm = fmtnm.Replace( "<insert>", "" + sectionID );
		
		string newSaveName = fmtnm;
		int offset = 2;
		while( saveGames.Contains( newSaveName ) ){
			newSaveName = fmtnm + " #" + offset;
			offset++;
			if (offset > 1000){
				// houston, we have a loop
				return fmtnm;
			}
		}
		
		return newSaveName;
	}

} // END -- BBSaveGamesController.cs




public class BBSavedGame {
    
    public string saveName;
    
    private BBCharacter character;
    
    /// Load a Saved Game By save-name
    public BBSavedGame( string saveGameName ){
        saveName = saveGameName;
        character = null;
    }
    
    /// Save game state by save-name
    public BBSavedGame( BBCharacter aCharacter, string saveGameName ){
        saveName = saveGameName;
        character = aCharacter;
        cacheCharacterToDisk();
    }
    
    public static void saveGame( BBCharacter aCharacter, string saveGameName ){
        // The character is assigned after the loading constructor, so that constructor writes
        // nothing and only the explicit call saves.
        BBSavedGame usg = new BBSavedGame( saveGameName ){ character = aCharacter };
        usg.cacheCharacterToDisk();
    }

    /// This method caches the character's state to disk
    /// it overwrites any file of the same name
    public void cacheCharacterToDisk(){
        if( character == null ){
        return ;
        }
        
        Hashtable	dict = character.archiveRepresentation();
        
        
        BBSystemHelper.saveStringToFile( BBJSONParser.JsonEncode(dict), filepath() );
        
        // Dereference but keep the saveName for continued use
        character = null;
    }


    /// This is how the file-path is consistently generated
    public string filepath(){
        // Each save is its own file, e.g. "savegames_BBAutosaveBookmarkNameKey" in the documents
        // directory.
        string name_part = "savegames_" + saveName;
        string doc_path = BBSystemHelper.documentsDirectory();
        
        return doc_path + name_part;
    }

    /// Returns the saved characeter from disk
    public BBCharacter savedCharacter(){
        if( character != null ){
        return character;
        }
        
        string content = BBSystemHelper.stringWithContentsOfFile( filepath() );
        
        // A missing or empty file gives null: the autosave, or a brand new character when there is
        // none, is taken instead.
        if( content == null ){
            return null;
        }
        if( content.Length == 0 ){
            return null;
        }
        
        Hashtable	dict = (Hashtable)BBJSONParser.JsonDecode( content );
        
        BBCharacter newChar = new BBCharacter( dict );
        character = newChar;
        return character;
    }
    
} // END -- BBSavedGame
