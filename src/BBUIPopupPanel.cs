using System;
using UnityEngine;

/// <summary>
/// The shared popup, not modal: a text, up to five buttons and a text input shown only when asked for.
/// Pressing a button hides the popup, then runs that button's action, which may show the next
/// popup.
/// </summary>
public class BBUIPopupPanel : MonoBehaviour
{
	public static BBUIPopupPanel sharedPopupPanel;

	public int buttonCount;
	public GameObject window;
	public UILabel contentLabel;
	public GameObject[] buttons;
	public GameObject inputField;
	public UILabel inputLabel;
	public UILabel inputText;

	private Action[] actions = new Action[5];
	private bool inputRequested;

	void Awake()
	{
		sharedPopupPanel = this;
	}

	public void setPopupContents(string contents)
	{
		contentLabel.text = contents;
	}

	public void setButtonLabel(int index, string label)
	{
		buttons[index].GetComponent<UILabel>().text = label;
	}

	public void setButtonAction(int index, Action action)
	{
		actions[index] = action;
	}

	public void setButtonAction(int index, string methodName, GameObject target)
	{
		actions[index] = delegate {
			target.SendMessage(methodName, SendMessageOptions.DontRequireReceiver);
		};
	}

	/// <summary>
	/// A popup link's buttons run its performPopupButtonAction with their index; the method names
	/// it gives stand for those indices.
	/// </summary>
	public void setButtonAction(int index, string methodName, object target)
	{
		actions[index] = delegate {
			((BBPopupLink)target).performPopupButtonAction(index);
		};
	}

	public void setInputLabel(string label)
	{
		inputRequested = true;
		inputLabel.text = label;
		inputText.text = string.Empty;
	}

	public string inputString()
	{
		return inputText.text;
	}

	public void showPopup()
	{
		window.SetActive(true);
		for (int i = 0; i < buttons.Length; i++) {
			buttons[i].SetActive(i < buttonCount);
		}
		inputField.SetActive(inputRequested);
		inputRequested = false;
	}

	public void unpop()
	{
		window.SetActive(false);
	}

	public void buttonPressed(int index)
	{
		unpop();
		actions[index]();
	}
}
