/*
 * Base class for dice-roll links. It reads the dice count and gameID from the record, starts a
 * roll through a dice thrower, and stores the result as an inventory item named by gameID whose
 * quantity is the total. Subclasses override rollDidCompleteWithTotal and the popup text methods
 * to turn the total into pass or fail results or stat values.
 */
using System.Collections;

public class BBRollLink : BBStoryLink
{
	public string gameID;
	public int totalRoll;
	public int diceCount = 2;

	public BBRollLink(System.Collections.Hashtable aRecord) : base(aRecord) {
		// The dice value may arrive as a double, which is truncated, or as a numeric string.
		if(record["dice"] != null) {
			if(record["dice"].GetType() == typeof(double)) {
				double numValue = (double) record["dice"];
				diceCount = (int) numValue;
			} else {
				diceCount = int.Parse(record["dice"] as string);
			}
		}
		
		if(record["gameID"] != null) {
			gameID = record["gameID"] as string;
		}
	}

	public override BBLinkType activeLinkType() {
		return BBLinkType.ROLL;
	}
	
	public virtual bool isSimpleRoll() {
		return true;
	}

	public override bool isActiveFor(BBCharacter character) {	
		// Carrying the gameID item closes the link, so a roll that has already been recorded is
		// not offered again.
		if (character.carryingItem(gameID)) {
			return false;
		}
	
		return true;
	}
	public virtual void rollWithDiceThrower(BBDiceThrower thrower) {
		// The dice count is capped at 6, and the capped value is written back to the field.
		if( diceCount > 6 ) {
			diceCount = 6;
		}
		thrower.throwDice(diceCount);
	}
	
	public virtual void quickRoll(BBDiceThrower thrower) {
		if( diceCount > 6 ) {
			diceCount = 6;
		}		
		
		ArrayList resultList = randomDiceValues(diceCount);
		// quickRoll skips the animated throw and sends the list straight to the thrower's
		// delegate. DontRequireReceiver means nothing fails if no receiver exists.
		thrower.rollDelegate.SendMessage(thrower.delegateMessage, resultList,UnityEngine.SendMessageOptions.DontRequireReceiver);
	}

	public virtual void rollDidCompleteWithTotal(int total) {
		totalRoll = total;
		
		// The total itself becomes the quantity of the gameID item.
		this.pickupLinkItem(total);
	}
	
	public void pickupLinkItem(int quantity) {
		BBInventoryItem invItem = new BBInventoryItem(gameID, "roll", gameID, quantity);
		BBGameController.instance.character.pickupItem(invItem);
	}

	public virtual string multipartRollPopupIntroContent() {
		return BBConfigManager.instance.stringForKey("roll intro");
	}
	
	public virtual string multipartRollPopupIntroOKButton() {
		return BBConfigManager.instance.stringForKey("roll intro ok");
	}	
	
	public virtual string simpleRollPopupContent() {
		string content = BBConfigManager.instance.stringForKey("roll final");
		content = content.Replace("<insert>", "" + totalRoll);
		return content;
	}
	
	public virtual string simpleRollPopupOkButton() {
		return BBConfigManager.instance.stringForKey("roll finish");
	}
	
	public virtual string finalSoundName() {
		return null;
	}
	
	public static ArrayList randomDiceValues(int diceCount) {
		ArrayList resultList = new ArrayList();
		for( int i = 0; i < diceCount; i++ ) {
			// Unity's integer Range excludes the upper bound, so each value is from 1 to 6.
			int randNum = UnityEngine.Random.Range(1, 7);
			resultList.Add(randNum);
		}
		return resultList;
	}	
}
