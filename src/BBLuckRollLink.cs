/// <summary>
/// Resolves a luck test once the dice total arrives. It compares the total with the quantity of the
/// character's statID item, records a gameID+PASS or gameID+FAIL item, and spends one point of that
/// stat. Holding the configured luck bonus item lowers the total first. The popup text methods read
/// the flags and numbers saved by rollDidCompleteWithTotal, so they must run after it.
/// </summary>
public class BBLuckRollLink : BBRollLink
{
	public bool didPass = false;
	public int diceResultsTotal = 0;
	private int luckStat;
	private bool luckBonus;
	public string statID = "fitness";
	
	public BBLuckRollLink(System.Collections.Hashtable aRecord) : base(aRecord) {
		if(record["statID"] != null) {
			statID = record["statID"] as string;
		}		
	}
	
	public override BBLinkType activeLinkType() {
		return BBLinkType.ROLL;
	}
	
	public override void rollDidCompleteWithTotal(int resultsTotal) {
		diceResultsTotal = resultsTotal;
		pickupLinkItem(1); // to mark this roll item as complete
		
		didPass = false;
		luckBonus = false;
		
		// Example: a roll of 9 with a bonus amount of 2 becomes 7. Against a stat of 7 that
		// passes, because an equal value counts as a pass.
		if(BBGameController.instance.character.inventoryItemQuantity(BBConfigManager.instance.stringForKey("luck bonus item")) > 0){
			luckBonus = true;
			diceResultsTotal -= BBConfigManager.instance.intForKey("luck bonus amount");
		}
	
		BBInventoryItem invItem = BBGameController.instance.character.inventoryItem(statID);
		// luckStat keeps the quantity from before the drop below, so the popup shows the value the
		// roll was tested against.
		luckStat = invItem.quantity;
		if(diceResultsTotal <= invItem.quantity) {
			string passIDStr = gameID + "PASS";
			didPass = true;
			BBInventoryItem passItem = new BBInventoryItem(passIDStr, "roll", passIDStr, 1);
			BBGameController.instance.character.pickupItem(passItem);
			
		} else {
			string failIDStr = gameID + "FAIL";
			BBInventoryItem failItem = new BBInventoryItem(failIDStr, "roll", failIDStr, 1);
			BBGameController.instance.character.pickupItem(failItem);
		}
		// One stat point is dropped whether the roll passed or failed.
		BBGameController.instance.character.dropItemWithID(statID,1);
	}
	
	public override string simpleRollPopupContent() {
		BBInventoryItem invItem = BBGameController.instance.character.inventoryItem(statID);
		string content = "luck roll pass";
		if(luckBonus){
			content = "luck roll bonus pass";
	
		}
		if( !didPass ) {
			content = "luck roll fail";
			if(luckBonus){
				content = "luck roll bonus fail";
			}
		}
		// <passValue> receives the stat and <skillValue> receives the roll after any bonus
		// reduction.
		string statValue = ""+luckStat;
		string rollValue = ""+diceResultsTotal;
		if(luckBonus){
			// The bonus text also names the bonus item, which is looked up from the inventory
			// again.
			return BBConfigManager.instance.stringForKey(content).Replace("<passValue>",statValue).Replace("<skillValue>",rollValue).Replace("<bonusItem>",BBGameController.instance.character.inventoryItem(BBConfigManager.instance.stringForKey("luck bonus item")).name);	
		}
		
		return BBConfigManager.instance.stringForKey(content).Replace("<passValue>",statValue).Replace("<skillValue>",rollValue);
		
	}
	
	public override string simpleRollPopupOkButton() {
		if( didPass ) {
			return BBConfigManager.instance.stringForKey("luck roll pass ok");
		}
		return BBConfigManager.instance.stringForKey("luck roll fail ok");
	}	
}
