/*
 * Opens the credits as section 0 of the main book. The book is flagged as a non-gamebook and the
 * character is loaded before "GamePage" loads.
 */
using UnityEngine;

public class BBShowCreditsAction : MonoBehaviour 
{
	void doTouchUp () 
	{
		showCredits();
	}
	
	public void showCredits() 
	{
		// The loader is checked first, so with no loader the game state is left untouched.
		BBSceneLoadController bgLoader = FindObjectOfType (typeof(BBSceneLoadController)) as BBSceneLoadController;
		if(bgLoader == null) {
			print ("CANNOT FIND SCENE LOADER!!");
			return;
		}
		
		BBGameController.loadMainBook();
		BBGameController.instance.nonGameBook = true;
		BBGameController.instance.loadCharacter();
		BBGameController.instance.changeSection(0); // credits are section zero
		bgLoader.loadLevelInBackground("GamePage");
	}
}
