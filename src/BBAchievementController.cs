/*
 * Tracks collected item counts and achievements in one Hashtable keyed by game ID, which serves as
 * both the inventory tally and the record of gained achievements. An achievement counts as gained
 * when its key holds a positive count. Achievement definitions are read once from the book's
 * "achievement" and "imageAchievement" objects. Counts are read once from a JSON file in the
 * documents directory, and written back on each save notification and each newly gained
 * achievement. Pickups, dice rolls and image views raise counts and then re-test the item
 * achievements, and a newly met one can raise a popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class BBAchievementController: MonoBehaviour
{
	/// <summary>
	/// Guards loadAchievements so it reads the book only once; reloadAchievements clears it to
	/// force a new read.
	/// </summary>
	private bool didLoad;
	private bool didLoadItems;
	public bool testMode;
	public bool screenshotMode;
	/// <summary>
	/// When still null at load time, the book is looked up by name from the config key
	/// "gamebookPrefix".
	/// </summary>
	public BBBook theBook; // can be set to custom value from unity gui optionally
	 
	 
	private bool authenticatedLocalPlayer;
	/// <summary>
	/// Cached on first access to instance, so the scene search runs only until a controller is
	/// found.
	/// </summary>
	private static BBAchievementController sharedInstance = null;
	
	public string gameCenterPrefix = "HOH_";
	
	private List<BBAchievement> itemAchievements = new List<BBAchievement>();
	private List<BBAchievement> imageAchievements = new List<BBAchievement>();
	
	/// <summary>
	/// Values are ints keyed by item gameIDs and by achievement keys; a positive value under an
	/// achievement key means it was gained.
	/// </summary>
	private Hashtable allItemsCollected = new Hashtable();
	public float achievementSpriteScaleFactor = 0.5f;

	
	public static BBAchievementController instance
	{
		get
		{
			
			// The first successful lookup also loads counts and achievements; both loads return
			// early once done, so Start calling them again does nothing.
			if(sharedInstance == null)
			{
				sharedInstance = GameObject.FindObjectOfType(typeof(BBAchievementController)) as BBAchievementController;
				if (sharedInstance == null) 
				{
					Debug.Log ("Could not locate a BBAchievementController object. You have to have exactly one BBAchievementController in the scene.");
					return null;
				}
				sharedInstance.loadItems();
				sharedInstance.loadAchievements();
			}
		return sharedInstance;
		}
	}
	

	public Hashtable gamecenterAchievements = new Hashtable();
	
	
	public void Start () 
	{
		loadItems();
		loadAchievements();
		
		BBNotificationServer.instance.addObserver(gameObject, "BBGameSaveNotification");
	}
	void OnLevelWasLoaded(int level)
	{
		// Only the scene at build index 1 schedules the call, and Invoke looks the method up by
		// name on this component after half a second.
		if(level != 1)
			return;
		

		Invoke("startGamecenter", 0.5f);
	}

	public void initialCheckForAchievements()
	{
		// Passes no character through to gainAchievement.
		checkItemAchievements(null);
	}
	
	public void reloadAchievements()
	{
			// Clearing the lists, the flag and theBook makes loadAchievements pass its guard and
			// look the book up again from config.
			itemAchievements.Clear();
			imageAchievements.Clear();
	        didLoad = false;
		 	theBook = null;
			loadAchievements();
	}
	public void loadAchievements()
	{
		
		if(didLoad)
			return;
		
		didLoad = true;
		 if(theBook == null)
		 {
			string  bookName = BBConfigManager.instance.stringForKey("gamebookPrefix");
			theBook = BBGameController.bookWithName(bookName);
		 }
		

		// Each entry is a Hashtable for one achievement; "achievement" entries are tested against
		// item counts, while "imageAchievement" entries are gained by image lookups.
		ArrayList achieveArray = theBook.gameObjectsOfType("achievement");
		foreach(Hashtable ht in achieveArray)
		{
			BBAchievement anAchievement = new BBAchievement(ht);
			itemAchievements.Add(anAchievement);
		}
		
		ArrayList  imageArray	= theBook.gameObjectsOfType("imageAchievement");
		foreach(Hashtable ht in imageArray)
		{
			BBAchievement anAchievement = new BBAchievement(ht);
			
			imageAchievements.Add(anAchievement);
		}
	}
	public void diceDidRollWithResults(ArrayList results)
	{
		string luckyGameID = BBConfigManager.instance.stringForKey("luckyRollerAchievementGameID");
		string unluckyGameID = BBConfigManager.instance.stringForKey("unluckyRollerAchievementGameID");
		
		// Returns early only when both are already gained; if either is missing, the roll is still
		// counted.
		if(hasGainedAchievement(luckyGameID) && 
		    hasGainedAchievement(unluckyGameID))
		   return; // we already have these
		
		int sixes = 0;
		int ones = 0;
		foreach(int res in results)
		{
		  if(res == 6)
			sixes++;
		  if(res == 1)
			ones++;
		}
		
		// Three or more sixes earn the lucky achievement and three or more ones earn the unlucky
		// one, e.g. 6,6,6,1 earns only lucky; both can fire from one roll.
		if(sixes > 2)
			gainAchievementWithID(luckyGameID,true);
		if(ones > 2)
			gainAchievementWithID(unluckyGameID,true);
		
	}
	public void didPickup(BBInventoryItem pickupItem, BBCharacter character)
	{	

		incrementItem(pickupItem.gameID, pickupItem.quantity);
		
		checkItemAchievements(character);
	}
		
	public void incrementItem(string gameID, int quantity)
	{
		
		// The first entry stores the quantity as is and later ones add to the stored int, e.g.
		// pickups of 3 then 2 give 5.
		if(!allItemsCollected.ContainsKey(gameID))
		{
		allItemsCollected[gameID] = quantity;
		return;
	}
	int total = (int)allItemsCollected[gameID];
	
	total+=quantity;
	
	allItemsCollected[gameID] = total;
		
		
	}



		
	public void saveItems()
	{
		// Writes the whole count table as JSON to the file at filepath().
		BBSystemHelper.saveStringToFile(BBJSONParser.JsonEncode(allItemsCollected),filepath());
	}
	
	public void loadItems()
	{
	
		if(didLoadItems)
			return;
		
		didLoadItems = true;
		
		string jsonString = BBSystemHelper.stringWithContentsOfFile(filepath());
		// With no file contents the table stays empty, and the flag stays set, so no later call
		// retries.
		if(jsonString == null)
			return;

		Hashtable inventoryCounts = (Hashtable)BBJSONParser.JsonDecode(jsonString);

		foreach(string key in inventoryCounts.Keys)
		{
			// Each value goes through intFromHashObject because the rest of the class reads
			// entries with an (int) cast.
			allItemsCollected[key] = BBSystemHelper.intFromHashObject(inventoryCounts[key]);
		}
	}
	
	public List<BBAchievement> imageAchievementList()
	{
		return imageAchievements;
	}
	public List<BBAchievement> itemAchievementList()
	{
		// With auto sort on, the stored list itself is returned in book order, so a caller that
		// changes it changes the controller's list.
		if(BBConfigManager.instance.boolForKey("autoSortAchievements"))
		return itemAchievements;
			
		//otherwise, sort em manually
		List<BBAchievement> sortedAchievements = new List<BBAchievement>();
		
		// The config value is a comma-separated list of gameIDs, e.g. "a,b,c". IDs that
		// achievementWithGameID cannot find are skipped, and achievements not named are left out.
		// Because that lookup also searches image achievements, those can appear here too.
		string orderString = BBConfigManager.instance.stringForKey("achievementOrder");
		string[] achievements = orderString.Split(","[0]);
		
		foreach(string gameID in achievements)
		{
			BBAchievement aAchievement = achievementWithGameID(gameID);
			if(aAchievement != null)
				sortedAchievements.Add(aAchievement);
		}
		return sortedAchievements;
	}

	public string filepath()
	{
		// The filename is appended straight onto the documents directory string; no separator is
		// added here.
		string filename = "allItemsWithCounts";
		string path = BBSystemHelper.documentsDirectory();
		
		return path += filename;
	}

	public void checkItemAchievements(BBCharacter character)
	{
		// Re-tests every item achievement against the current counts; gainAchievement returns
		// early for ones already held, so only new ones get a popup.
		foreach(BBAchievement anAchievement in itemAchievements)
		{
			if(anAchievement.didGainAchievement(allItemsCollected))
			{
				gainAchievement(anAchievement, true, character);
			}
		}
	}
	public void gainAchievement(BBAchievement achievementToGain, bool doShowPopup, BBCharacter character)
	{

		Debug.Log("SHOW ACHIEVEMENT:" + achievementToGain.gameID + "/" + doShowPopup);
		// The gained flag lives under idKeyWithAchievement's key in the count table, and the plain
		// gameID is incremented as well.
		if(hasGainedAchievement(BBAchievement.idKeyWithAchievement(achievementToGain)))
			return; //already have it
		
		Debug.Log("GAIN Achievement:" + achievementToGain.gameID);
		incrementItem(BBAchievement.idKeyWithAchievement(achievementToGain), 1);
		incrementItem(achievementToGain.gameID, 1); //whichever works
	
		if(doShowPopup)
		{
		BBAchievementPopup.popupWithAchievement(achievementToGain.gameID);
			
		}
		
	 		
		// Saving at once keeps a gained achievement even if no later save notification arrives.
		BBGameSaveNotification();
	}
	
	/// <summary>
	/// Matches on imageRequired. Item achievements are re-checked whether or not a match was found,
	/// since a gained image achievement adds to the counts they test.
	/// </summary>
	public void gainAchievementWithImage(string imageName)
	{
		// show achievement popup with sprite
		foreach(BBAchievement anAchievement in imageAchievements)
		{
			//search all achievements with image for matching one
			if(anAchievement.imageRequired == imageName)
			{
				//found it
				gainAchievement(anAchievement, false, null	);
				checkItemAchievements(null);
				return;
			}	
		}
		checkItemAchievements(null);
	}
	
	public int itemCount(string gameID)
	{
		
		if(!allItemsCollected.ContainsKey(gameID))
			return 0;
		
		int total = (int)allItemsCollected[gameID];
	
		
		return total;
	}
	/// <summary>
	/// Same flow as gainAchievementWithImage, but matches the achievement's gameID instead of its
	/// image.
	/// </summary>
	public void gainImageAchievementWithID(string imageID)
	{
		foreach(BBAchievement anAchievement in imageAchievements)
		{
			//search all achievements with image for matching one
			if(anAchievement.gameID == imageID)
			{
				//found it
				gainAchievement(anAchievement, false, null	);
				checkItemAchievements(null);
				return;
			}	
		}
		checkItemAchievements(null);
	}
	
	public void BBGameSaveNotification()
	{
		saveItems();
	}
	public bool hasGainedAchievement(BBAchievement achievement)
	{
		return hasGainedAchievement(BBAchievement.idKeyWithAchievement(achievement));
	}
	
	public bool hasGainedAchievement(string gameID)
	{
		// testMode reports everything as gained. screenshotMode draws anew on each call, true
		// about 60% of the time, so two calls for the same ID can disagree.
		if(testMode)
		{
			return true;
		}
		if(screenshotMode)
		{
			if(Random.value > 0.4)
			return true;
			
			return false;
		}
		
		// A missing key, or a count of zero or less, means not gained.
		if(!allItemsCollected.ContainsKey(gameID))
			return false;

		int total = (int)allItemsCollected[gameID];

        if(total > 0)
			return true;
	
		return false;
	}
		
	/// <summary>
	/// Searches only item achievements; an unknown ID does nothing.
	/// </summary>
	public void gainAchievementWithID(string achievementID, bool doShowPopup)
	{
		foreach(BBAchievement anAchievement in itemAchievements)
		{
		 	if(anAchievement.gameID == achievementID)
			{
			   	gainAchievement(anAchievement, doShowPopup, null);	
				return;
			}
		}
	}
	/// <summary>
	/// Item achievements are searched first, so an ID present in both lists returns the item one;
	/// returns null when nothing matches.
	/// </summary>
	public	BBAchievement achievementWithGameID(string gameID)
	{
		foreach(BBAchievement theAchievement in itemAchievements)
		{
			if(theAchievement.gameID == gameID)
				return theAchievement;
		}
		
		foreach(BBAchievement theAchievement in imageAchievements)
		{
			if(theAchievement.gameID == gameID)
				return theAchievement;
		}
		
		return null;
	}

		
}
