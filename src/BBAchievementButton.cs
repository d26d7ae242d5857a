using UnityEngine;

/// <summary>
/// A button on the achievements screen, showing its achievement as locked or gained; a click
/// shows the achievement's popup.
/// </summary>
public class BBAchievementButton : MonoBehaviour
{
	public string achievementID;
	public UILabel label;
	public string lockedContentKey = "achievement locked";

	/// <summary>
	/// The label shows the description before the first colon, wrapped in the locked text while
	/// the achievement is not gained.
	/// </summary>
	public void updateDisplay()
	{
		if(achievementID == null || achievementID.Length < 1)
			return;

		BBAchievement theAchievement = BBAchievementController.instance.achievementWithGameID(achievementID);
		if(theAchievement == null)
		{
			Debug.Log("CANNOT FIND ACHIEVEMENT FOR ID " + achievementID);
			return;
		}

		string title = theAchievement.description.Split(":"[0])[0];
		if(BBAchievementController.instance.hasGainedAchievement(achievementID))
		{
			label.text = title;
		}
		else
		{
			label.text = BBConfigManager.instance.stringForKey(lockedContentKey).Replace("<insert>", title);
		}
	}

	void OnClick()
	{
		BBAchievementPopup.popupWithAchievement(achievementID);
	}
}
