using System.Collections;

/// <summary>
/// An achievement from a book meta record of type achievement or imageAchievement. An item
/// achievement is gained once every item it requires has been collected at least once.
/// </summary>
public class BBAchievement
{
	public string gameID;
	public string description;
	public string imageRequired;
	public string wallImage;
	public ArrayList requiredItems = new ArrayList();

	public BBAchievement(Hashtable record)
	{
		gameID = record["gameID"] as string;
		description = record["description"] as string;
		if (description == null) {
			description = record["name"] as string;
		}
		imageRequired = record["file"] as string;
		wallImage = record["thumbnail"] as string;
		if (record["required"] is ArrayList) {
			requiredItems.AddRange(record["required"] as ArrayList);
		} else if (record["required"] is string) {
			requiredItems.AddRange((record["required"] as string).Split(','));
		}
	}

	public bool didGainAchievement(Hashtable allItemsCollected)
	{
		if (requiredItems.Count == 0) {
			return false;
		}
		foreach (string itemID in requiredItems) {
			if (BBSystemHelper.intFromHashObject(allItemsCollected[itemID]) <= 0) {
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// The key a gained achievement is counted under, beside its gameID.
	/// </summary>
	public static string idKeyWithAchievement(BBAchievement achievement)
	{
		return "_ach" + achievement.gameID;
	}
}
