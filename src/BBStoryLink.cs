/*
 * Models a link from one story section to another, built from a record hashtable holding keywords,
 * the target section, pickup data, extra IDs and a list of conditions. updateStateForCharacter
 * decides whether the link is live by calling isActiveFor, unless a free-read setting forces it
 * on; a closed link has its type switched to BLOCK. isActiveFor combines three kinds of condition:
 * every range and required condition must hold, and if any prohibited conditions exist, at least
 * one of them must allow the link. Subclasses override activeLinkType and isActiveFor with their
 * own rules.
 */
using System.Collections;

public enum BBLinkType { ARROW, ENTRY, PLUS, STAT, ROLL, AUTO, TRADE, CALENDAR , RIDDLE, BLOCK, SYMPTOMROLL, GAMEPAD, BUTTON };
	
public class BBStoryLink
{
	public System.Collections.Hashtable record;
	public BBLinkType type;
	public int sectionID;
	public bool active = false;
	public ArrayList linkWords = new ArrayList();
	public string pickupGameID;
	public int pickupQty = 0;
	public ArrayList extraIDs = new ArrayList();
	private ArrayList conditions = new ArrayList();
	public string delegateAction = string.Empty;
	
	public BBStoryLink(Hashtable aRecord) {
		record = aRecord;
	
		// activeLinkType is virtual and called from this constructor, so a subclass override runs
		// before that subclass's constructor body.
		type = activeLinkType();
		
		if (record["link"] != null) {
			string wordsStr = record["link"] as string;
			// The words are split on single spaces, so a double space produces an empty word.
			string[] keywords = wordsStr.Split(' ');
			linkWords.AddRange(keywords);
		}
		
		if(record["conditions"] != null){
			conditions.AddRange(record["conditions"] as ArrayList);
		}

		if(record["sectionID"] != null) {
			// The section value may arrive as a double, which is truncated, or as a numeric
			// string.
			if(record["sectionID"].GetType() == typeof(double)) {
				double numValue = (double) record["sectionID"];
				sectionID = (int) numValue;
			} else {
				sectionID = int.Parse(record["sectionID"] as string);
			}
		}
		
		if(record["gameID"] != null) {
			pickupGameID = record["gameID"] as string;
		}
		
		if(record["qty"] != null) {
			pickupQty = BBSystemHelper.intFromHashObject(record["qty"]);
		}
		
		if(record["extraIDs"] != null) {
			string idsStr = record["extraIDs"] as string;
			string[] keywords = idsStr.Split(',');
			extraIDs.AddRange(keywords);
		}
	}
	
	public virtual BBLinkType activeLinkType() {
		return BBLinkType.ARROW;
	}
	
	public bool isBlock(){
		if (type==BBLinkType.BLOCK) {
			return true;
		}
		return false;
	}
	public void pickupExtraIDs() {
		foreach(string arrayItem in extraIDs) {
			BBGameController.instance.character.pickupItemWithID(arrayItem,1);
		}
	}
	
	public void updateStateForCharacter( BBCharacter character ) {
		bool activeOverride = false;
		// Either the stored preference or the config flag turns on free reading, which makes the
		// link active whatever its conditions say.
		if(UnityEngine.PlayerPrefs.GetInt("BBFreeReadActive",0) == 1) {
			activeOverride = true;
		}
		if(BBConfigManager.instance.boolForKey("freeReadModeActive")) {
			activeOverride = true;
		}
		
		// isActiveFor is still called when the override is on.
		if(this.isActiveFor(character) || activeOverride) {
			type = this.activeLinkType();
			active = true;		
		} else {
			type = BBLinkType.BLOCK;
			active = false;
		}
	}
	
	public virtual bool isActiveFor(BBCharacter character) {
		if(character == null) {
			return false;
		}
		// With no conditions, any non-null character gets an active link.
		if(conditions.Count == 0) {
			return true;
		}
		
		ArrayList prohibitedCheckResults = new ArrayList();
		// Each condition table is judged by the first key it has, in the order range, required,
		// prohibited. A failed range or required condition returns at once.
		foreach(Hashtable conditionItem in conditions) {
			if(conditionItem["range"] != null) {
				bool isInRange = this.checkRange(conditionItem["range"] as ArrayList, character);
				if(isInRange == false) {
					return false;
				}
			} else if(conditionItem["required"] != null) {
				bool hasRequired = this.checkRequired(conditionItem["required"] as ArrayList, character);
				if(hasRequired == false) {
					return false;
				}
			} else if(conditionItem["prohibited"] != null) {
				bool isAllowed = this.checkProhibited(conditionItem["prohibited"] as ArrayList, character);
				prohibitedCheckResults.Add(isAllowed);
			}
		}
		// Example: if one of two prohibited conditions finds a banned item and the other finds
		// none, the link stays active. It closes only when every prohibited condition finds
		// something.
		if(prohibitedCheckResults.Count > 0) {
			bool isBlocked = true;
			foreach(bool isAllowed in prohibitedCheckResults) {
				if(isAllowed == true) {
					isBlocked = false;
				}
			}
			if(isBlocked == true) {
				return false;
			}
		}
		
		return true;
	}
	
	public bool checkRange(ArrayList items, BBCharacter character) {
		// Each entry is either a plain ID, satisfied by carrying that item, or a table with a
		// gameID and a qtyRange. Any one matching entry is enough.
		foreach( object arrayItem in items ) {
			if(arrayItem.GetType() == typeof(string)) {
				if(character.carryingItem(arrayItem as string)) {
					return true;
				}
			} else if(arrayItem.GetType() == typeof(Hashtable)) {
				Hashtable recordItem = arrayItem as Hashtable;
				string gameID = recordItem["gameID"] as string;
				string qtyRange = recordItem["qtyRange"] as string;
				// Example: "2..5" splits into 2 and 5, and the check is inclusive, so quantities 2
				// through 5 pass.
				string[] rangeItems = qtyRange.Split(new string[] { ".." }, System.StringSplitOptions.None);
				int lowerLimit = int.Parse(rangeItems[0]);
				int upperLimit = int.Parse(rangeItems[1]);
				if(character.inventoryItemQuantity(gameID) >= lowerLimit && character.inventoryItemQuantity(gameID) <= upperLimit) {
					return true;
				}
			}
		}
		return false;
	}

	public bool checkRequired(ArrayList items, BBCharacter character) {
		foreach( object arrayItem in items ) {
			if(arrayItem.GetType() == typeof(string)) {
				if(character.carryingItem(arrayItem as string)) {
					return true;
				}
			} else if(arrayItem.GetType() == typeof(Hashtable)) {
				Hashtable recordItem = arrayItem as Hashtable;
				string gameID = recordItem["gameID"] as string;
				string qtyComparisonStr = recordItem["qty"] as string;
				// A qty such as ">gold" compares against another item's quantity. The Length>2
				// check means a one-letter ID falls through to the numeric path, as does a number.
				if(qtyComparisonStr != null && qtyComparisonStr.Length > 2 && !char.IsDigit(qtyComparisonStr[0])) {
					string comparator = qtyComparisonStr.Substring(0, 1);
					if( comparator == "<" || comparator == ">" || comparator == "=" ) {
						if(this.checkComparison(gameID, comparator, qtyComparisonStr.Substring(1), character)) {
							return true;
						}
					}
				} else {
					// On the numeric path the check passes when the quantity is at least qty: for
					// example, qty 3 passes with 3 or more.
					int guardQty = BBSystemHelper.intFromHashObject(recordItem["qty"]);
					if(character.inventoryItemQuantity(gameID) >= guardQty) {
						return true;
					}
				}
			}
		}
		return false;
	}
	
	public bool checkComparison(string gameID, string comparator, string comparisonID, BBCharacter character) {
		// Both sides are inventory quantities: ">gold" passes when the gameID item's count is
		// greater than the gold count.
		int qty = character.inventoryItemQuantity(gameID);
		int compQty = character.inventoryItemQuantity(comparisonID);
		if(comparator == "=" && qty == compQty) {
			return true;
		} else if(comparator == "<" && qty < compQty) {
			return true;
		} else if(comparator == ">" && qty > compQty) {
			return true;
		}
		return false;
	}

	public bool checkProhibited(ArrayList items, BBCharacter character) {
		// Returns false as soon as one entry is present: a carried ID, or a table whose gameID
		// quantity is at least qty.
		foreach( object arrayItem in items ) {
			if(arrayItem.GetType() == typeof(string)) {
				if(character.carryingItem(arrayItem as string)) {
					return false;
				}
			} else if(arrayItem.GetType() == typeof(Hashtable)) {
				Hashtable recordItem = arrayItem as Hashtable;
				string gameID = recordItem["gameID"] as string;
				int guardQty = int.Parse("" + recordItem["qty"]);
				if(character.inventoryItemQuantity(gameID) >= guardQty) {
					return false;
				}
			}
		}
		return true;
	}

	public void setDisplaySectionWithMap(Hashtable sectionMap) {
		// The section number is replaced inside every link word by its preview text. The map is
		// keyed by the number as a string.
		string tablePageStr = "" + sectionID;
		string previewStr = sectionMap[tablePageStr] as string;
		if(previewStr == null) {
			//just leave it as it is
			return;
		}

		for(int i = 0; i < linkWords.Count; i++) {
			linkWords[i] = ((string) linkWords[i]).Replace(tablePageStr, previewStr);
		}
	}
}
