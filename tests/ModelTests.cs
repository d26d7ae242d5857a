/*
 * Unit tests for the engine's data model, checked without any scene: JSON decoding and encoding,
 * saving a character and building it again from the saved form, the stat refresh that adds item
 * bonuses, and building a section from decoded tokens. The character and section tests first call
 * TestWorld.services() so the shared config and notification singletons exist before any model
 * object is made.
 */
using System.Collections;
using Xunit;

public class ModelTests
{
	[Fact]
	public void JsonDecodesToEngineTypesAndEncodesBack()
	{
		// One input covers every JSON value kind: an object decodes to a Hashtable, an array to an
		// ArrayList, and the escaped quote inside the string must come back as a literal quote.
		Hashtable decoded = (Hashtable)BBJSONParser.JsonDecode("{\"a\":[1,\"x\\\"y\",true,null],\"b\":{\"c\":2.5}}");
		ArrayList list = (ArrayList)decoded["a"];
		// Numbers always decode as double, so the integer 1 compares as 1.0; an int here would
		// fail the comparison.
		Assert.Equal(1.0, list[0]);
		Assert.Equal("x\"y", list[1]);
		Assert.Equal(true, list[2]);
		Assert.Null(list[3]);
		Assert.Equal(2.5, ((Hashtable)decoded["b"])["c"]);

		// Encoding the decoded table and decoding it again must keep the escaped quote, which
		// shows the encoder escapes what the decoder reads.
		Hashtable again = (Hashtable)BBJSONParser.JsonDecode(BBJSONParser.JsonEncode(decoded));
		Assert.Equal("x\"y", ((ArrayList)again["a"])[1]);
		// An int put in comes back as a double, 7 becoming 7.0, so a round trip does not keep the
		// C# number type.
		Assert.Equal(7.0, BBJSONParser.JsonDecode(BBJSONParser.JsonEncode(7)));

		bool success;
		// Bad input gives null and sets the out flag to false instead of throwing.
		Assert.Null(BBJSONParser.JsonDecode("{bad", out success));
		Assert.False(success);
	}

	[Fact]
	public void SavedCharacterComesBackThroughJson()
	{
		TestWorld.services();
		BBCharacter character = new BBCharacter();
		character.pickupItem(new BBInventoryItem("Skill", "stat", "Skill", 7));
		character.pickupItem(new BBInventoryItem("Sword", "melee", "Sword", 1, 2));
		// Setting quantity on its own leaves preBonusQuantity at 7, so the two fields can be told
		// apart after loading.
		character.inventoryItem("Skill").quantity = 9;
		character.currentSectionID = 12;
		character.mapPosition = "village";

		// The archive is a plain Hashtable, so going through JSON shows it holds only types the
		// parser can write and read back.
		string saved = BBJSONParser.JsonEncode(character.archiveRepresentation());
		BBCharacter loaded = new BBCharacter((Hashtable)BBJSONParser.JsonDecode(saved));

		Assert.Equal(12, loaded.currentSectionID);
		Assert.Equal("village", loaded.mapPosition);
		// pickupIndex counts pickups, and pickupOrder starts at zero: the Skill item got order 0
		// and the Sword order 1, leaving the index at 2.
		Assert.Equal(2, loaded.pickupIndex);
		Assert.Equal(9, loaded.inventoryItemQuantity("Skill"));
		Assert.Equal(7, loaded.inventoryItem("Skill").preBonusQuantity);
		Assert.Equal(2, loaded.inventoryItem("Sword").slots);
		Assert.Equal(1, loaded.inventoryItem("Sword").pickupOrder);
		// deepCopy is checked on the original, not the loaded character.
		Assert.Equal("village", character.deepCopy().mapPosition);
	}

	[Fact]
	public void RefreshStatsAppliesBonusesOnTheBaseQuantity()
	{
		TestWorld.services();
		BBCharacter character = new BBCharacter();
		character.pickupItem(new BBInventoryItem("Skill", "stat", "Skill", 7));
		BBInventoryItem charm = new BBInventoryItem("Charm", "misc", "Charm", 1);
		charm.bonusID = "Skill";
		charm.bonusValue = 2;
		character.pickupItem(charm);
		BBInventoryItem sword = new BBInventoryItem("Sword", "melee", "Sword", 1);
		sword.statID = "Skill";
		sword.statValue = 10;
		character.pickupItem(sword);

		// Calling refresh twice must give the same result as once, so bonuses are worked out from
		// preBonusQuantity each time rather than added on top of the last result.
		character.refreshStats();
		character.refreshStats();
		Assert.Equal(12, character.inventoryItemQuantity("Skill"));
		Assert.Equal(7, character.inventoryItem("Skill").preBonusQuantity);
		Assert.True(sword.equipped);

		// Picking up one more Skill raises the shown value at once, from 7 before bonuses to 8,
		// without a refresh.
		character.pickupItemWithID("Skill", 1);
		Assert.Equal(8, character.inventoryItemQuantity("Skill"));
		character.dropItem(sword);
		character.refreshStats();
		// With the sword dropped, refresh gives the base 8 plus the charm's 2, which is 10.
		Assert.Equal(10, character.inventoryItemQuantity("Skill"));

		// A life stat at zero must not break the refresh, and no shield may appear as a result of
		// it.
		character.pickupItem(new BBInventoryItem("Stamina", "lifeStat", "Stamina", 0));
		character.refreshStats();
		Assert.Null(character.firstItemOfType("shield"));

		// The GA-style switch goes into the shared config singleton, so it stays set for any later
		// code that reads the same instance.
		BBConfigManager.instance.configuration["GAStyleInventory"] = "YES";
		character.pickupItem(new BBInventoryItem("Attack", "attackStat", "Attack", 1, 5));
		BBInventoryItem curse = new BBInventoryItem("Curse", "misc", "Curse", 1);
		curse.bonusID = "Attack";
		curse.bonusValue = -3;
		character.pickupItem(curse);
		character.refreshStats();
		// Under that style a -3 bonus on an Attack of 1 is expected to leave Attack at 1.
		Assert.Equal(1, character.inventoryItemQuantity("Attack"));
	}

	[Fact]
	public void SectionBuiltFromTokensExposesMetaAndLinks()
	{
		TestWorld.services();
		// One token of each kind is used; each one adds an entry to metaList, and only turnto,
		// roll and riddle add links.
		ArrayList tokens = (ArrayList)BBJSONParser.JsonDecode(@"[
			{""type"":""displayID"",""value"":40},
			{""type"":""text"",""value"":""A door.""},
			{""type"":""pickup"",""value"":{""gameID"":""Key"",""qty"":1}},
			{""type"":""image"",""value"":""door""},
			{""type"":""turnto"",""value"":{""link"":""Turn to 5"",""sectionID"":5}},
			{""type"":""roll"",""value"":{""link"":""Roll"",""gameID"":""r1"",""dice"":1}},
			{""type"":""riddle"",""value"":{""link"":""Answer"",""gameID"":""q"",""riddleAnswers"":""x"",""linkClass"":""BBHouseTortureRiddleLink""}}
		]");
		Hashtable map = new Hashtable();
		map["5"] = "77";
		// With randomized numbering turned on, a link to section 5 is shown with the number the
		// map gives for "5", here "77".
		UnityEngine.PlayerPrefs.SetInt("BBRandomizeSectionNumbersKey", 1);

		BBSection section = new BBSection(3, tokens, map);

		Assert.Equal(40, section.displayID);
		Assert.True(section.hasImage);
		Assert.Equal(7, section.metaList.Count);
		Assert.Equal(3, section.links.Count);
		// An exact type check, since the roll and riddle links may derive from BBStoryLink and
		// would pass an IsType-style check against it.
		Assert.Equal(typeof(BBStoryLink), section.links[0].GetType());
		// The link words split as "Turn", "to", "77", so index 2 holds the mapped number.
		Assert.Equal("77", ((BBStoryLink)section.links[0]).linkWords[2]);
		Assert.IsType<BBRollLink>(section.links[1]);
		// The riddle token names its link class, and the section makes a link of that class.
		Assert.IsType<BBHouseTortureRiddleLink>(section.links[2]);

		// Null tokens give a section with an empty meta list and no image rather than an
		// exception.
		BBSection empty = new BBSection(0, null, map);
		Assert.Empty(empty.metaList);
		Assert.False(empty.hasImage);
	}
}
