/// <summary>
/// Offers an item exchange in the shared popup: pay requiredQuantity of requiredID to receive
/// purchasedQuantity of purchasedID. The constructor reads the IDs, quantities, description and a
/// purchase cap from the record, falling back to a config default for the cap. isActiveFor gates
/// both showing the link and applyTrade, so a trade runs only while the player can pay and is under
/// the cap. Accepting applies the trade, refreshes stats, posts a sound notification and closes the
/// popup.
/// </summary>
public class BBTradeLink : BBPopupLink
{
	public string requiredID;
	public int requiredQuantity = 1;
	public string purchasedID;
	public int purchasedQuantity = 1;
	public string tradeDescription;
	public int maximumAllowed;

	public BBTradeLink(System.Collections.Hashtable aRecord) : base(aRecord)
	{
		if(record["requiredID"] != null) {
			requiredID = record["requiredID"] as string;
		}
		if(record["requiredQty"] != null) {
			// Quantities may arrive as doubles, which are truncated, or as numeric strings.
			if(record["requiredQty"].GetType() == typeof(double)) {
				double numValue = (double) record["requiredQty"];
				requiredQuantity = (int) numValue;
			} else {
				requiredQuantity = int.Parse(record["requiredQty"] as string);
			}
		}
		if(record["purchasedID"] != null) {
			purchasedID = record["purchasedID"] as string;
		}
		if(record["purchasedQty"] != null) {
			if(record["purchasedQty"].GetType() == typeof(double)) {
				double numValue = (double) record["purchasedQty"];
				purchasedQuantity = (int) numValue;
			} else {
				purchasedQuantity = int.Parse(record["purchasedQty"] as string);
			}
		}
		if(record["description"] != null) {
			tradeDescription = record["description"] as string;
		}
		if(record["maxAllowed"] != null) {
			if(record["maxAllowed"].GetType() == typeof(double)) {
				double numValue = (double) record["maxAllowed"];
				maximumAllowed = (int) numValue;
			} else {
				maximumAllowed = int.Parse(record["maxAllowed"] as string);
			}
		} else {
			// A missing maxAllowed takes the config default, and isActiveFor treats 0 or less as
			// no cap.
			maximumAllowed = BBConfigManager.instance.intForKey("trade link max allowed default");
		}
	}
	
	public override BBLinkType activeLinkType() {
		return BBLinkType.TRADE;
	}
	
	public override bool isActiveFor(BBCharacter character) {
		// Example: with maxAllowed 2, holding two purchased items closes the link even when the
		// player can pay.
		if(maximumAllowed > 0 && character.inventoryItemQuantity(purchasedID) >= maximumAllowed) {
			return false;
		}
		if(character.inventoryItemQuantity(requiredID) >= requiredQuantity) {
			return true;
		}
		return false;
	}	
	
	public void applyTrade(BBCharacter character) {
		// The check runs again here, so the exchange happens only if the conditions still hold at
		// the moment of acceptance.
		if(this.isActiveFor(character) == false) {
			return;
		}
		
		character.dropItemWithID(requiredID, requiredQuantity);
		character.pickupItemWithID(purchasedID, purchasedQuantity);
		// to get lockout of link source
		string tradeID = "traded" + this.gameID;
		BBInventoryItem invItem = new BBInventoryItem(tradeID, "roll", this.gameID);
		character.pickupItem(invItem);
	}
	
	public override void doPopup() {
		BBNotificationServer.instance.postNotification("BBHidePageButtons");
		string content = BBConfigManager.instance.stringForKey("trade title");
		string priceContent = BBConfigManager.instance.stringForKey("trade cost");
		BBInventoryItem reqItem = this.itemWithID(requiredID,requiredQuantity);
		BBInventoryItem purItem = this.itemWithID(purchasedID,purchasedQuantity);
		
		// Both texts use each item's inventory description with the trade quantity filled in.
		content = content.Replace("<insert>", purItem.inventoryDescription());
		priceContent = priceContent.Replace("<insert>", reqItem.inventoryDescription());
	
		BBUIPopupPanel.sharedPopupPanel.setPopupContents(content + "\n" + priceContent + "\n" + tradeDescription);
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 2;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0,BBConfigManager.instance.stringForKey("trade accept"));
		// The buttons are registered by name. performPopupButtonAction maps index 0 to acceptTrade
		// and any other index to cancelTrade.
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(0, "acceptTrade", this);
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(1,BBConfigManager.instance.stringForKey("trade cancel"));
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(1, "cancelTrade", this);
		BBUIPopupPanel.sharedPopupPanel.showPopup ();
	}
	
	public override void performPopupButtonAction(int actionIndex) {
		if(actionIndex == 0) {
			acceptTrade();
		} else {
			cancelTrade();
		}
	}
	
	private void acceptTrade() {
		// applyTrade may change nothing if the link is no longer active, but stats refresh and the
		// popup closes either way.
		applyTrade(BBGameController.instance.character);
		// Synchronize Stats
		BBGameController.instance.character.refreshStats();
		
		//play a cool trading sound here
		BBNotificationServer.instance.postNotification("BBPlayTradeSound");
		base.finishPopup();
	}
	
	private void cancelTrade() {
	}
}
