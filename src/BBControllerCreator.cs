using UnityEngine;

/// <summary>
/// Creates the scene control system once; later copies of this object destroy themselves so only
/// the first survives scene reloads.
/// </summary>
public class BBControllerCreator : MonoBehaviour
{
    public GameObject sceneControlPrefab;
	
	public BBLanguage[] supportedLanguages = new BBLanguage[1] ;
	
    // Use this for initialization
    void Awake ()
    {
        // An existing config manager means the scene control prefab was already instantiated, so a
        // second one must not be made.
        if( BBConfigManager.instance != null )
        {
            Destroy(this.gameObject);
            return;
        }
	
		// Language setup / selection
		if( !PlayerPrefs.HasKey( "au.com.privivel.language" )){
			// no language selected
			
			if( supportedLanguages.Length == 1 ){
				// has exactlyy one supported language
				Debug.Log( "setting language to default:" + supportedLanguages[0] );
				// With a single supported language the preference is fixed to it regardless of the
				// device language.
				PlayerPrefs.SetString( "au.com.privivel.language", twoLetterLanguageCode( supportedLanguages[0] ));
			}
			else {
				// has not exactly one language
									
				if( Application.systemLanguage == SystemLanguage.French && lannguageIsSupported( BBLanguage.FRENCH )){
					PlayerPrefs.SetString( "au.com.privivel.language", twoLetterLanguageCode(BBLanguage.FRENCH));
				} 
				
				// If the system language is neither French nor Spanish, no preference is written
				// here and readers fall back to "en".
				if( Application.systemLanguage == SystemLanguage.Spanish && lannguageIsSupported( BBLanguage.SPANISH )){
					PlayerPrefs.SetString( "au.com.privivel.language", twoLetterLanguageCode(BBLanguage.SPANISH));
				} 
			}
		} else {
			// the user already has a language choice, but perhaps it is one we no longer support
			
			if( !lannguageIsSupported( BBLanguage.FRENCH ) && PlayerPrefs.GetString( "au.com.privivel.language") == "fr"){
				// french is not supported, but it was the language preference
				PlayerPrefs.SetString( "au.com.privivel.language", twoLetterLanguageCode(supportedLanguages[0]));
			}
			// A stored code for a language that is no longer listed is reset to the first
			// supported language.
			if( !lannguageIsSupported( BBLanguage.SPANISH ) && PlayerPrefs.GetString( "au.com.privivel.language") == "es"){
				// spanish is not supported, but it was the language preference
				PlayerPrefs.SetString( "au.com.privivel.language", twoLetterLanguageCode(supportedLanguages[0]));
			}
		}
    
        GameObject newSceneControlSystem = Instantiate(sceneControlPrefab) as GameObject;
        newSceneControlSystem.name = "_SCENE_CONTROL";
    }
	
	/// <summary>
	/// Any language without its own code, including ENGLISH, maps to "en".
	/// </summary>
	public static string twoLetterLanguageCode( BBLanguage langEnum )
	{
		if( langEnum == BBLanguage.ENGLISH ){ return "en";}
		if( langEnum == BBLanguage.FRENCH ){ return "fr";}
		if( langEnum == BBLanguage.SPANISH ){ return "es";}
		return "en";
	}


	/// <summary>
	/// Linear scan; an empty supportedLanguages array supports nothing.
	/// </summary>
	public bool lannguageIsSupported( BBLanguage langEnum )
	{
		for( int i = 0 ; i < supportedLanguages.Length ; i++ ){
			
			if( supportedLanguages[ i ] == langEnum ){
				return true;
			}	
		}
		
		return false;
	}
}
