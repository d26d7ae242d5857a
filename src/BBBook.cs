/*
 * Loads one book's JSON, from a saved copy in the documents directory if there is one and
 * otherwise from a Resources text asset, and decodes it into masterTable. It then indexes the
 * "meta" items by gameID and keeps the section map and optional image-size table. The constructor
 * calls parseMeta before updateConfig because updateConfig reads engineConfigTable and itemHash,
 * which parseMeta fills. Section token lists are looked up in masterTable on demand, wrapped in
 * BBSection and cached. saveBookToPersistentStorage writes masterTable to the same path that
 * loading checks first, so a saved copy wins on the next load.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System;

public class BBBook
{
	public string bookName;
	public ArrayList allItems = new ArrayList();
	public Hashtable sectionMap;
	public Hashtable imageMeta;
	public Hashtable masterTable;
	Hashtable sectionCache = new Hashtable();
	/// <summary>
	/// Each item is stored under its gameID and again under the lower-cased gameID, so the same
	/// table can appear under two keys.
	/// </summary>
	Hashtable itemHash = new Hashtable();
	Hashtable engineConfigTable;
	
	public BBBook (string theBookName) {
		bookName = theBookName;
		parseMeta ();
		updateConfig();
	}
	
	public void updateConfig ()
	{
		BBConfigManager.instance.resetBookConfig();
		
		if (engineConfigTable != null) {
			BBConfigManager.instance.addGameConfigEntries(engineConfigTable);
		}
		
		// Game-level entries are added before book-level entries, so with the same keys the
		// book-level values are added last.
		ArrayList levelConfigs = gameObjectsOfType("gameLevelConfig");
		
		foreach (Hashtable hash in levelConfigs) {
			Hashtable valueTable = hash["value"] as Hashtable;
			BBConfigManager.instance.addBookConfigEntries(valueTable);
		}

		levelConfigs = gameObjectsOfType("bookLevelConfig");
		
		foreach (Hashtable hash in levelConfigs) {
			Hashtable valueTable = hash["value"] as Hashtable;
			BBConfigManager.instance.addBookConfigEntries(valueTable);
		}

	}

	public ArrayList gameObjectsOfType (string type)
	{
		ArrayList result = new ArrayList();
		
		// Keying by lower-cased gameID removes the duplicate from itemHash's two keys: "Sword"
		// stored under "Sword" and "sword" yields one result. The result order follows the
		// Hashtable and is not sorted.
		Hashtable lowerCases = new Hashtable();
		
		foreach (Hashtable hash in itemHash.Values) {
			if (((hash["type"]) as string) == type) {
				string gameID = hash["gameID"] as string;
				lowerCases[gameID.ToLower()] = hash;
			}
		} 
		
		result.AddRange(lowerCases.Values);

		
		return result;
	}

	public ArrayList allGameIDs ()
	{
		ArrayList result = new ArrayList();
		foreach (Hashtable hash in (itemHash.Values)) {
			result.Add(hash["gameID"]);
		}
		result.Sort();
		return result;
	}

	public void preloadAllSections ()
	{
		// Section map keys are numeric strings; int.Parse throws on any other key.
		foreach (string k in sectionMap.Keys) {
			cacheSectionWithID(int.Parse(k));
		}

	}

	public void saveBookToPersistentStorage ()
	{
		string docsDirectory = BBSystemHelper.documentsDirectory();
		string savepath = docsDirectory + "/" + bookName + BBConfigManager.instance.externalFileCode + "_external.txt";
		Debug.Log("saving book to persistent storage: " + savepath);
		BBSystemHelper.saveStringToFile(BBJSONParser.JsonEncode(masterTable), savepath);
	}

	public string bookFileRawContents ()
	{
		string docsDirectory = BBSystemHelper.documentsDirectory();
		string savepath = docsDirectory + "/" + bookName + BBConfigManager.instance.externalFileCode + "_external.txt";
		
		string jsonText;
		
		// The saved copy takes precedence; null is returned only when neither it nor the Resources
		// asset exists.
		if (File.Exists(savepath)) {
			Debug.Log("loading book from: " + savepath);
			jsonText = BBSystemHelper.stringWithContentsOfFile(savepath);
			return jsonText;
		}
		else {
			Debug.Log("loading book from: " + "GAML/" + bookName);
			TextAsset bookAsset = Resources.Load("GAML/" + bookName) as TextAsset;
			if (bookAsset == null) {
				return null;
			}
			jsonText = bookAsset.text;
			return jsonText;
		}
	}

	public void parseMeta ()
	{
		string jsonText = bookFileRawContents();
		// On a missing file masterTable, sectionMap and itemHash stay unset or empty, and the
		// later map and section lookups depend on them.
		if (jsonText == null) {
			Debug.Log("CANNOT FIND META BOOK FILE, (I have looked everywhere for it!)");
			return;
		}

		
		masterTable = (Hashtable)BBJSONParser.JsonDecode(jsonText);
		
		sectionMap = masterTable["map"] as Hashtable;
		
		ArrayList allmeta = masterTable["meta"] as ArrayList;
		
		foreach (Hashtable hash in allmeta) {
			// Meta entries without a gameID are left out of the index.
			if (hash["gameID"] != null) {
				string dakey = (hash["gameID"]) as string;
				itemHash[dakey] = hash;
				itemHash[dakey.ToLower()] = hash;
			}
		}

		engineConfigTable = masterTable["engineConfig"] as Hashtable;
		
		string theDir = imagesDirectoryLowrez();
		
		// The low-res directory comes from the "as string" cast of a config value, so a non-string
		// value gives null and falls back to the default Images folder.
		if (theDir == null) {
			theDir = "GAML/" + bookName + "Images/";
		}

		theDir = theDir + "imageSizeConfig";
		
		TextAsset configAsset = Resources.Load(theDir) as TextAsset;
		
		// Without the image-size asset imageMeta stays null, and imageSizeForKey falls back to the
		// configured native size.
		if (configAsset == null) {
			return;
		}
		
		
		imageMeta = (Hashtable)BBJSONParser.JsonDecode(configAsset.text);
		
	}
	
	
	public Vector2 imageSizeForKey (string key)
	{
		
		if (imageMeta != null && imageMeta.Contains(key)) {
			string csv = imageMeta[key] as string;
			// The stored value is a text pair parsed by vector2FromString.
			return BBConfigManager.vector2FromString(csv);
		}
		
		return BBConfigManager.instance.inlineImageNativeSize;
	}

	public string imagesDirectoryHighrez ()
	{
		if (engineConfigTable == null) {
			return "GAML/" + bookName + "ImagesHIGH/";
		}
		
		// A config entry overrides the default folder name derived from bookName; the same pattern
		// is used for the other two image directories.
		if (engineConfigTable.ContainsKey("book images directory highrez")) {
			return engineConfigTable["book images directory highrez"] as string;
		}
		
		return "GAML/" + bookName + "ImagesHIGH/";
	}

	public string imagesDirectory ()
	{
		if (engineConfigTable == null) {
			return "GAML/" + bookName + "Images/";
		}
		
		if (engineConfigTable.ContainsKey("book images directory")) {
			return engineConfigTable["book images directory"] as string;
		}
		
		return "GAML/" + bookName + "Images/";
	}

	public string imagesDirectoryLowrez ()
	{
		if (engineConfigTable == null) {
			return "GAML/" + bookName + "ImagesLOW/";
		}
		
		if (engineConfigTable.ContainsKey("book images directory lowrez")) {
			return engineConfigTable["book images directory lowrez"] as string;
		}
		
		return "GAML/" + bookName + "ImagesLOW/";
	}

	public string resourceDirectory ()
	{
		return "GAML/" + bookName + "/";
	}
	
	public Hashtable gameObjectWithID (string theID)
	{
		if (theID == null) {
			return null;
		}
		
		// Matches an exact gameID or an all-lower-case one; a query such as "SWORD" finds nothing
		// unless stored that way.
		return itemHash[theID] as Hashtable;
	}

	public BBSection sectionWithID (int sectionID)
	{
		// Cache keys use "section" + id, separate from masterTable's "section_" + id keys.
		BBSection target = sectionCache["section" + sectionID] as BBSection;
		if (target != null)
			return target;
		
		cacheSectionWithID(sectionID);
		
		return sectionCache["section" + sectionID] as BBSection;
	}

	public void cacheSectionWithID (int sectionID)
	{
		BBSection target = loadSectionFromDiskWithID(sectionID);
		
		sectionCache["section" + sectionID] = target;
	}

	public BBSection loadSectionFromDiskWithID (int sectionID)
	{
		string theKey = "section_" + sectionID;
		
		// Despite the method name this reads the in-memory masterTable; a missing section gives
		// null data, which is still passed to BBSection.
		ArrayList sectionData = masterTable[theKey] as ArrayList;
		
		BBSection target = new BBSection(sectionID, sectionData, sectionMap);
		
		return target;
	}
	
	public ArrayList sectionTokensWithID (int sectionID) {
		string theKey = "section_" + sectionID;
		ArrayList sectionData = masterTable[theKey] as ArrayList;
		return sectionData;
	}
	
	public int maxSectionID ()
	{
		// Returns 0 when the map is empty.
		int maxSection = 0;
		
		foreach (string key in sectionMap.Keys) {
			int skey = int.Parse(key);
			if (skey > maxSection) {
				maxSection = skey;
			}
		}
		
		return maxSection;
	}


}
