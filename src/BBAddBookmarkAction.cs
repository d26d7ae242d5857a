/*
 * Places a bookmark on click if the character has any left. It then slides in the bookmark, spends
 * the next one on the current section's display ID, and shows a confirmation 0.7 seconds later.
 * With none left it shows a one-button notice instead.
 */
using UnityEngine;

public class BBAddBookmarkAction : MonoBehaviour 
{
	void OnClick() 
	{
		if(!BBGameController.instance.character.hasBookmarks())
		{
			showNoBookmarksPopup();
			return;
		}
		BBNotificationServer.instance.postNotification("BBSlideInBookmark");
		BBGameController.instance.saveGameController.useNextBookmarkForCharacter(BBGameController.instance.character, BBGameController.instance.section.displayID);
		
		// Invoke looks up the method by its string name, so renaming showPopup silently stops the
		// confirmation.
		Invoke("showPopup",0.7f);
	}
	
	public void showPopup()
	{
		BBUIPopupPanel.sharedPopupPanel.setPopupContents(BBConfigManager.instance.stringForKey("bookmark placed"));
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
		
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel (0, BBConfigManager.instance.stringForKey("bookmark placed ok")); 
		// The single button is wired by name to "nop" on this object.
		BBUIPopupPanel.sharedPopupPanel.setButtonAction (0,"nop", gameObject); 
		
		BBUIPopupPanel.sharedPopupPanel.showPopup();
	}
	
	public void showNoBookmarksPopup()
	{
		BBUIPopupPanel.sharedPopupPanel.setPopupContents(BBConfigManager.instance.stringForKey("bookmarks empty"));
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
		
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel (0, BBConfigManager.instance.stringForKey("bookmark placed ok")); 
		BBUIPopupPanel.sharedPopupPanel.setButtonAction (0,"nop", gameObject); 
		
		BBUIPopupPanel.sharedPopupPanel.showPopup();
	}
	
}
