/*
 * Drives fights and item drops by pressing popup buttons by name, then checks popup texts, the
 * enemy panel, stats written back to the character, outcome items such as Fight40WIN or
 * Drop41DROP, and which section links are left open. Dice are made predictable by seeding the
 * random generator through DiceTests.seededDice just before the throw being checked. Skill is set
 * to 30 or 0 to steer who wins the rounds. Each test opens its own section through
 * DiceTests.openSection.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Fights and random drops with quick dice, played through the sample book's sections 40 to 43.
/// </summary>
public class CombatTests
{
	static string text(string name)
	{
		return TestWorld.text(name);
	}

	static void press(int button)
	{
		// Popup buttons are objects named AutoplayPopupButton_ plus their index, so press(0)
		// clicks the first one, which in these fights is the attack or continue button.
		Host.execute("AutoplayPopupButton_" + button + " OnClick");
	}

	/// <summary>
	/// Attacks until the popup shows that text.
	/// </summary>
	static void attackUntil(string popup)
	{
		// The loop stops at 20 presses, so a fight that never reaches the expected text ends in
		// the assertion below with the last popup shown instead of looping forever.
		for (int round = 0; round < 20 && text("PopupText") != popup; round++) {
			press(0);
		}
		Assert.Equal(popup, text("PopupText"));
	}

	static void assertOnlyOpenLink(string link)
	{
		// The first active link must carry that text, and no object answers to the #2 name these
		// tests use for a second active link, so it is the only one open.
		Assert.Equal(link, text("Autoplay_activeLink"));
		Assert.Null(Host.find("Autoplay_activeLink#2"));
	}

	[Fact]
	public void AWonFightAgainstTwoEnemiesWritesBackTheStaminaAndRecordsWin()
	{
		BBCharacter character = DiceTests.openSection(40);
		// With Skill 30 the player's attack is at least 30 + 2 = 32, while the Goblin's attack is
		// 5 plus two dice, at most 5 + 12 = 17, so each round here is a hit for the player.
		character.inventoryItem("Skill").resetQuantity(30);
		Host.execute("Autoplay_activeLink OnClick");
		Assert.Equal("You draw your sword and face your foe.", text("PopupText"));
		Assert.Equal("Goblin", text("EnemyName"));
		Assert.Equal("Orc", text("NextEnemyName"));

		// Four values come from one seed: per the asserts below, the first two are the player's
		// dice and the last two the enemy's, so dice 3, 4, 2, 6 would give a player attack of 37
		// and an enemy attack of 13.
		int[] dice = DiceTests.seededDice(4);
		press(0);
		Assert.Equal("You wound the Goblin.", text("PopupText"));
		Assert.Equal("2", text("EnemyStamina"));
		Assert.Equal("[" + dice[0] + "]", text("PlayerDie1"));
		Assert.Equal("[" + dice[3] + "]", text("EnemyDie2"));
		Assert.Equal("30 + " + (dice[0] + dice[1]) + " =", text("PlayerRollNumbers"));
		Assert.Equal("" + (30 + dice[0] + dice[1]), text("PlayerAttack"));
		Assert.Equal("" + (5 + dice[2] + dice[3]), text("EnemyAttack"));
		// The hit shows an EnemySlash effect that is removed again within half a second.
		Assert.NotNull(Host.find("EnemySlash"));
		Host.execute("wait 0.5");
		Assert.Null(Host.find("EnemySlash"));

		// The first call ends on the Goblin's defeat with the Orc taking over, the second on the
		// end of the whole fight.
		attackUntil("The Goblin falls. The Orc attacks!");
		attackUntil("You have won the fight.");
		Assert.Equal("Orc", text("EnemyName"));
		// Stamina is set to 99 just before the closing press; reading 20 afterwards shows that
		// closing the fight writes the fight's own Stamina back over the character's.
		character.inventoryItem("Stamina").resetQuantity(99);
		press(0);
		Assert.Equal(20, character.inventoryItemQuantity("Stamina"));
		Assert.True(character.carryingItem("Fight40WIN"));
		assertOnlyOpenLink("If you win, turn to 41");
	}

	[Fact]
	public void AFightThrowWithThreeSixesEarnsTheLuckyRoller()
	{
		DiceTests.openSection(40, false);
		Host.execute("Autoplay_activeLink OnClick");
		// Quick dice are off in this test, and the seed is set only after the fight opens so that
		// it governs the first round's throw.
		UnityEngine.Random.seed = 79;
		press(0);
		Assert.Equal("[6]", text("EnemyDie1"));
		Assert.True(BBAchievementController.instance.hasGainedAchievement("achLuckyRoller"));
	}

	[Theory]
	[InlineData(0, "Lucky!", "The Goblin falls. The Orc attacks!")]
	[InlineData(-1, "Unlucky!", "Only a graze: the enemy regains 1 Stamina.")]
	public void TestingLuckAfterAHitChangesTheDamageAndCostsLuck(int margin, string result, string popup)
	{
		BBCharacter character = DiceTests.openSection(40);
		character.inventoryItem("Skill").resetQuantity(30);
		int[] dice = DiceTests.seededDice(2);
		// Luck is set relative to the dice the luck test will see: with dice 3 and 4, margin 0
		// gives Luck 7, and a roll of 7 at or under 7 is Lucky, while margin -1 gives Luck 6 and
		// the test fails.
		int luck = dice[0] + dice[1] + margin;
		character.inventoryItem("Luck").resetQuantity(luck);
		Host.execute("Autoplay_activeLink OnClick");
		press(0);
		Assert.Equal("Test your Luck", text("AutoplayPopupButton_1"));
		// Reseeding right before the luck test makes its two dice repeat the values read above, so
		// the roll equals dice[0] + dice[1].
		DiceTests.seededDice(2);
		press(1);
		Assert.Equal(result, text("LuckResult"));
		Assert.Equal(popup, text("PopupText"));
		// Luck still reads its earlier value while the fight is open; the point spent on the test
		// is only seen once the fight has ended, here by escaping in the next round.
		Assert.Equal(luck, character.inventoryItemQuantity("Luck"));

		press(0);
		Assert.Equal("Escape", text("AutoplayPopupButton_1"));
		press(1);
		press(0);
		Assert.Equal(luck - 1, character.inventoryItemQuantity("Luck"));
	}

	[Fact]
	public void EscapeIsOfferedFromItsRoundAndCostsTheEnemyDamage()
	{
		BBCharacter character = DiceTests.openSection(43);
		character.inventoryItem("Skill").resetQuantity(30);
		Host.execute("Autoplay_activeLink OnClick");
		// Section 43 opens with a chance to throw something before fighting; button 1 starts the
		// fight without throwing, and no button 2 is offered.
		Assert.Equal("You could throw something before the fight begins.", text("PopupText"));
		Assert.Equal("Attack", text("AutoplayPopupButton_1"));
		Assert.Null(Host.find("AutoplayPopupButton_2"));
		press(1);
		Assert.Null(Host.find("AutoplayPopupButton_2"));
		// Escape is not offered until a round has been fought: only after this attack does button
		// 1 become Escape.
		press(0);
		Assert.Equal("Escape", text("AutoplayPopupButton_1"));
		press(1);
		Assert.Equal("You flee from the Troll and lose 2 Stamina.", text("PopupText"));
		press(0);

		// Fleeing cost 2 Stamina, so the character ends at 18, and the unthrown ThrowingDagger is
		// still carried.
		Assert.Equal(18, character.inventoryItemQuantity("Stamina"));
		Assert.True(character.carryingItem("Fight43ESCAPE"));
		Assert.True(character.carryingItem("ThrowingDagger"));
		assertOnlyOpenLink("If you escape, turn to 1");
	}

	[Fact]
	public void WithCombatContinuingAnEnemyFirstMetHasItsLifeAndTheLastEscapeIsKept()
	{
		BBCharacter character = DiceTests.openSection(43);
		character.inventoryItem("Skill").resetQuantity(30);
		// With this setting on, an enemy met again starts from the Stamina it had when the last
		// fight with it ended.
		BBConfigManager.instance.configuration["combat continues from previous"] = "YES";
		for (int fight = 0; fight < 2; fight++) {
			Host.execute("Autoplay_activeLink OnClick");
			Assert.Equal(fight == 0 ? "14" : "10", text("EnemyStamina"));
			press(1);
			press(0);
			press(1);
			press(0);
			// Zeroing Fight43 and laying the section out again reopens the fight link for the
			// second pass.
			character.inventoryItem("Fight43").resetQuantity(0);
			TestWorld.layout().rollDidComplete();
		}
		// Each pass takes the Troll down by 4, from 14 to 10 and then to 6, and the stored value
		// is the one left after the last escape.
		Assert.Equal(6, character.inventoryItemQuantity("BBPreviousCombatStamina_Troll"));
	}

	[Fact]
	public void ALostFightRecordsLoseAndItsLinkKills()
	{
		BBCharacter character = DiceTests.openSection(43);
		// Skill 0 and Stamina 3 make the Troll win the rounds, so the fight runs down to defeat.
		character.inventoryItem("Skill").resetQuantity(0);
		character.inventoryItem("Stamina").resetQuantity(3);
		Host.execute("Autoplay_activeLink OnClick");
		press(1);
		Assert.Equal("The Troll wounds you.", text("PopupText"));
		attackUntil("You have been defeated.");
		press(0);

		Assert.Equal(0, character.inventoryItemQuantity("Stamina"));
		Assert.True(character.carryingItem("Fight43LOSE"));
		assertOnlyOpenLink("If you lose, you are slain");
		// Following the lose link returns to the main menu, and the autosaved character is marked
		// dead.
		Host.execute("Autoplay_activeLink OnClick");
		Assert.Equal("mainMenu", Application.loadedLevelName);
		Assert.True(BBGameController.instance.saveGameController.loadAutosavedCharacter().isDead());
	}

	[Fact]
	public void ARoundConfigUpdateCanEndTheFightAsADrawAfterAThrownDagger()
	{
		BBCharacter character = DiceTests.openSection(43);
		// The temporary entry is a JSON object applied at round 1; it sets the maximum round count
		// to 1, so the fight ends as a draw once that round is over.
		BBConfigManager.instance.addTempConfigEntries(new Hashtable { { "ffcombat config update round 1", "{\"ffcombat max round count\": \"1\"}" } });
		Host.execute("Autoplay_activeLink OnClick");
		Assert.Equal("Throwing Dagger", text("AutoplayPopupButton_0"));
		press(0);
		Assert.Equal("Neither of you can win: the fight is over.", text("PopupText"));
		// The thrown dagger took the Troll from 14 to 12 and is no longer carried; a draw opens
		// the same link as a win.
		Assert.Equal("12", text("EnemyStamina"));
		press(0);

		Assert.True(character.carryingItem("Fight43DRAW"));
		Assert.False(character.carryingItem("ThrowingDagger"));
		assertOnlyOpenLink("If you win, turn to 1");
	}

	static List<BBInventoryItem> droppable(BBCharacter character)
	{
		// Only items of type misc, healing or damage that are actually held count as droppable.
		return character.inventory.Values.Cast<BBInventoryItem>().Where(i => (i.type == "misc" || i.type == "healing" || i.type == "damage") && i.quantity > 0).ToList();
	}

	[Fact]
	public void ARandomDropTakesOneOfTheDroppableItems()
	{
		BBCharacter character = DiceTests.openSection(41);
		List<BBInventoryItem> before = droppable(character);
		Host.execute("Autoplay_activeLink OnClick");
		// Reading quantity on the items collected before the drop finds the one that was taken:
		// exactly one of them is now at zero.
		List<BBInventoryItem> dropped = before.Where(i => i.quantity == 0).ToList();
		Assert.Single(dropped);
		Assert.Equal(before.Count - 1, droppable(character).Count);
		Assert.Equal("You lose your " + dropped[0].name + ".", text("PopupText"));
		Assert.True(character.carryingItem("Drop41DROP"));
		// The next link stays blocked until the drop popup is closed.
		Assert.Equal("Turn to 42", text("blockedLink"));
		press(0);
		assertOnlyOpenLink("Turn to 42");
	}

	[Fact]
	public void AChoiceDropTakesOneOfTheChosenItem()
	{
		BBCharacter character = DiceTests.openSection(42);
		character.pickupItemWithID("Lantern", 1);
		Host.execute("Autoplay_activeLink OnClick");
		Assert.Equal("Choose what to give the troll", text("PopupText"));
		// The drop popup offers up to DROP_OPTIONS_NUM buttons; the Lantern's button is found by
		// its label, and First throws if none shows it.
		press(Enumerable.Range(0, BBDropController.DROP_OPTIONS_NUM).First(i => text("AutoplayPopupButton_" + i) == "Lantern"));
		Assert.Equal(1, character.inventoryItemQuantity("Lantern"));
		Assert.True(character.carryingItem("Drop42DROP"));
		assertOnlyOpenLink("Turn to 43");
	}
}
