using System;
using UnityEngine;

/// <summary>
/// The shared modal popup: a text, up to five buttons and an optional text input. Pressing a
/// button hides the popup, then runs that button's action.
/// </summary>
public class BBUIPopupPanel : MonoBehaviour
{
	public static BBUIPopupPanel sharedPopupPanel;

	public int buttonCount;

	public void setPopupContents(string contents)
	{
	}

	public void setButtonLabel(int index, string label)
	{
	}

	public void setButtonAction(int index, Action action)
	{
	}

	public void setButtonAction(int index, string methodName, GameObject target)
	{
	}

	public void setButtonAction(int index, string methodName, object target)
	{
	}

	public void setInputLabel(string label)
	{
	}

	public string inputString()
	{
		return null;
	}

	public void showPopup()
	{
	}

	public void unpop()
	{
	}

	public void buttonPressed(int index)
	{
	}
}
