/// <summary>
/// Tests a dice total against a character stat. A total strictly below the quantity of the statID
/// item passes, and the outcome is recorded as a gameID+PASS or gameID+FAIL item. The popup text
/// methods read didPass and diceResultsTotal, which rollDidCompleteWithTotal sets.
/// </summary>
public class BBSkillLink : BBRollLink
{
	public bool didPass = false;
	public int diceResultsTotal = 0;
	public string statID = "fitness";
	
	public BBSkillLink(System.Collections.Hashtable aRecord) : base(aRecord) {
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
		BBInventoryItem invItem = BBGameController.instance.character.inventoryItem(statID);
		// The test is strictly less than: a roll of 8 against a stat of 8 fails, whereas
		// BBLuckRollLink passes on equality.
		if(diceResultsTotal < invItem.quantity) {
			string passIDStr = gameID + "PASS";
			didPass = true;
			BBInventoryItem passItem = new BBInventoryItem(passIDStr, "roll", passIDStr, 1);
			BBGameController.instance.character.pickupItem(passItem);
			
		} else {
			string failIDStr = gameID + "FAIL";
			BBInventoryItem failItem = new BBInventoryItem(failIDStr, "roll", failIDStr, 1);
			BBGameController.instance.character.pickupItem(failItem);
		}
		
		// Only a stat whose ID is exactly "Luck" is spent, and the comparison is case-sensitive.
		if (statID=="Luck") {
			BBGameController.instance.character.dropItemWithID(statID,1);
		}
	}
	
	public override string simpleRollPopupContent() {
		BBInventoryItem invItem = BBGameController.instance.character.inventoryItem(statID);
		string content = "skill roll pass";
		if( !didPass ) {
			content = "skill roll fail";
		}
		// The stat is read again at display time rather than kept from the roll.
		string statValue = ""+invItem.quantity;
		string rollValue = ""+diceResultsTotal;
		
		return BBConfigManager.instance.stringForKey(content).Replace("<statValue>",statValue).Replace("<rollValue>",rollValue);
		
	}
	
	public override string simpleRollPopupOkButton() {
		if( didPass ) {
			return BBConfigManager.instance.stringForKey("skill roll pass finish");
		}
		return BBConfigManager.instance.stringForKey("skill roll fail finish");
	}	
}
