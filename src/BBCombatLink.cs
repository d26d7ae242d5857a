using System.Collections;

/// <summary>
/// A fight or drop link: the controller found by its tag runs it and records the outcome with
/// pickupLinkItem(suffix), e.g. gameID + "WIN".
/// </summary>
public class BBCombatLink : BBRollLink
{
	public ArrayList enemies = new ArrayList();

	public BBCombatLink(Hashtable aRecord) : base(aRecord)
	{
		if (record["enemies"] is ArrayList) {
			enemies.AddRange(record["enemies"] as ArrayList);
		} else if (record["enemyID"] != null) {
			enemies.AddRange((record["enemyID"] as string).Split(','));
		}
	}

	public override bool isSimpleRoll()
	{
		return false;
	}

	public void pickupLinkItem(string suffix)
	{
		string resultID = gameID + suffix;
		BBGameController.instance.character.pickupItem(new BBInventoryItem(resultID, "roll", resultID, 1));
		pickupLinkItem(1);
	}
}
