using UnityEngine;

/*
	
	ATTACH TO a game object with a BoxCollider attached
	should be attached to mid-game button
	pops up a dialog to ask if you want to restart game.
	
*/

public class BBRestartBookAction : MonoBehaviour 
{
	void doTouchUp () 
	{
		// The popup is shared, so contents, count, labels and actions must all be set before
		// showPopup or stale values from the last popup remain.
		BBUIPopupPanel.sharedPopupPanel.setPopupContents(BBConfigManager.instance.stringForKey("restart popup"));
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 2;
		
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel (0, BBConfigManager.instance.stringForKey("restart yes")); 
		// Actions are method names invoked on this object, so doRestart and nop must keep these
		// names.
		BBUIPopupPanel.sharedPopupPanel.setButtonAction (0,"doRestart", gameObject); 
		
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(1,BBConfigManager.instance.stringForKey("restart no")); 
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(1,"nop", gameObject); 
		
		BBUIPopupPanel.sharedPopupPanel.showPopup();
	}
	
	public void doRestart()
	{
		// The book state is reset before the scene loads, so GamePage opens on the fresh start;
		// without a loader the reset still happens but no scene change follows.
		BBGameController.instance.restartBook();		
		BBSceneLoadController bgLoader = FindObjectOfType (typeof(BBSceneLoadController)) as BBSceneLoadController;
		if(bgLoader == null) {
			print ("CANNOT FIND SCENE LOADER!!");
			return;
		}
		bgLoader.loadLevelInBackground ("GamePage");
	}
}
