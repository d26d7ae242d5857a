/*
 * Shows achievement popups one at a time from a first-in, first-out queue held by a single scene
 * object that is found by name. popupWithAchievement queues an ID and starts the queue unless a
 * popup is already showing. Each popup fills its label from config text, animates in, plays a
 * sound and starts a coroutine that hides it after about four seconds. The next queued ID then
 * appears half a second later.
 */
using UnityEngine;
using System.Collections;
 
public class BBAchievementPopup : MonoBehaviour
{
	public UILabel achievementLabel;
	public AudioClip achieveFX;
	private bool isPopped;
	public string contentKey = "achievement gained";
	
	private ArrayList achievementQueue = new ArrayList();
	
	/// <summary>
	/// ID of the popup on screen; checkUnpop compares against it to learn whether its popup is
	/// still the one shown.
	/// </summary>
	private string currentlyPopped = string.Empty;
	
	public static void popupWithAchievement(string achievementID)
	{
		// Awake renames the object to this exact name so the static lookup finds it.
		GameObject popupGob = GameObject.Find("BBAchievementPopup");
		BBAchievementPopup thePopup = popupGob.GetComponent<BBAchievementPopup>();
		thePopup.addAchievementToQueue(achievementID);
		thePopup.startPopQueue();
		
	}
	// Use this for initialization
	void Awake ()
	{
		name = "BBAchievementPopup";
	}
	
	void test()
	{
		popupWithAchievement("105EliteZombieKiller");
		popupWithAchievement("113BirthdayWarlock");
		popupWithAchievement("117PhoneJacker");
	}
	
	public void addAchievementToQueue(string achievementID)
	{
		achievementQueue.Add(achievementID);
	}
	public void popupWithAchievementID(string achievementID)
	{
		BBAchievement theAchievement = BBAchievementController.instance.achievementWithGameID(achievementID);
		if(theAchievement == null)
		{
			Debug.Log("cannot find achievement! " + achievementID);
			return;
		}
		
		// The config text for contentKey has its "<insert>" marker replaced by the achievement's
		// description.
		string popupText = BBConfigManager.instance.stringForKey(contentKey).Replace("<insert>", theAchievement.description);
		
		achievementLabel.text = popupText;
		
		currentlyPopped = achievementID;
				
		BBPopupper.lerpPop(transform);
		StartCoroutine(checkUnpop(achievementID));

		
		GameObject fxGob = GameObject.Find("SoundFX");
		if(fxGob != null)
		{
			fxGob.SendMessage("playClip", achieveFX, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void startPopQueue()
	{
		if(isPopped)
			return;
		popNextAchievement();
	}
	
	public void popNextAchievement()
	{
		if(achievementQueue.Count == 0)
			return;
		
		isPopped = true;
		
		// Takes the oldest entry, so popups appear in the order they were queued.
		string nextAchievement = achievementQueue[0] as string;
		achievementQueue.RemoveAt(0); // pop top of stack
		popupWithAchievementID(nextAchievement);
	}
	
	public void unPop()
	{
		if(!isPopped)
			return;
		
		BBPopupper.lerpUnpop(transform);
		
		// isPopped stays true while more are queued, so startPopQueue calls during the half-second
		// gap don't start a second popup.
		if(achievementQueue.Count == 0)
		{
			isPopped = false;
			return;
		}
		
		Invoke("popNextAchievement",0.5f);
	}
	
	IEnumerator checkUnpop(string achievementToUnpop)
	{
		// Polls every 0.25 s for 4 s, 16 waits in all, and stops early once a different ID has
		// become current.
		float checkUnpopTime = 4f;
		while(checkUnpopTime > 0f)
		{
   			if(achievementToUnpop != currentlyPopped)
				yield break;
			
			yield return new WaitForSeconds (0.25f);
			checkUnpopTime -= 0.25f;
		}
		
		
		if(achievementToUnpop == currentlyPopped)
			unPop(); // otherwise we've already popped
	}
}
