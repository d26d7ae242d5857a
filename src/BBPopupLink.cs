using System.Collections;
using UnityEngine;

/// <summary>
/// A link that runs its interaction in the shared popup panel. Buttons set with a method name and
/// this link as target call performPopupButtonAction with their index; finishPopup tells the
/// clicked link's object (popupDelegate) that the interaction is over.
/// </summary>
public class BBPopupLink : BBStoryLink
{
	public string gameID;
	public GameObject popupDelegate;

	public BBPopupLink(Hashtable aRecord) : base(aRecord)
	{
		gameID = record["gameID"] as string;
	}

	public virtual void doPopup()
	{
	}

	public virtual void performPopupButtonAction(int actionIndex)
	{
	}

	public void finishPopup()
	{
		if (popupDelegate != null) {
			popupDelegate.SendMessage("popupRollDidComplete", SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// An item as the book describes it, for display; it is not picked up.
	/// </summary>
	public BBInventoryItem itemWithID(string itemID, int quantity)
	{
		BBInventoryItem item = new BBInventoryItem(itemID, "hidden", itemID, quantity);
		item.updateWithBook(BBGameController.instance.book);
		return item;
	}
}
