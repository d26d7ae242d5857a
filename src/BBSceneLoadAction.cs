using UnityEngine;

/*
	
	ATTACH TO a game object with a BoxCollider attached
	refer to another scene by name.
	load that scene when the tap is received.
	
*/

public class BBSceneLoadAction : MonoBehaviour 
{
	public string sceneToLoad;
	
	void doTouchUp () 
	{
		// An empty or unknown scene name fails at load time, not when assigned.
		Application.LoadLevel(sceneToLoad);
	}
}
