/*
 * Holds one inventory entry's ID, numbers and flags. archiveRepresentation and the Hashtable
 * constructor round-trip it using identical keys. updateWithBook overlays values from the book's
 * record. The shorter constructors chain into the five-argument one, whose resetQuantity call
 * starts quantity and preBonusQuantity equal.
 */
using System.Collections;

/// <summary>
/// One inventory entry. quantity is the effective value that stats and bonuses write into;
/// preBonusQuantity is the base that setNoBonus restores and resetQuantity sets.
/// </summary>
public class BBInventoryItem
{
	public string gameID;
	public string type;
	public string name;
	public int quantity;
	public int preBonusQuantity;
	public int slots;
	public int pickupOrder;
	public int damageModifier;
	public string statID;
	public int statValue;
	public int attackValue;
	public int defendValue;
	public int baseValue;
	public int diceValue;
	public string bonusID;
	public int bonusValue;
	public bool equipped;

	public BBInventoryItem(string gameID, string type, string name, int quantity, int slots)
	{
		this.gameID = gameID;
		this.type = type;
		this.name = name;
		this.slots = slots;
		// Sets quantity and preBonusQuantity together, so a new item starts with no bonus applied.
		resetQuantity(quantity);
	}

	public BBInventoryItem(string gameID, string type, string name, int quantity) : this(gameID, type, name, quantity, 0) {}

	/// <summary>
	/// Defaults to quantity 1 and 0 slots.
	/// </summary>
	public BBInventoryItem(string gameID, string type, string name) : this(gameID, type, name, 1, 0) {}

	public BBInventoryItem(Hashtable archive)
	{
		gameID = archive["gameID"] as string;
		type = archive["type"] as string;
		name = archive["name"] as string;
		quantity = BBSystemHelper.intFromHashObject(archive["quantity"]);
		preBonusQuantity = BBSystemHelper.intFromHashObject(archive["preBonusQuantity"]);
		slots = BBSystemHelper.intFromHashObject(archive["slots"]);
		pickupOrder = BBSystemHelper.intFromHashObject(archive["pickupOrder"]);
		damageModifier = BBSystemHelper.intFromHashObject(archive["damageModifier"]);
		statID = archive["statID"] as string;
		statValue = BBSystemHelper.intFromHashObject(archive["statValue"]);
		attackValue = BBSystemHelper.intFromHashObject(archive["attackValue"]);
		defendValue = BBSystemHelper.intFromHashObject(archive["defendValue"]);
		baseValue = BBSystemHelper.intFromHashObject(archive["baseValue"]);
		diceValue = BBSystemHelper.intFromHashObject(archive["diceValue"]);
		bonusID = archive["bonusID"] as string;
		bonusValue = BBSystemHelper.intFromHashObject(archive["bonusValue"]);
		// Only a stored bool true gives true; a missing key or any other type gives false.
		equipped = archive["equipped"] is bool && (bool)archive["equipped"];
	}

	public Hashtable archiveRepresentation()
	{
		Hashtable hash = new Hashtable();
		hash["gameID"] = gameID;
		hash["type"] = type;
		hash["name"] = name;
		hash["quantity"] = quantity;
		hash["preBonusQuantity"] = preBonusQuantity;
		hash["slots"] = slots;
		hash["pickupOrder"] = pickupOrder;
		hash["damageModifier"] = damageModifier;
		hash["statID"] = statID;
		hash["statValue"] = statValue;
		hash["attackValue"] = attackValue;
		hash["defendValue"] = defendValue;
		hash["baseValue"] = baseValue;
		hash["diceValue"] = diceValue;
		hash["bonusID"] = bonusID;
		hash["bonusValue"] = bonusValue;
		hash["equipped"] = equipped;
		return hash;
	}

	public BBInventoryItem deepCopy()
	{
		// Every field is a value type or a string, and strings are immutable. The shallow clone
		// therefore shares nothing the copy could change in the original.
		return (BBInventoryItem)MemberwiseClone();
	}

	public void resetQuantity(int newQuantity)
	{
		preBonusQuantity = newQuantity;
		quantity = newQuantity;
	}

	public void setNoBonus()
	{
		// Drops whatever stats or bonuses wrote into quantity and goes back to the base, e.g. 5
		// boosted to 7 returns to 5.
		quantity = preBonusQuantity;
	}

	/// <summary>
	/// Refreshes type, name and the stat, bonus and damage fields from the book record; an item
	/// the book does not know keeps its fields. BBCharacter.pickupItemWithID fills new items here.
	/// </summary>
	public void updateWithBook(BBBook book)
	{
		Hashtable hash = book.gameObjectWithID(gameID);
		if (hash == null) {
			return;
		}
		// type and name are always overwritten, becoming null if the record lacks them or holds a
		// non-string.
		this.type = hash["type"] as string;
		this.name = hash["name"] as string;
		this.damageModifier = BBSystemHelper.intFromHashObject(hash["damageModifier"]);
		if (hash["statID"]!=null) {
			this.statID = hash["statID"] as string;
			// Concatenating with string.Empty turns the boxed value into text for int.Parse. A
			// number read as 4.0 becomes "4" and parses, while 4.5 throws. If statID is present
			// but statValue is missing, the text is empty and int.Parse throws.
			this.statValue = int.Parse(string.Empty + hash["statValue"]);
		}
		if (hash["attackValue"]!=null) {
			this.attackValue = int.Parse(string.Empty + hash["attackValue"]);
		}
		if (hash["defendValue"]!=null) {
			this.defendValue = int.Parse(string.Empty + hash["defendValue"]);
		}
		// The book's keys are "base" and "dice", unlike the archive's "baseValue" and "diceValue".
		if (hash["base"]!=null) {
			this.baseValue = int.Parse(string.Empty + hash["base"]);
		}
		if (hash["dice"]!=null) {
			this.diceValue = int.Parse(string.Empty + hash["dice"]);
		}
		// Spell items never take a bonus from the book record.
		if (hash["bonusID"]!=null && hash["type"].ToString()!="spell") {
			this.bonusID = hash["bonusID"] as string;
			this.bonusValue = int.Parse(string.Empty + hash["bonusValue"]);
		} 
	}

	public string inventoryDescription()
	{
		// Quantity 3 gives "name x3"; quantity 0 still shows " x0".
		if (quantity == 1) {
			return name;
		}
		return name + " x" + quantity;
	}
}
