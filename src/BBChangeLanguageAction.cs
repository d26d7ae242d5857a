/*
 * On click, sets the config language to "en" or "fr" from the chosen enum value, reloads the main
 * book and the achievements, and posts a config-update notification. It then loads scene
 * sceneToLoadNumber in the background. Any other enum value changes no language but still runs
 * every reload step.
 */
using UnityEngine;

public class BBChangeLanguageAction : MonoBehaviour 
{
	public BBLanguage language;
	public int sceneToLoadNumber = 1; // main menu

	
	void OnClick () 
	{
		if(language == BBLanguage.ENGLISH)
		{
			BBConfigManager.instance.changeLanguage("en");
		}
		
		if(language == BBLanguage.FRENCH)
		{
			BBConfigManager.instance.changeLanguage("fr");
		}
		
		BBGameController.reloadMainBook();
		
		// trigger redraws
		BBAchievementController.instance.reloadAchievements();
		BBNotificationServer.instance.postNotification("BBConfigDidUpdate");
		
		// trigger scene reload.
		reloadMainMenu();
	}
	
	private void reloadMainMenu()
    {
        BBSceneLoadController bgLoader = FindObjectOfType (typeof(BBSceneLoadController)) as BBSceneLoadController;
        if(bgLoader == null) {
            print ("CANNOT FIND SCENE LOADER!!");
            return;
        }

        bgLoader.loadLevelInBackground (sceneToLoadNumber);
    }
}
