/*
 * After late load, fills the scene's achievement buttons. Buttons preset with an ID keep it, and
 * the remaining empty buttons get the leftover item achievements in list order. Buttons beyond
 * that are cleared and hidden.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
 
public class BBAchievementViewController : MonoBehaviour
{
	ArrayList achievementButtons = new ArrayList();
		
	public void Start()
	{
		BBNotificationServer.instance.registerForLateLoad(gameObject);
	}
	
	public void lateLoad()
	{
		achievementButtons.AddRange(FindObjectsOfType(typeof(BBAchievementButton)));
		
		// Works on a copy so removing the preset achievements leaves the controller's list
		// untouched.
		List<BBAchievement> itemAchievements = new List<BBAchievement>();
		itemAchievements.AddRange(BBAchievementController.instance.itemAchievementList());
		
		foreach(BBAchievementButton theAchievementButton in achievementButtons)
		{
			if(theAchievementButton.achievementID == null || 
					theAchievementButton.achievementID == string.Empty)
			{
				//nothing to remove
			}
			else
			{
				BBAchievement theAchievement = 	BBAchievementController.instance.achievementWithGameID(theAchievementButton.achievementID);
				itemAchievements.Remove(theAchievement);
			}
		}
		
		
		
		// j walks the leftover achievements in FindObjectsOfType button order, e.g. 5 left over
		// and 7 empty buttons: 5 get IDs and 2 are hidden.
		int j = 0;
		foreach(BBAchievementButton theAchievementButton in achievementButtons)
		{
			if(theAchievementButton.achievementID != null && 
					theAchievementButton.achievementID != string.Empty)
			{
				//dont change the setup items
				theAchievementButton.updateDisplay();
			}
			else
			{
			if(j < itemAchievements.Count)
			{
			theAchievementButton.achievementID = itemAchievements[j].gameID;
			theAchievementButton.updateDisplay();
				j++;
			}
			else
			{
				theAchievementButton.achievementID = string.Empty;
				theAchievementButton.updateDisplay();
				theAchievementButton.transform.gameObject.SetActive(false);
			
			}
			}
		}
	}
	
	void OnEnable()
	{
		// Each time the view is enabled, every child with an updateDisplay method refreshes.
		gameObject.BroadcastMessage("updateDisplay", SendMessageOptions.DontRequireReceiver);
	}
}
