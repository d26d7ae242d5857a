/*
 * Routes a play press once the book and character are loaded. New players restart the book. Dead
 * players with placed bookmarks get a popup offering the last bookmark or a restart, and other
 * dead players restart. Living players resume their current section. Every route ends by loading
 * "GamePage" through the scene's BBSceneLoadController, and only logs if none exists.
 */
using UnityEngine;

public class BBCheckPlayerStateAction : MonoBehaviour 
{
	
	public void OnClick()
	{
		// The book and character must be loaded before the new-player and death checks below read
		// them.
		BBGameController.loadMainBook();
		BBGameController.instance.loadCharacter();
        // When this config flag is set, the menu music fades out before the game page loads.
        if(BBConfigManager.instance.boolForKey("backgroundMusicOnlyInMenu"))
        {
            BBNotificationServer.instance.postNotification("BBCrossfadeToNothing");
        }
		
		if(BBGameController.instance.character.isNewPlayer())
		{
			restartBook();
		}
		else
		{
			if( BBGameController.instance.deadPlayer())
			{
				if( BBGameController.instance.hasPlacedBookmarks())
				{
					showBookmarkPopup();
				}
				else
				{
					restartBook();
				}
			}
			else
			{
				BBGameController.instance.loadCurrentCharacterSection();
			
				BBSceneLoadController bgLoader = FindObjectOfType (typeof(BBSceneLoadController)) as BBSceneLoadController;
				if(bgLoader == null) {
					print ("CANNOT FIND SCENE LOADER!!");
					return;
				}
				bgLoader.loadLevelInBackground ("GamePage");	
			}
		}
	}
	
	public void restartBook()
	{
		BBGameController.instance.restartBook();		
		BBSceneLoadController bgLoader = FindObjectOfType (typeof(BBSceneLoadController)) as BBSceneLoadController;
		if(bgLoader == null) {
			print ("CANNOT FIND SCENE LOADER!!");
			return;
		}
		bgLoader.loadLevelInBackground ("GamePage");
	}
	
	public void showBookmarkPopup()
	{
		BBUIPopupPanel.sharedPopupPanel.setPopupContents(BBConfigManager.instance.stringForKey("bookmark endgame"));
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 2;
		
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel (0, BBConfigManager.instance.stringForKey("bookmark endgame goto last")); 
		// Button actions are method names sent to this object, so they must match gotoLastBookmark
		// and restartBook exactly.
		BBUIPopupPanel.sharedPopupPanel.setButtonAction (0,"gotoLastBookmark", gameObject); 
		
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel (1, BBConfigManager.instance.stringForKey("bookmark endgame restart")); 
		BBUIPopupPanel.sharedPopupPanel.setButtonAction (1,"restartBook", gameObject); 
		
		BBUIPopupPanel.sharedPopupPanel.showPopup();
	}
	
	public void gotoLastBookmark()
	{
		// The bookmark is restored before the character's section is loaded, so the game page
		// opens at the bookmarked section.
		BBGameController.instance.loadLastBookmark();
		BBGameController.instance.loadCurrentCharacterSection();
		
		BBSceneLoadController bgLoader = FindObjectOfType (typeof(BBSceneLoadController)) as BBSceneLoadController;
		if(bgLoader == null) {
			print ("CANNOT FIND SCENE LOADER!!");
			return;
		}
		bgLoader.loadLevelInBackground ("GamePage");
	}
}
