/*
 * Holds one player's gamebook state: an inventory of items keyed by gameID, two stash stores, the
 * current section, map position and a pickup counter. Flags such as difficulty, death, permissions
 * and visited sections are ordinary inventory items. modifyWithSection drives play: it purges
 * temporary items, refreshes items against the book once, runs the section's meta entries, records
 * the visit, then rebuilds stats. Stats are recomputed from scratch by refreshStats, which
 * rebuilds typeMap and bonusItems; the type lookups scan the raw inventory while typeMap is empty.
 * Items of type "persistent" are also written to PlayerPrefs, and new characters pick them up
 * again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BBCharacter {
	/// <summary>
	/// Values are BBInventoryItem objects keyed by gameID; the player name, section visits and game
	/// flags live here alongside ordinary items.
	/// </summary>
	public Hashtable inventory = new Hashtable();
	/// <summary>
	/// Filled by stash() and emptied by unstash(); it is archived and copied but never consulted by
	/// the lookup methods.
	/// </summary>
	public Hashtable stashedInventory = new Hashtable();
	public Hashtable superStashedInventory = new Hashtable();
	/// <summary>
	/// Maps item type to an ArrayList of items with non-zero quantity as of the last buildTypeMap;
	/// it is not updated on pickup or drop, so it reflects inventory only as of the last
	/// refreshStats.
	/// </summary>
	private Hashtable typeMap = new Hashtable();
	/// <summary>
	/// Items with a bonus that are neither of an equip type nor healing or buff; equippedItems
	/// treats them as always equipped.
	/// </summary>
	private ArrayList bonusItems = new ArrayList();
	public string mapPosition = string.Empty;
	public int currentSectionID;
	/// <summary>
	/// Next pickup order number; it only advances when a gameID enters the inventory for the first
	/// time, so stacking onto an existing item keeps its original order.
	/// </summary>
	public int pickupIndex=0;
	public ArrayList equipTypes = new ArrayList();
	public ArrayList stashTypes = new ArrayList();
	public ArrayList superStashTypes = new ArrayList();
	public ArrayList tempTypes = new ArrayList();
	/// <summary>
	/// Guards updateItems so it runs once per instance; it is neither archived nor copied, so
	/// loaded or copied characters refresh their items on their first section.
	/// </summary>
	private bool didUpdateItems=false;
	/// <summary>
	/// pickupItemWithID copes with a null book by creating ad hoc items, but dropItemWithID and
	/// useItemSpecialCases call into it directly.
	/// </summary>
	public BBBook book;
	public BBCharacter():this(true) {}
	/// <summary>
	/// deepCopy passes false and copies the type lists itself, since loadTypeArrays appends and
	/// would otherwise duplicate every entry.
	/// </summary>
	public BBCharacter(bool loadArrays) {
		this.currentSectionID = 1;
		if (loadArrays) {
			this.loadTypeArrays();
		}
		// book is still null here, so persistent items picked up now become ad hoc "hidden" items.
		this.loadPersistentItems();
	}
	/// <summary>
	/// Reverses archiveRepresentation; "inventory" and "stashedInventory" are iterated without a
	/// null check, while "superStashedInventory" may be absent.
	/// </summary>
	public BBCharacter(Hashtable archive) {
		Hashtable inventoryArchive = archive["inventory"] as Hashtable;
		foreach (string key in inventoryArchive.Keys) {
			this.inventory[key] = new BBInventoryItem(inventoryArchive[key] as Hashtable);
		}
		Hashtable stashArchive = archive["stashedInventory"] as Hashtable;
		foreach (string key in stashArchive.Keys) {
			this.stashedInventory[key] = new BBInventoryItem(stashArchive[key] as Hashtable);
		}
		
		Hashtable superStashArchive = archive["superStashedInventory"] as Hashtable;
		if (superStashArchive!=null) {
			foreach (string key in superStashArchive.Keys) {
				this.superStashedInventory[key] = new BBInventoryItem(superStashArchive[key] as Hashtable);
			}
		}

		this.mapPosition = archive["mapPosition"] as string;
		this.currentSectionID = BBSystemHelper.intFromHashObject(archive["sectionID"]);
		this.pickupIndex = BBSystemHelper.intFromHashObject(archive["pickupIndex"]);
		// The type lists come from config, not from the archive.
		this.loadTypeArrays();
		// Runs after the inventory is restored, so persistent IDs already in the archive are
		// skipped.
		this.loadPersistentItems();
	}
	/// <summary>
	/// Items are copied one by one while the book is shared; typeMap and bonusItems start empty, so
	/// the copy's type lookups scan the inventory until refreshStats runs.
	/// </summary>
	public BBCharacter deepCopy() {
		BBCharacter c = new BBCharacter(false);
		c.book = this.book;
		c.equipTypes.AddRange(this.equipTypes);
		c.stashTypes.AddRange(this.stashTypes);
		c.superStashTypes.AddRange(this.superStashTypes);
		c.tempTypes.AddRange(this.tempTypes);
		c.currentSectionID = this.currentSectionID;
		c.mapPosition = this.mapPosition;
		// Set after the constructor, overwriting any increments made by its persistent-item
		// pickups; copied items with the same keys also replace those ad hoc items.
		c.pickupIndex= this.pickupIndex;
		foreach (string key in this.inventory.Keys) {
			c.inventory[key] = (this.inventory[key] as BBInventoryItem).deepCopy();
		}
		foreach (string key in this.stashedInventory.Keys) {
			c.stashedInventory[key] = (this.stashedInventory[key] as BBInventoryItem).deepCopy();
		}
		foreach (string key in this.superStashedInventory.Keys) {
			c.superStashedInventory[key] = (this.superStashedInventory[key] as BBInventoryItem).deepCopy();
		}
		return c;
	}
	/// <summary>
	/// Keys match those read by the archive constructor; the type lists and book are not stored.
	/// </summary>
	public Hashtable archiveRepresentation() {
		Hashtable hash = new Hashtable();
		hash["sectionID"] = this.currentSectionID;
		hash["inventory"] = this.archiveFromInventoryHash(this.inventory);
		hash["stashedInventory"] = this.archiveFromInventoryHash(this.stashedInventory);
		hash["superStashedInventory"] = this.archiveFromInventoryHash(this.superStashedInventory);
		hash["mapPosition"] = this.mapPosition;
		hash["pickupIndex"] = this.pickupIndex;
		return hash;
	}
	public Hashtable archiveFromInventoryHash(Hashtable hash) {
		Hashtable rep = new Hashtable();
		foreach (string key in hash.Keys) {
			BBInventoryItem item = hash[key] as BBInventoryItem;
			rep[key] = item.archiveRepresentation();
		}
		return rep;
	}
	/// <summary>
	/// Appends to the lists on each call; entries are split on commas without trimming, so "weapon,
	/// armour" yields "weapon" and " armour".
	/// </summary>
	public void loadTypeArrays() {
		string eT = BBConfigManager.instance.stringForKey("equipTypes");
		this.equipTypes.AddRange(eT.Split(new Char[1] {','}));
		string sT = BBConfigManager.instance.stringForKey("stashTypes");
		this.stashTypes.AddRange(sT.Split(new Char[1] {','}));
		string ssT = BBConfigManager.instance.stringForKey("superStashTypes");
		this.superStashTypes.AddRange(ssT.Split(new Char[1] {','}));
		string tT = BBConfigManager.instance.stringForKey("tempTypes");
		this.tempTypes.AddRange(tT.Split(new Char[1] {','}));
	}
	/// <summary>
	/// Converts a hash holding "inventory" and "stashed" lists of item hashes into pickups; stashed
	/// entries go into the main inventory, not stashedInventory.
	/// </summary>
	public void loadFromOldEngineFile(Hashtable oldHash) {
		ArrayList inv = oldHash["inventory"] as ArrayList;
		ArrayList stashed = oldHash["stashed"] as ArrayList;
		foreach (Hashtable item in inv) {
			string gameID = item["gameID"] as string;
			// This entry sets the field instead of becoming an item.
			if (gameID=="currentSectionID") {
				this.currentSectionID = BBSystemHelper.intFromHashObject(item["value"]);
			} else if (gameID=="playerName") {
				BBInventoryItem newItem = new BBInventoryItem(gameID, "playerName", item["value"] as string, 1, 0);
				this.pickupItem(newItem);
			} else if (gameID=="DifficultyLevelNovice") {
				this.pickupItemWithID("DifficultyLevelCasual", 1, 0);
			} else if (gameID=="DifficultyLevelBookworm") {
				this.pickupItemWithID("DifficultyLevelAdventurer", 1, 0);
			} else if (gameID=="DifficultyLevelClassic") {
				this.pickupItemWithID(gameID, 1, 0);
			} else {
				int qty = BBSystemHelper.intFromHashObject(item["qty"]);
				int slots = BBSystemHelper.intFromHashObject(item["slots"]);
				// Roll entries skip the book lookup and are built directly with type "roll" and no
				// slots.
				if (item["type"] as string=="roll") {
					BBInventoryItem newItem = new BBInventoryItem(gameID, "roll", gameID, qty, 0);
					this.pickupItem(newItem);
				} else {
					this.pickupItemWithID(gameID, qty, slots);
				}
			}
		}
		foreach (Hashtable stashedItem in stashed) {
			string gameID = stashedItem["gameID"] as string;
			int qty = BBSystemHelper.intFromHashObject(stashedItem["qty"]);
			int slots = BBSystemHelper.intFromHashObject(stashedItem["slots"]);
			this.pickupItemWithID(gameID, qty, slots);
		}
		
		// These four permission flags are granted to every converted character.
		this.pickupItemWithID("canUseBackButton", 1, 0);
		this.pickupItemWithID("canUseFreeChoiceButton", 1, 0);
		this.pickupItemWithID("canUseHealButton", 1, 0);
		this.pickupItemWithID("canHaveUnlimitedBookmarks", 1, 0);
	}
	
	public void setNovice() {
		this.pickupItemWithID("DifficultyLevelNovice", 1);
	}

	public void setBookworm() {
		this.pickupItemWithID("DifficultyLevelBookworm", 1);
	}

	public void setClassic() {
		this.pickupItemWithID("DifficultyLevelClassic", 1);
	}

	/// <summary>
	/// A character counts as new until it carries CharacterFullyCreated with a quantity above zero.
	/// </summary>
	public bool isNewPlayer() {
		return !this.carryingItem("CharacterFullyCreated");
	}
	public void die() {
		this.pickupItemWithID("BBCharacterIsDead", 1);
	}
	public bool isDead() {
		return this.carryingItem("BBCharacterIsDead");
	}
	/// <summary>
	/// The order matters: the purge and applySection both call recentlyVisitedSection, so the visit
	/// record and currentSectionID must only change after them; re-entering the current section
	/// skips the purge and the meta entries and just adds another visit.
	/// </summary>
	public void modifyWithSection(BBSection section) {
		if (this.book==null) {
			Debug.Log("BOOK IS NULL IN MODIFY SECTION! please set the book to something thanks!");
			return;
		}

		this.purgeTemporaryItems(section.sectionID);
		if (!this.didUpdateItems) {
			this.updateItems();
		}
		this.applySection(section);
		this.visitSection(section.sectionID);
		this.currentSectionID = section.sectionID;
		this.refreshStats();
		BBNotificationServer.instance.postNotification("BBCharacterDidUpdate");
	}

	private void updateItems() {
		if (this.didUpdateItems) {
			return;
		}
		this.didUpdateItems=true;
		foreach (string key in this.inventory.Keys) {
			BBInventoryItem item = this.inventory[key] as BBInventoryItem;
			// Each item re-reads its data from the book once per character instance.
			item.updateWithBook(this.book);
		}
	}
 
	/// <summary>
	/// A repeat of the current section only records another visit; otherwise each meta entry runs
	/// in list order.
	/// </summary>
	private void applySection(BBSection theSection) {
		if (this.recentlyVisitedSection(theSection.sectionID)) {
			this.visitSection(theSection.sectionID);
			return;
		}

		// Each "filter" entry replaces this flag, so it governs every later entry until the next
		// filter: with [filter→true, pickup A, filter→false, pickup B], A is skipped and B is
		// picked up.
		bool filtered = false;
		foreach (Hashtable meta in theSection.metaList) {
			string type = meta["type"] as string;
			if (type=="filter") {
				filtered = BBConfigManager.checkFilter(meta);
			} else {

			// Filter entries themselves never reach this check because they take the first branch.
			if (filtered) continue;
			
			if (type=="mapPosition") {
				this.mapPosition = meta["value"] as string;
				Debug.Log("MP2:" + this.mapPosition);
			} else if (type=="pickup") {
				this.handleRaw(meta["value"] as Hashtable, true);
			} else if (type=="drop") {
				this.handleRaw(meta["value"] as Hashtable, false);
			} else if (type=="plus") {
				// plus and minus move quantity equal to another item's quantity; see modItem.
				this.modItem(meta["value"] as Hashtable, 1);
			} else if (type=="minus") {
				this.modItem(meta["value"] as Hashtable, -1);
			} else if (type=="gameEngineCommand") {
				this.handleCommand(meta["value"] as string);
			} else if (type=="stash") {
				this.stash();
			} else if (type=="unstash") {
				this.unstash();
			} else if (type=="superStash") {
				this.superStash();
			} else if (type=="superUnstash") {
				this.superUnstash();
			}
			}	
		}
	}

	/// <summary>
	/// Reads gameID and modifierID from raw and picks up or drops gameID by the modifier item's
	/// quantity: with modifier "Gold" at 5 and modifier 1, the item gains 5; with a missing
	/// modifier nothing happens.
	/// </summary>
	public void modItem(Hashtable raw, int modifier) {
		string itemGameID = raw["gameID"] as string;
		string modifierGameID = raw["modifierID"] as string;
		BBInventoryItem modifierItem = this.inventoryItem(modifierGameID);
		if (modifierItem==null) {
			return;
		}
		if (modifier<0) {
			this.dropItemWithID(itemGameID, modifierItem.quantity, 0);
		} else {
			this.pickupItemWithID(itemGameID, modifierItem.quantity, 0);
		}

	}
	/// <summary>
	/// qty is parsed from the string form of the value, so a missing or non-numeric qty makes
	/// int.Parse throw FormatException.
	/// </summary>
	public void handleRaw(Hashtable raw, bool pickup) {
		string gameID = raw["gameID"] as string;
		int qty = int.Parse(string.Empty + raw["qty"]);
		int slots = BBSystemHelper.intFromHashObject(raw["slots"]);
		if (pickup) {
			this.pickupItemWithID(gameID, qty, slots);
		} else {
			this.dropItemWithID(gameID, qty, slots);
		}
	}

	/// <summary>
	/// PlayerPrefs holds a comma-separated list of persistent gameIDs; each one not already in the
	/// inventory is picked up with quantity 1.
	/// </summary>
	private void loadPersistentItems() {
		string persistentKey = PlayerPrefs.GetString("BBPERSISTENT_DEFAULT_KEY", string.Empty);
		if (persistentKey==null || persistentKey.Length<1) {
			return;
		}
		string[] persistentItems = persistentKey.Split(","[0]);
		foreach (string itemID in persistentItems) {
			BBInventoryItem inventoryItem = this.inventoryItem(itemID);
			if (inventoryItem!=null) continue;
			this.pickupItemWithID(itemID, 1);
		}
	}

	/// <summary>
	/// Persistent items are merged into the PlayerPrefs list through a Hashtable to drop
	/// duplicates, so the saved order follows Hashtable enumeration, not insertion order.
	/// </summary>
	public void pickupItem(BBInventoryItem item) {
		if (item.type=="persistent") {
			string persistentKey = PlayerPrefs.GetString("BBPERSISTENT_DEFAULT_KEY", string.Empty);
			string[] persistentItems = persistentKey.Split(","[0]);
			Hashtable localPersistentHash = new Hashtable();
			foreach (string theItem in persistentItems) {
				localPersistentHash[theItem] = theItem;
			}
			localPersistentHash[item.gameID] = item.gameID;
			string savePersistentKey = string.Empty;
			foreach (string keyItem in localPersistentHash.Values) {
				if (savePersistentKey.Length>0) {
					savePersistentKey = savePersistentKey + "," + keyItem;
				} else {
					savePersistentKey = keyItem;
				}
			}
			PlayerPrefs.SetString("BBPERSISTENT_DEFAULT_KEY", savePersistentKey);
		}
		if (BBAchievementController.instance!=null) {
			// The achievement check sees the incoming item before it is merged into the inventory.
			BBAchievementController.instance.didPickup(item, this);
		}
		BBInventoryItem existingItem = this.inventoryItem(item.gameID);
		// On a duplicate gameID the stored item absorbs the new quantity and slots through
		// incrementItem; the incoming object is discarded and the stored pickupOrder is kept.
		if (existingItem!=null) {
			this.incrementItem(item);
			return;
		}
		item.pickupOrder = this.pickupIndex++;
		this.inventory[item.gameID] = item;
	}

	/// <summary>
	/// Does nothing unless the item is present with a quantity above zero.
	/// </summary>
	public void dropItem(BBInventoryItem item) {
		if (!this.carryingItem(item.gameID)) {
			return;
		}
		this.decrementItem(item);
	}

	public void pickupItemWithID(string itemID, int quantity) {
		this.pickupItemWithID(itemID, quantity, 0);
	}

	/// <summary>
	/// Ad hoc items use the gameID as their name and the type "hidden".
	/// </summary>
	public void pickupAdHocItemWithID(string gameID, int quantity, int slots) {
		BBInventoryItem item = new BBInventoryItem(gameID, "hidden", gameID, quantity, slots);
		this.pickupItem(item);
	}


	/// <summary>
	/// Resolves gameID through the book and builds the item from the book's type, name and gameID;
	/// a null book or unknown ID falls back to an ad hoc item.
	/// </summary>
	public void pickupItemWithID(string gameID, int quantity, int slots) {
		Debug.Log("pickupItemWithID: " + gameID);
		if (book==null) {
			Debug.Log("NO BOOK ASSIGNED TO CHARACTER");
			this.pickupAdHocItemWithID(gameID, quantity, slots);
			return;
		}
		if (gameID==null) {
			Debug.Log("NO GAMEID TO PICKUP");
			return;
		}

		Hashtable hash = this.book.gameObjectWithID(gameID);
		if (hash==null) {
			Debug.Log("CANNOT FIND GAME ID: " + gameID + ", creating AdHoc Item");
			this.pickupAdHocItemWithID(gameID, quantity, slots);
			return;
		}
		string type = hash["type"] as string;
		string name = hash["name"] as string;
		// The book's gameID replaces the argument, so the inventory key is always the book's form
		// of the ID.
		gameID = hash["gameID"] as string;
		BBInventoryItem item = new BBInventoryItem(gameID, type, name, quantity, slots);
		item.updateWithBook(this.book);
		this.pickupItem(item);
	}
	
	public void dropItemWithID(string itemID, int quantity) {
		this.dropItemWithID(itemID, quantity, 0);
	}
	
	/// <summary>
	/// Unknown IDs are ignored; the temporary item only carries quantity and slots into
	/// decrementItem, keyed by the argument as given.
	/// </summary>
	public void dropItemWithID(string gameID, int quantity, int slots) {
		Hashtable hash = this.book.gameObjectWithID(gameID);
		if (hash==null) {
			return;
		}
		string type = hash["type"] as string;
		string name = hash["name"] as string;
		BBInventoryItem item = new BBInventoryItem(gameID, type, name, quantity, slots);
		this.dropItem(item);
	}

	/// <summary>
	/// Special cases run and "&lt;gameID&gt;_used" gains 1 even if the item is not carried; only a
	/// carried item grants bonusValue of bonusID and, when drop is set, loses one unit before the
	/// stats are rebuilt.
	/// </summary>
	public void useItem(BBInventoryItem item, bool drop=true) {
		Debug.Log("use item " + item.gameID);
		this.useItemSpecialCases(item);
		this.pickupItemWithID(item.gameID + "_used", 1);

		if (!this.carryingItem(item.gameID)) {
			return;
		}
		Debug.Log("use item2 " + item.bonusID + " " + item.bonusValue);
		this.pickupItemWithID(item.bonusID, item.bonusValue);
		if (drop) {
			item.resetQuantity(item.quantity-1);
		}
		this.refreshStats();
	}
	/// <summary>
	/// Both IDs come from config: the fortune potion grants one of the configured max-luck item,
	/// and the luck spell adds its book "spellValue" to Luck, parsed with int.Parse.
	/// </summary>
	public void useItemSpecialCases(BBInventoryItem item) {
		string luckPotionID = BBConfigManager.instance.stringForKey("ff potion of fortune gameID");
		string luckSpellID = BBConfigManager.instance.stringForKey("ff luck spell game ID");
		if (luckPotionID!=null && luckPotionID==item.gameID) {
			string maxLuckID = BBConfigManager.instance.stringForKey("ff potion of fortune max luck gameID");
			this.pickupItemWithID(maxLuckID, 1);
		}
		Debug.Log("luckSpellID: " + luckSpellID + " / " + item.gameID);
		if (luckSpellID!=null && luckSpellID==item.gameID) {
			Hashtable spellMeta = this.book.gameObjectWithID(item.gameID);
			int amt = int.Parse(spellMeta["spellValue"] as string);
			Debug.Log("Amount:" + spellMeta["spellValue"]);
			this.pickupItemWithID("Luck", amt);
		}
	}
	
	/// <summary>
	/// Skipped when re-entering the current section, so temporary items survive a revisit.
	/// </summary>
	public void purgeTemporaryItems(int sectionID) {
		if (this.recentlyVisitedSection(sectionID)) {
			return;
		}
		// Keys are collected first because removing from a Hashtable while enumerating it throws
		// InvalidOperationException.
		ArrayList keys = new ArrayList();
		foreach (string key in this.inventory.Keys) {
			BBInventoryItem item = this.inventory[key] as BBInventoryItem;
			if (this.tempTypes.Contains(item.type)) {
				keys.Add(key);
			}
		}
		foreach (string key in keys) {
			this.inventory.Remove(key);
		}
	}

	/// <summary>
	/// Moves every inventory item whose type is in superStashTypes, replacing any entry already
	/// stashed under the same key.
	/// </summary>
	public void superStash() {
		ArrayList keys = new ArrayList();
		foreach (string key in this.inventory.Keys) {
			BBInventoryItem item = this.inventory[key] as BBInventoryItem;
			if (this.superStashTypes.Contains(item.type)) {
				keys.Add(key);
			}
		}
		foreach (string key in keys) {
			BBInventoryItem item = this.inventory[key] as BBInventoryItem;
			this.superStashedInventory[key] = item;
			this.inventory.Remove(key);
		}
	}

	/// <summary>
	/// Restored items overwrite inventory entries with the same gameID, so anything picked up under
	/// that ID while stashed is replaced by the stashed version.
	/// </summary>
	public void superUnstash() {
		foreach (string key in this.superStashedInventory.Keys) {
			this.inventory[key] = this.superStashedInventory[key];
		}
		// Cleared after the loop because the table cannot change while it is enumerated.
		this.superStashedInventory.Clear();
	}
	
	/// <summary>
	/// Same collect-then-move pattern as superStash, using stashTypes.
	/// </summary>
	public void stash() {
		ArrayList keys = new ArrayList();
		foreach (string key in this.inventory.Keys) {
			BBInventoryItem item = this.inventory[key] as BBInventoryItem;
			if (this.stashTypes.Contains(item.type)) {
				keys.Add(key);
			}
		}
		foreach (string key in keys) {
			BBInventoryItem item = this.inventory[key] as BBInventoryItem;
			this.stashedInventory[key] = item;
			this.inventory.Remove(key);
		}
	}

	/// <summary>
	/// Same overwrite behaviour as superUnstash.
	/// </summary>
	public void unstash() {
		foreach (string key in this.stashedInventory.Keys) {
			this.inventory[key] = this.stashedInventory[key];
		}
		this.stashedInventory.Clear();
	}
	public ArrayList bookmarks() {
		ArrayList bookmarks = new ArrayList();
		foreach (BBInventoryItem item in this.inventory.Values) {
			if (item.type=="bookmark") {
				bookmarks.Add(item);
			}
		}
		return bookmarks;
	}
	/// <summary>
	/// Removal goes through the separate list returned by bookmarks, so the inventory is not
	/// modified while being enumerated.
	/// </summary>
	public void clearBookmarks() {
		ArrayList bookmarks = this.bookmarks();
		foreach (BBInventoryItem item in bookmarks) {
			this.inventory.Remove(item.gameID);
		}
	}
	/// <summary>
	/// Clears every equipped flag, takes the highest-stat item for each equip type plus all
	/// bonusItems (the set drops duplicates), and flags them equipped; ailment and perk items are
	/// returned but left unflagged. Its results depend on the typeMap and bonusItems from the last
	/// buildTypeMap.
	/// </summary>
	public ArrayList equippedItems() {
		foreach (BBInventoryItem item in this.inventory.Values) {
			item.equipped = false;
		}
		BBMutableSet statsToIncrement = new BBMutableSet();
		foreach (string itemType in this.equipTypes) {
			BBInventoryItem newItem = this.bestStatOfType(itemType);
			if (newItem!=null) {
				statsToIncrement.Add(newItem);
			}
		}
		statsToIncrement.AddItemsFromArrayList(this.bonusItems);
		foreach (BBInventoryItem item in statsToIncrement.AllItems()) {
			if (item.type=="ailment") continue;
			if (item.type=="perk") continue;
			item.equipped = true;
		}
		return statsToIncrement.AllItems();
	}
	/// <summary>
	/// Returns the live list, not a copy.
	/// </summary>
	public ArrayList __bonusItems() {
		return this.bonusItems;
	}
	/// <summary>
	/// Overwrites the target stat with statValue and never sets it below 1: a sword with statID
	/// "Skill" and statValue 9 sets Skill to 9; when several equipped items target one stat, the
	/// last one applied wins.
	/// </summary>
	public void applyStatForItem(BBInventoryItem item) {
		if (item.statID!=null && item.quantity>0) {
			BBInventoryItem inventoryItem = this.inventoryItem(item.statID);
			if (inventoryItem==null) {
				Debug.Log("CANNOT FIND STAT: " + item.statID);
				return;
			}
				inventoryItem.quantity = item.statValue;
				if (inventoryItem.quantity <= 0) {
					inventoryItem.quantity = 1;
				}
		}
	}
	/// <summary>
	/// Adds bonusValue × the item's quantity: a bonus of 2 on a stack of 3 adds 6; the result is
	/// floored at 0, and in GA-style inventories the attack, ranged and defend stats are floored at
	/// 1.
	/// </summary>
	public void applyBonusForItem(BBInventoryItem item) {
		if (item.bonusID!=null && item.quantity>0) {
			BBInventoryItem inventoryItem = this.inventoryItem(item.bonusID);
				inventoryItem.quantity += (item.bonusValue * item.quantity);
				if (inventoryItem.quantity <= 0) {
					inventoryItem.quantity = 0;
				}
				if (BBConfigManager.instance.boolForKey("GAStyleInventory")) {
					if (inventoryItem.quantity==0 && inventoryItem.type=="attackStat") {
						inventoryItem.quantity = 1;
					}
					if (inventoryItem.quantity==0 && inventoryItem.type=="rangedAttackStat") {
						inventoryItem.quantity = 1;
					}
					if (inventoryItem.quantity==0 && inventoryItem.type=="defendStat") {
						inventoryItem.quantity = 1;
					}
				}
		}
	}
	/// <summary>
	/// Bonuses are reset and the type map rebuilt before anything is read; in GA-style inventories
	/// the best attack, defend and ranged stats start at 1, stat overwrites are applied before
	/// bonuses so bonuses add on top, and attack and defend are finally capped at their slots
	/// (quantity 6 with slots 4 becomes 4).
	/// </summary>
	public void refreshStats() {
		foreach (BBInventoryItem item in this.inventory.Values) {
			item.setNoBonus();
		}
		this.buildTypeMap();
		BBInventoryItem attackStat=null;
		BBInventoryItem defendStat=null;
		BBInventoryItem rangedAttackStat=null;
		if (BBConfigManager.instance.boolForKey("GAStyleInventory")) {
			attackStat = this.bestStatOfType("attackStat");
			if (attackStat!=null) {
				attackStat.quantity = 1;
			}
			defendStat = this.bestStatOfType("defendStat");
			if (defendStat!=null) {
				defendStat.quantity = 1;
			}
			rangedAttackStat = this.bestStatOfType("rangedAttackStat");
			if (rangedAttackStat!=null) {
				rangedAttackStat.quantity = 1;
			}
		}

		ArrayList items = this.equippedItems();
		foreach (BBInventoryItem item in items) {
			if (item.statValue!=0) {
				this.applyStatForItem(item);
			}
		}
		foreach (BBInventoryItem item in items) {
			if (item.bonusValue!=0) {
				this.applyBonusForItem(item);
			}
		}

		if (attackStat!=null && attackStat.quantity>attackStat.slots) {
			attackStat.quantity = attackStat.slots;
		}

		if (defendStat!=null && defendStat.quantity>defendStat.slots) {
			defendStat.quantity = defendStat.slots;
		}
	}
	/// <summary>
	/// Calling this recomputes every equipped flag; when nothing matches, melee, armour and ranged
	/// get a configured placeholder item that is not added to the inventory.
	/// </summary>
	public BBInventoryItem equippedItemOfType(string itemType) {
		ArrayList equipped = this.equippedItems();
		foreach (BBInventoryItem item in equipped) {
			if (item.type==itemType) {
				return item;
			}
		}
		if (itemType=="melee") {
			string noWeapon = BBConfigManager.instance.stringForKey("default no weapon");
			return new BBInventoryItem(noWeapon, "melee", noWeapon, 1, 0);
		}
		if (itemType=="armour") {
			string noArmour = BBConfigManager.instance.stringForKey("default no armour");
			return new BBInventoryItem(noArmour, "melee", noArmour, 1, 0);
		}
		if (itemType=="rangedAttackStat") {
			string noRanged = BBConfigManager.instance.stringForKey("default no ranged");
			return new BBInventoryItem(noRanged, "rangedAttackStat", noRanged, 1, 0);
		}
		
		return null;
	}
	/// <summary>
	/// Results are concatenated in the order of the given types.
	/// </summary>
	public List<BBInventoryItem> allItemsWithTypes(List<string> types) {
		List<BBInventoryItem> items = new List<BBInventoryItem>();
		foreach (string type in types) {
			List<BBInventoryItem> itemsOfType = this.allItemsOfType(type);
			if (itemsOfType!=null && itemsOfType.Count>0) {
				items.AddRange(itemsOfType);
			}
		}
		return items;
	}
	/// <summary>
	/// With a non-empty typeMap only non-zero items from the map are returned; otherwise the
	/// inventory is scanned and zero-quantity items are included.
	/// </summary>
	public List<BBInventoryItem> allItemsOfType(string itemType) {
		List<BBInventoryItem> items = new List<BBInventoryItem>();
		if (this.typeMap.Count>0) {
			if (this.typeMap[itemType] as ArrayList==null) {
				return items;
			}
			foreach (BBInventoryItem item in this.typeMap[itemType] as ArrayList) {
				if (item==null) continue;
				if (item.quantity==0) continue;
				items.Add(item);
			}
			return items;
		}
		foreach (string key in this.inventory.Keys) {
			BBInventoryItem item = this.inventory[key] as BBInventoryItem;
			if (item==null) {
				continue;
			}
			if (item.type==itemType) {
				items.Add(item);
			}
		}
		return items;
	}
	/// <summary>
	/// Sorts ascending by pickupOrder and takes the last entry.
	/// </summary>
	public BBInventoryItem mostRecentItemOfType(string itemType) {
		List<BBInventoryItem> itemsOfType = this.allItemsOfType(itemType);
		if (itemsOfType.Count==0) {
			return null;
		}
		itemsOfType.Sort(BBCharacter.compareItemsByPickupOrder);
		return itemsOfType[itemsOfType.Count-1];
	}
	/// <summary>
	/// Null items sort before all others.
	/// </summary>
	static int compareItemsByPickupOrder(BBInventoryItem a, BBInventoryItem b) {
		if (a==null) {
			if (b==null) {
				return 0;
			}
			return -1;
		}
		if (b==null) {
			return 1;
		}
		if (a.pickupOrder>b.pickupOrder) {
			return 1;
		}
		if (a.pickupOrder==b.pickupOrder) {
			return 0;
		}
		return -1;
	}
	/// <summary>
	/// lifeStat items are returned even at zero quantity; if the map has no usable match, the
	/// inventory scan returns the first item of that type in Hashtable enumeration order, whatever
	/// its quantity.
	/// </summary>
	public BBInventoryItem firstItemOfType(string itemType) {
		if (this.typeMap.Count>0 && this.typeMap[itemType]!=null) {
			foreach (BBInventoryItem item in this.typeMap[itemType] as ArrayList) {
				if (item==null) continue;
				if (item.type=="lifeStat") {
					return item;
				}
				if (item.quantity==0) continue;
				return item;
			}
		}
		foreach (string key in this.inventory.Keys) {
			BBInventoryItem item = this.inventory[key] as BBInventoryItem;
			if (item==null) {
				continue;
			}
			if (item.type=="lifeStat" && itemType=="lifeStat") {
				return item;
			}
			if (item.type==itemType) {
				return item;
			}
		}
		return null;
	}
	/// <summary>
	/// Zero-quantity items stay out of both collections; equip-type items are left out of
	/// bonusItems because equippedItems reaches them through bestStatOfType.
	/// </summary>
	private void buildTypeMap() {
		this.typeMap.Clear();
		this.bonusItems.Clear();
		foreach (string key in this.inventory.Keys) {
			BBInventoryItem item = this.inventory[key] as BBInventoryItem;
			if (item==null) {
				continue;
			}
			if (item.quantity==0) {
				continue;
			}
			if (this.typeMap[item.type]==null) {
				this.typeMap[item.type] = new ArrayList();
			}
			(this.typeMap[item.type] as ArrayList).Add(item);
			if (item.bonusValue!=0) {
				if (this.equipTypes.Contains(item.type)) {
					continue;
				}
				if (item.type=="healing" || item.type=="buff") {
					continue;
				}
				if (item.bonusValue!=0) {
					this.bonusItems.Add(item);
				}
			}
		}
	}
	/// <summary>
	/// Starting at -1 means only items with statValue 0 or more can win, and ties keep the first
	/// item seen: statValues 2, 5, 5 pick the first 5.
	/// </summary>
	public BBInventoryItem bestStatOfType(string itemType) {
		int iLevel = -1;
		BBInventoryItem bestSoFar = null;
		if (this.typeMap.Count>0) {
			ArrayList itemsOfType = this.typeMap[itemType] as ArrayList;
			if (itemsOfType == null) {
				return bestSoFar;
			}
			foreach (BBInventoryItem item in itemsOfType) {
				if (item==null) continue;
				if (item.quantity==0) continue;
				if (iLevel < item.statValue) {
					iLevel = item.statValue;
					bestSoFar = item;
				}
			}
			return bestSoFar;
		}
		foreach (string key in this.inventory.Keys) {
			BBInventoryItem item = this.inventory[key] as BBInventoryItem;
			if (item==null) {
				continue;
			}
			if (item.quantity==0) {
				continue;
			}
			if (item.type==itemType) {
				if (iLevel < item.statValue) {
					iLevel = item.statValue;
					bestSoFar = item;
				}
			}
		}
		return bestSoFar;
	}
	
	/// <summary>
	/// Section 12 gives the key "_sv12", used both as the item's gameID and its name.
	/// </summary>
	public string visitedSectionKey(int sectionID) {
		return "_sv" + sectionID;
	}
	
	public bool visitedSection(int sectionID) {
		return this.carryingItem(this.visitedSectionKey(sectionID));
	}

	/// <summary>
	/// New characters start with currentSectionID 1, so section 1 instead checks whether the last
	/// section item picked up is "_sv1"; after visiting 1, 2, then 1 again, "_sv1" keeps pickup
	/// order 0 and "_sv2" is newest, so section 1 counts as not recently visited.
	/// </summary>
	public bool recentlyVisitedSection(int sectionID) {
		if (sectionID==1) {
			BBInventoryItem last = this.mostRecentItemOfType("section");
			if (last==null) {
				return false;
			}
			if (last.name==this.visitedSectionKey(sectionID)) {
				return true;
			}
			return false;
		}
		if (this.currentSectionID==sectionID) {
			return true;
		}
		return false;
	}
	
	public void setName(string newName) {
		BBInventoryItem item = new BBInventoryItem("playerName", "playerName", newName, 1, 0);
		this.pickupItem(item);
	}

	/// <summary>
	/// Falls back to the configured default name when no playerName item exists.
	/// </summary>
	public string name() {
		BBInventoryItem item = this.mostRecentItemOfType("playerName");
		if (item==null) {
			return BBConfigManager.instance.stringForKey("default name");
		}
		return item.name;
	}
	
	/// <summary>
	/// Each visit adds 1 to the "_sv&lt;id&gt;" item through the normal pickup and stacking path.
	/// </summary>
	public void visitSection(int sectionID) {
		string key = this.visitedSectionKey(sectionID);
		BBInventoryItem item = new BBInventoryItem(key, "section", key, 1, 0);
		this.pickupItem(item);
	}
	
	public BBInventoryItem inventoryItem(string gameID) {
		if (gameID==null) {
			return null;
		}
		// The null check matters because Hashtable throws ArgumentNullException for a null key.
		return this.inventory[gameID] as BBInventoryItem;
	}
	
	/// <summary>
	/// Present items with quantity zero or below count as not carried.
	/// </summary>
	public bool carryingItem(string gameID) {
		BBInventoryItem item = this.inventoryItem(gameID);
		if (item==null) {
			return false;
		} else if (item.quantity<=0) {
			return false;
		}
		return true;
	}
	
	public int inventoryItemQuantity(string gameID) {
		BBInventoryItem item = this.inventoryItem(gameID);
		if (item==null) {
			return 0;
		}
		return item.quantity;
	}
	/// <summary>
	/// Adds onto preBonusQuantity, so equipment bonuses are not folded into the stored count; slots
	/// accumulate, then the result is capped by slots when above 0 and by the "max_&lt;gameID&gt;"
	/// item's quantity when above 0: 3 + 4 = 7 with max_Gold at 5 gives 5.
	/// </summary>
	public void incrementItem(BBInventoryItem newItem) {
		BBInventoryItem item = this.inventory[newItem.gameID] as BBInventoryItem;
		int newQuantity = item.preBonusQuantity + newItem.quantity;
		item.slots = item.slots + newItem.slots;
		if (item.slots>0 && newQuantity>item.slots) {
			newQuantity = item.slots;
		}
		string maxItemGameID = this.maxItemGameIDforGameID(newItem.gameID);
		int maxItemValue = this.inventoryItemQuantity(maxItemGameID);
		Debug.Log("MAX COUNT:" + maxItemValue + " / " + newItem.gameID);
		if (maxItemValue>0 && newQuantity>maxItemValue) {
			newQuantity = maxItemValue;
		}
		item.resetQuantity(newQuantity);
	}
	public string maxItemGameIDforGameID(string gameID) {
		return "max_" + gameID;
	}
	/// <summary>
	/// Subtracts from preBonusQuantity, applies the slots cap, floors at 0, then raises to the
	/// "min_&lt;gameID&gt;" quantity when that is above 0: 4 − 6 = −2 becomes 0, then 1 with min_X
	/// at 1.
	/// </summary>
	public void decrementItem(BBInventoryItem newItem) {
		BBInventoryItem item = this.inventory[newItem.gameID] as BBInventoryItem;
		int newQuantity = item.preBonusQuantity - newItem.quantity;
		item.slots = item.slots - newItem.slots;
		if (item.slots>0 && newQuantity>item.slots) {
			newQuantity = item.slots;
		}
		if (newQuantity<0) {
			newQuantity=0;
		}
		string minItemGameID = this.minItemGameIDforGameID(newItem.gameID);
		int minItemValue = this.inventoryItemQuantity(minItemGameID);
		if (minItemValue>0 && newQuantity<minItemValue) {
			newQuantity = minItemValue;
		}
		item.resetQuantity(newQuantity);
	}
	public string minItemGameIDforGameID(string gameID) {
		return "min_" + gameID;
	}
	public void dumpInventory() {
		string equippedStr = string.Empty;
		foreach (string key in this.inventory.Keys) {
			BBInventoryItem item = this.inventory[key] as BBInventoryItem;
			if (item==null) {
				continue;
			}
			if (item.equipped) {
				equippedStr = "(EQUIPPED)";
			} else {
				equippedStr = string.Empty;
			}
			Debug.Log("-->" + item.inventoryDescription() + equippedStr + " (" + item.pickupOrder + ")");
			
		}
	}
	/// <summary>
	/// Linear search returning the position or -1; a null list also gives -1.
	/// </summary>
	public int indexOfItem(string item, string[] itemList) {
		int location = 0;
		if (itemList==null) {
			return -1;
		}
		foreach (string thisItem in itemList) {
			if (thisItem==item) {
				return location;
			}
			location++;
		}
		return -1;
	}
	/// <summary>
	/// Scores damage items by diceValue × 6 + baseValue (2 dice and base 1 score 13) and keeps the
	/// strict best, so ties keep the earlier item; BoneSword is returned as soon as it is reached
	/// with non-zero quantity.
	/// </summary>
	public BBInventoryItem bestDamage() {
		string[] ids = BBConfigManager.instance.stringArrayForKey("damageIDsThatRequireAmmo");
		string[] amos = BBConfigManager.instance.stringArrayForKey("damageAmmo");
		int iLevel = -100;
		BBInventoryItem bestSoFar = null;
		foreach (string key in this.inventory.Keys) {
			BBInventoryItem item = this.inventory[key] as BBInventoryItem;
			if (item==null) {
				continue;
			}
			if (item.quantity==0) {
				continue;
			}
			if (item.type=="damage") {
				if (item.gameID=="BoneSword") {
					return item;
				}
				int dmg = (item.diceValue*6)+item.baseValue;
				if (dmg>iLevel) {
					int index = this.indexOfItem(item.gameID, ids);
					// IDs listed in damageIDsThatRequireAmmo need at least one unit of the ammo ID
					// at the same index in damageAmmo.
					if (index>=0) {
						string ammo = amos[index];
						if (this.inventoryItemQuantity(ammo)<1) {
							continue;
						}
					}
					bestSoFar = item;
					iLevel = dmg;
				}
			}
		}
		return bestSoFar;
	}
	public void handleCommand(string raw) {
		BBGameEngineCommand.handleCommand(raw);
	}
	/// <summary>
	/// True with the unlimited-bookmarks flag or a positive bookmark count stored in PlayerPrefs.
	/// </summary>
	public bool hasBookmarks() {
		if (this.inventoryItemQuantity("canHaveUnlimitedBookmarks")>0) {
			return true;
		}
		if (PlayerPrefs.GetInt("BBUnusedBookmarkCount", 0)>0) {
			return true;
		}
		return false;
	}
	/// <summary>
	/// Counts distinct section items, including any at quantity zero, so visiting 1, 2, then 1
	/// again gives 2.
	/// </summary>
	public int stepNumber() {
		int currentStep = 0;
		foreach (BBInventoryItem item in this.inventory.Values) {
			if (item.type=="section") {
				currentStep++;
			}
		}
		return currentStep;
	}
}
