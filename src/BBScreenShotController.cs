/*
 * Holds screenshot flags behind a lazily found scene instance; Start sets all three to false, so
 * inspector values are cleared when the scene starts.
 */
using UnityEngine;
 
public class BBScreenShotController : MonoBehaviour
{
	public bool showAllAchievements;
	public bool showRandomAchievements;
	public bool pauseCombat;
	
	private static BBScreenShotController sharedInstance = null;
	
	public static BBScreenShotController instance
	{
		get
		{
			
			if(sharedInstance == null)
			{
				sharedInstance = GameObject.FindObjectOfType(typeof(BBScreenShotController)) as BBScreenShotController;
				// When no object is found, it logs and returns null, and the next access searches
				// again.
				if (sharedInstance == null) 
				{
					Debug.Log ("Could not locate a BBScreenShotController object. You have to have exactly one BBScreenShotController in the scene.");
				}
			}
			return sharedInstance;
		}
	}
	
	void Start()
	{
			showAllAchievements = false;
			showRandomAchievements = false;
			pauseCombat = false;
	}
}
