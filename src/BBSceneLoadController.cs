/*
 * Loads scenes through an object named "BBSceneLoader", asking it by message to fade out and load.
 * Without that object, the scene is loaded at once through Application.LoadLevel. The numbered
 * overload passes the scene number through BBSceneLoader fields and sends an empty name.
 */
using UnityEngine;

public class BBSceneLoadController : MonoBehaviour
{
    
    public GameObject backgroundLoader;
    
    public virtual void loadLevelInBackground(string sceneToLoad){
        backgroundLoader = GameObject.Find( "BBSceneLoader" );
        if( backgroundLoader == null )
        {
            Debug.Log( "CANNOT FIND LOAD FADER! JUST LOADING WITH NO FADE" );
            Application.LoadLevel( sceneToLoad ); 
            return;
        }
        
        // A main menu load by name, in either spelling, becomes a numbered load of scene 1.
        if( sceneToLoad == "mainMenu" || sceneToLoad == "MainMenu" )
        {
            // hack -- get rid of setting the sceneNumber -- aync 3.1.0
            BBSceneLoader sLoader = backgroundLoader.GetComponent(typeof(BBSceneLoader)) as BBSceneLoader;
            if( sLoader != null)
            {
                sLoader.loadNumberedScene = true;
                sLoader.sceneNumber = 1;
            }
        }
        
		// example 'fadeoutAndLoadLevel' cannot be picked out from the js,
		// use the -- SendMessageOptions.DontRequireReceiver
        backgroundLoader.SendMessage("fadeAndloadScene", sceneToLoad , SendMessageOptions.DontRequireReceiver );
    }
    
    public virtual void loadLevelInBackground(int sceneToLoadNumber)
    {
        backgroundLoader = GameObject.Find( "BBSceneLoader" );
        if( backgroundLoader == null ){
            Debug.Log( "CANNOT FIND LOAD FADER! JUST LOADING WITH NO FADE" );
            Application.LoadLevel( sceneToLoadNumber );
            return;
        }
        
        // hack -- get rid of setting the sceneNumber -- aync 3.1.0
        BBSceneLoader sLoader = backgroundLoader.GetComponent(typeof(BBSceneLoader)) as BBSceneLoader;
        if( sLoader != null ){
            sLoader.loadNumberedScene = true;
            sLoader.sceneNumber = sceneToLoadNumber;
        }

        
        // With DontRequireReceiver, a loader that lacks fadeAndloadScene raises no error.
        backgroundLoader.SendMessage("fadeAndloadScene",  string.Empty , SendMessageOptions.DontRequireReceiver );
    }
}
