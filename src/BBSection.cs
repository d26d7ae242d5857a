using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// One section of a book: its tokens ({"type", "value"} in document order, which the character
/// applies and the layout shows) and the link objects built from the link tokens.
/// </summary>
public class BBSection
{
	public int sectionID;
	public int displayID;
	public bool hasImage;
	public ArrayList metaList;
	public ArrayList links = new ArrayList();

	public BBSection(int sectionID, ArrayList sectionData, Hashtable sectionMap)
	{
		this.sectionID = sectionID;
		displayID = sectionID;
		metaList = sectionData;
		if (metaList == null) {
			metaList = new ArrayList();
		}
		foreach (Hashtable token in metaList) {
			string type = token["type"] as string;
			if (type == "image") {
				hasImage = true;
			} else if (type == "displayID") {
				displayID = BBSystemHelper.intFromHashObject(token["value"]);
			}
			if (!isLinkToken(token)) {
				continue;
			}
			BBStoryLink link = linkWithToken(token);
			if (sectionMap != null && PlayerPrefs.GetInt("BBRandomizeSectionNumbersKey", 0) == 1) {
				link.setDisplaySectionWithMap(sectionMap);
			}
			links.Add(link);
		}
	}

	/// <summary>
	/// A link token has a link type and its record as value.
	/// </summary>
	public static bool isLinkToken(Hashtable token)
	{
		return linkClassForType(token["type"] as string) != null && token["value"] is Hashtable;
	}

	/// <summary>
	/// Builds the link of a link token. A record's linkClass names the class to build instead of
	/// the one of the token type.
	/// </summary>
	public static BBStoryLink linkWithToken(Hashtable token)
	{
		Type linkClass = linkClassForType(token["type"] as string);
		Hashtable record = token["value"] as Hashtable;
		if (record["linkClass"] != null) {
			linkClass = Type.GetType(record["linkClass"] as string);
		}
		return (BBStoryLink)Activator.CreateInstance(linkClass, new object[] { record });
	}

	public static Type linkClassForType(string type)
	{
		switch (type) {
		case "turnto": return typeof(BBStoryLink);
		case "roll": return typeof(BBRollLink);
		case "statRoll": return typeof(BBStatRollLink);
		case "skill": return typeof(BBSkillLink);
		case "luck": return typeof(BBLuckRollLink);
		case "difficultyCheck": return typeof(BBDifficultyLink);
		case "combat": return typeof(BBCombatLink);
		case "ffcombat": return typeof(BBCombatLink);
		case "trade": return typeof(BBTradeLink);
		case "riddle": return typeof(BBRiddleLink);
		}
		return null;
	}
}
