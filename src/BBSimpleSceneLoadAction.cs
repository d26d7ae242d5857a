using UnityEngine;

/*
	
	ATTACH TO a game object with a BoxCollider attached
	refer to another scene by name.
	load that scene when the tap is received.
	
*/

public class BBSimpleSceneLoadAction : MonoBehaviour 
{
	public string sceneToLoad;
	public int sceneToLoadNumber = -1;
	bool hasBeenClicked = false;
	
	public void OnClick()
	{
		if(hasBeenClicked)
		{
			return;
		}
		BBSceneLoadController bgLoader = FindObjectOfType (typeof(BBSceneLoadController)) as BBSceneLoadController;
		// The flag is set before the loader check, so even a failed load blocks every later click.
		hasBeenClicked = true;
		if(bgLoader == null) {
			print ("CANNOT FIND SCENE LOADER!!");
			return;
		}

		// Any number of zero or more wins over the name; the default of -1 means load by name.
		if(sceneToLoadNumber >= 0)
		{
			bgLoader.loadLevelInBackground(sceneToLoadNumber);
		}
		else
		{
			bgLoader.loadLevelInBackground(sceneToLoad);
        }
		
	}
}
