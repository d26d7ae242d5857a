using UnityEngine;

/// <summary>
/// A button on the achievements screen, showing its achievement as locked or gained.
/// </summary>
public class BBAchievementButton : MonoBehaviour
{
	public string achievementID;

	public void updateDisplay()
	{
	}

	void OnClick()
	{
	}
}
