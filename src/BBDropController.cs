/*
 * Takes one inventory item from the player after a combat story link, either picked at random or
 * chosen by the player in a popup. startCombat collects the misc, healing and damage items that
 * have a positive quantity and are not in the exceptionIDs config list. After a 0.45 second delay,
 * it calls showDropChoice or showDropRandom by name, depending on the link record's choice field.
 * Choice mode keeps its candidates in itemOptions until a button calls dropItemN. Random mode
 * keeps its pick in itemToDrop. Both paths report the outcome to the link and end in finalTap.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BBDropController : MonoBehaviour {
	
	private BBCharacter character;
	
	// random
	private BBInventoryItem itemToDrop;
	
	// choice
	public static int DROP_OPTIONS_NUM = 4;
	private List<BBInventoryItem> itemOptions;
	
	void Start () {
	}
	
	void Update () {
	}
	
	private BBCombatLink storyLink;
	public void startCombat(BBCombatLink theLink) {
		
		this.storyLink = theLink;
		
		// get exceptionIDs
		System.Collections.ArrayList exceptionIDs = new System.Collections.ArrayList();
		// exceptionIDs is a comma-separated list of gameIDs, matched exactly as split, so spaces
		// around the commas stay part of an ID.
		if (BBConfigManager.instance.stringForKey("exceptionIDs") != null) { 
			string idList = BBConfigManager.instance.stringForKey("exceptionIDs");
			string[] ids = idList.Split(',');
			exceptionIDs.AddRange(ids);
		}
		
		character = BBGameController.instance.character;

		// ----------- PICK DROPPABLE ITEMS --------
		// make a list of items.
		List<BBInventoryItem> droppableItems = new List<BBInventoryItem>();
		
		foreach (string key in character.inventory.Keys) {
			BBInventoryItem item = character.inventory[key] as BBInventoryItem;
			
			if (item.type == "misc" || item.type == "healing" || item.type == "damage") {
				if (item.quantity > 0) {
					
					if (!exceptionIDs.Contains(item.gameID)) {
						droppableItems.Add(item);
					}
					
				}
			}
		}
		
		if (storyLink.record["choice"].ToString() == "true") {
			
			// randomize the order
			for (int t = 0; t < droppableItems.Count; t++ ) {
				BBInventoryItem tmp = droppableItems[t];
				                       
				int r = UnityEngine.Random.Range(t, droppableItems.Count);
				droppableItems[t] = droppableItems[r];
				droppableItems[r] = tmp;
			}

			// no items
			if (droppableItems.Count == 0) {
				itemToDrop = null;
				Invoke("showDropRandom",0.45f);
				return;
			}
			
			// roll dialog
			itemOptions = new List<BBInventoryItem>();
			// With more than four candidates, it takes a run of four from the shuffled list at a
			// random offset; for example, 7 items give an offset of 0, 1 or 2.
			if (droppableItems.Count > DROP_OPTIONS_NUM) {
				itemOptions = droppableItems.GetRange(UnityEngine.Random.Range(0, droppableItems.Count-DROP_OPTIONS_NUM), DROP_OPTIONS_NUM);
			} else {
				itemOptions = droppableItems;
			}
			Invoke("showDropChoice",0.45f);
			
		} 
		
		// random
		else {
			
			itemToDrop = null;
			if (droppableItems.Count > 0) {
				itemToDrop = droppableItems[UnityEngine.Random.Range(0,droppableItems.Count)];
			}
			
			Invoke("showDropRandom",0.45f);
		}
		
	}
	
	public void showDropChoice() {
		
		BBUIPopupPanel.sharedPopupPanel.setPopupContents(storyLink.record["link"].ToString());
		BBUIPopupPanel.sharedPopupPanel.buttonCount = itemOptions.Count;
		for (int t = 0; t < itemOptions.Count; t++) {
			Debug.Log("CHOICE: "+t+" - "+itemOptions[t].name);
			BBUIPopupPanel.sharedPopupPanel.setButtonLabel(t, itemOptions[t].name);
			// Each button calls dropItem0, dropItem1 and so on by name on this object, and each of
			// those maps back to its index in itemOptions.
			BBUIPopupPanel.sharedPopupPanel.setButtonAction(t, "dropItem"+t.ToString(), this.gameObject);
		}
		BBUIPopupPanel.sharedPopupPanel.showPopup();
		
	}
	
	public void dropItem0() { dropItem(0); }
	public void dropItem1() { dropItem(1); }
	public void dropItem2() { dropItem(2); }
	public void dropItem3() { dropItem(3); }
	public void dropItem4() { dropItem(4); }
	public void dropItem(int index) {
		
		// This drops a single unit of the chosen item.
		character.dropItemWithID(itemOptions[index].gameID, 1);
		storyLink.pickupLinkItem("DROP");
		
		finalTap();
		
	}
	
	public void showDropRandom() {
		
		// A null itemToDrop means no item qualified, so the link is told NONE instead of DROP.
		if (itemToDrop == null) {
			BBUIPopupPanel.sharedPopupPanel.setPopupContents(BBConfigManager.instance.stringForKey("dropped random none"));
			storyLink.pickupLinkItem("NONE");
		} else {
			
			Debug.Log("DROP: "+itemToDrop.name);
			
			string message = BBConfigManager.instance.stringForKey("dropped random item");
			message = message.Replace("<insert>", itemToDrop.name);
		
			BBUIPopupPanel.sharedPopupPanel.setPopupContents(message);
			character.dropItem(itemToDrop);
			storyLink.pickupLinkItem("DROP");
		
		}
		
		
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
        BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0, BBConfigManager.instance.stringForKey("dropped ok"));
        BBUIPopupPanel.sharedPopupPanel.setButtonAction(0, "finalTap", this.gameObject);
        BBUIPopupPanel.sharedPopupPanel.showPopup();
		
	}

	/// <summary>
	/// Tells the master layout the roll is done and posts the crossfade notification.
	/// </summary>
	public void finalTap() {
		// CLEAN UP
		BBMasterLayout master = GameObject.FindGameObjectWithTag("masterLayout").GetComponent<BBMasterLayout>(); 
		master.rollDidComplete();
		BBNotificationServer.instance.postNotification("BBCrossfadeToBackground");
	}
	
}
