/// <summary>
/// Sets a stat from a roll. The dice total, raised to at least the dice count, plus a base value
/// becomes the new quantity of the statID item. The popup text shows the roll, the base and the
/// result, and names the stat from the book's game object record.
/// </summary>
public class BBStatRollLink : BBRollLink
{
	public int baseValue = 0;
	public string statID;
	private int newStatQuantity = 0;
	
	public BBStatRollLink(System.Collections.Hashtable aRecord) : base(aRecord)
	{
		if(record["base"] != null) {
			if(record["base"].GetType() == typeof(double)) {
				double numValue = (double) record["base"];
				baseValue = (int) numValue;
			} else {
				baseValue = int.Parse(record["base"] as string);
			}
		}
		if(record["statID"] != null) {
			statID = record["statID"] as string;
		}
	}
	
	public override BBLinkType activeLinkType() {
		return BBLinkType.STAT;
	}

	public override void rollDidCompleteWithTotal(int diceResultsTotal) {
		this.pickupLinkItem(1); // to mark this roll item as complete
		// unpack stat action
		if(diceResultsTotal < diceCount) {
			diceResultsTotal = diceCount;
		}
		// totalRoll keeps the roll before the base is added, which is the value the popup shows
		// for <insert>.
		totalRoll = diceResultsTotal;
		diceResultsTotal = diceResultsTotal + baseValue;
		newStatQuantity = diceResultsTotal;
		BBGameController.instance.character.pickupItemWithID(statID,newStatQuantity,0);
	}
	public override string simpleRollPopupContent() {
		string content = BBConfigManager.instance.stringForKey("stat roll final");
		
		content = content.Replace("<insert>", "" + totalRoll);
		content = content.Replace("<base>","" + baseValue);
		content = content.Replace("<total>","" + newStatQuantity);
		
		System.Collections.Hashtable gameRecord = BBGameController.instance.book.gameObjectWithID(statID);
		// If the record is missing, the <name> placeholder stays in the text.
		if (gameRecord == null) {
			UnityEngine.Debug.Log("CANNOT FIND GAME ID: " +  statID + ", this could be bad");
		} else { 
			string name =  gameRecord["name"] as string;
			content = content.Replace("<name>",name);
		}
		
		return content;
	}
}
