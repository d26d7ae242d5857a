/*
 * Exercises roll links, stat and luck tests, trades, riddles and the shared popup panel by
 * clicking links and popup buttons by name, then checking popup text, inventory items named after
 * the section and link, and which links are open or blocked. The helpers here also serve
 * CombatTests: openSection starts a game at a section and sets the quick-dice preference, and
 * seededDice predicts the next throw by reading dice from a fixed seed and then restoring that
 * seed. With quick dice the result shows at once; with it off, a test advances the engine clock to
 * watch the dice settle.
 */
using System.Collections;
using UnityEngine;
using Xunit;

/// <summary>
/// Dice, roll links and popup links, played through the sample book's sections 20 to 29.
/// </summary>
public class DiceTests
{
	static BBMasterLayout layout()
	{
		return TestWorld.layout();
	}

	/// <summary>
	/// A new game opened at that section, with quick dice or not.
	/// </summary>
	internal static BBCharacter openSection(int sectionID, bool quickDice = true)
	{
		// The preference is written after the section is opened; 1 turns quick dice on and 0 turns
		// them off.
		BBCharacter character = TestWorld.openSection(sectionID);
		PlayerPrefs.SetInt("BBQuickdiceOn", quickDice ? 1 : 0);
		return character;
	}

	/// <summary>
	/// The values the next throw of that many dice will give: the random seed is set, and set
	/// again after the dice were read.
	/// </summary>
	internal static int[] seededDice(int diceCount)
	{
		// Reading values through randomDiceValues uses up random numbers, so the seed is restored
		// afterwards; the game's next throw then draws the same numbers and gives these values.
		UnityEngine.Random.seed = 7;
		// randomDiceValues returns an ArrayList, turned here into an int array.
		int[] values = (int[])BBRollLink.randomDiceValues(diceCount).ToArray(typeof(int));
		UnityEngine.Random.seed = 7;
		return values;
	}

	/// <summary>
	/// Sums the predicted dice, e.g. 3 and 5 give 8.
	/// </summary>
	static int seededTotal(int diceCount)
	{
		int total = 0;
		foreach (int value in seededDice(diceCount)) {
			total += value;
		}
		return total;
	}

	static string text(string name)
	{
		return TestWorld.text(name);
	}

	static BBDie[] diceShown()
	{
		// Every die object in the scene; empty once the dice are cleared.
		return (BBDie[])Object.FindObjectsOfType(typeof(BBDie));
	}

	[Fact]
	public void ARollThrowsTheDiceThenShowsTheTotalAndOpensTheLinkForIt()
	{
		BBCharacter character = openSection(20, false);
		int total = seededTotal(2);
		BBStoryLinkAction roll = Host.find("Autoplay_activeLink").GetComponent<BBStoryLinkAction>();
		roll.OnClick();
		// After a quarter second the two dice are still rolling: shown in grey, with no popup yet
		// and page swiping switched off.
		Engine.Run(0.25f);
		Assert.Equal(2, diceShown().Length);
		Assert.Equal(Color.grey, diceShown()[0].GetComponent<UILabel>().color);
		Assert.Null(Host.find("PopupText"));
		Assert.False(Host.find("SwipeNavigation").GetComponent<BBSwipeNavigation>().navigationEnabled);

		// Half a second later the roll has settled: the total is shown, stored as Roll20, and
		// picks the open link, 7 or more for 21 and 6 or less for 22.
		Engine.Run(0.5f);
		Assert.Equal("You rolled " + total + ".", text("PopupText"));
		Assert.Equal("[" + diceShown()[0].value + "]", diceShown()[0].GetComponent<UILabel>().text);
		Assert.Equal(total, character.inventoryItemQuantity("Roll20"));
		Assert.Equal(total >= 7 ? "If you rolled 7 or more, turn to 21" : "If you rolled 6 or less, turn to 22", text("Autoplay_activeLink"));
		Assert.True(Host.find("SwipeNavigation").GetComponent<BBSwipeNavigation>().navigationEnabled);

		// Closing the popup clears the dice, and the link not chosen stays blocked, so clicking it
		// opens nothing.
		Host.execute("AutoplayPopupButton_0 OnClick");
		Assert.Null(Host.find("PopupText"));
		Assert.Empty(diceShown());
		Host.execute("blockedLink OnClick");
		Assert.Null(Host.find("PopupText"));
	}

	[Fact]
	public void ARollPopupHidesThePageButtonsUntilACentreTap()
	{
		openSection(20);
		Host.execute("Autoplay_activeLink OnClick");
		Assert.NotNull(Host.find("PopupText"));
		// The page buttons stay hidden while the roll popup is up and after it closes, and only a
		// tap on the centre brings them back.
		Assert.Null(Host.find("MainMenu"));
		Host.execute("AutoplayPopupButton_0 OnClick");
		Host.execute("SwipeNavigation tapCenter");
		Assert.NotNull(Host.find("MainMenu"));
	}

	[Fact]
	public void QuickDiceGiveTheSameRollAtOnce()
	{
		BBCharacter character = openSection(20);
		int total = seededTotal(2);
		Host.find("Autoplay_activeLink").GetComponent<BBStoryLinkAction>().OnClick();
		Assert.Equal("You rolled " + total + ".", text("PopupText"));
		Assert.Equal(total, character.inventoryItemQuantity("Roll20"));
		// With quick dice no die objects are made, yet the total is the same seeded one.
		Assert.Empty(diceShown());
	}

	[Fact]
	public void AStatRollSetsTheStatToBasePlusTheDice()
	{
		BBCharacter character = openSection(21);
		int die = seededTotal(1);
		Host.execute("Autoplay_activeLink OnClick");
		// Honour becomes the base 6 plus the die, e.g. a 4 gives 10.
		Assert.Equal(6 + die, character.inventoryItemQuantity("Honour"));
		Assert.Equal("You rolled " + die + ": your Honour is 6 + " + die + " = " + (6 + die) + ".", text("PopupText"));
		Assert.Equal("Turn to 23", text("Autoplay_activeLink"));
	}

	[Theory]
	[InlineData(1, "PASS", "You rolled {0}, under your {1}: you succeed.", "If you succeed, turn to 25")]
	[InlineData(0, "FAIL", "You rolled {0}, not under your {1}: you fail.", "If you fail, turn to 26")]
	public void ASkillTestPassesOnlyUnderTheStat(int margin, string result, string popup, string link)
	{
		BBCharacter character = openSection(24);
		int total = seededTotal(2);
		// Margin 1 puts Skill one above the roll, e.g. roll 8 against Skill 9, which passes;
		// margin 0 makes them equal, which fails because the roll must be under the stat.
		character.inventoryItem("Skill").resetQuantity(total + margin);
		Host.execute("Autoplay_activeLink OnClick");
		Assert.True(character.carryingItem("Skill24" + result));
		Assert.Equal(string.Format(popup, total, total + margin), text("PopupText"));
		// Skill itself is left as it was.
		Assert.Equal(total + margin, character.inventoryItemQuantity("Skill"));
		Assert.Equal(link, text("Autoplay_activeLink"));
	}

	[Theory]
	[InlineData(0, false, "PASS", "You rolled {0} against your Luck of {1}: you are lucky.", "If you are lucky, turn to 27")]
	[InlineData(-1, false, "FAIL", "You rolled {0} against your Luck of {1}: you are unlucky.", "If you are unlucky, turn to 26")]
	[InlineData(-2, true, "PASS", "With your Lucky Charm you rolled {0} against your Luck of {1}: you are lucky.", "If you are lucky, turn to 27")]
	public void ALuckTestPassesAtOrUnderTheStatAndCostsALuckPoint(int margin, bool charm, string result, string popup, string link)
	{
		BBCharacter character = openSection(25);
		if (charm) {
			character.pickupItemWithID("Charm", 1);
		}
		int total = seededTotal(2);
		// With the Lucky Charm the roll shown is the dice total less 2, so margin -2 still passes:
		// dice totalling 8 give a roll of 6 against Luck 6.
		int roll = charm ? total - 2 : total;
		// Margin 0 puts Luck equal to the roll, which passes; -1 puts it one below, which fails.
		int luck = total + margin;
		character.inventoryItem("Luck").resetQuantity(luck);
		Host.execute("Autoplay_activeLink OnClick");
		Assert.True(character.carryingItem("Luck25" + result));
		Assert.Equal(string.Format(popup, roll, luck), text("PopupText"));
		// Each luck test costs one Luck point, pass or fail.
		Assert.Equal(luck - 1, character.inventoryItemQuantity("Luck"));
		Assert.Equal(link, text("Autoplay_activeLink"));
	}

	[Fact]
	public void ADifficultyCheckShowsItsIntroBeforeRolling()
	{
		BBCharacter character = openSection(27);
		Host.execute("Autoplay_activeLink OnClick");
		Assert.Equal("How hard will it be? Roll the dice to find out.", text("PopupText"));
		// The intro popup comes first, and nothing is stored until its button starts the roll.
		Assert.False(character.carryingItem("Difficulty27"));

		int die = seededTotal(1);
		Host.execute("AutoplayPopupButton_0 OnClick");
		Assert.Equal("You rolled " + die + ".", text("PopupText"));
		Assert.Equal(die, character.inventoryItemQuantity("Difficulty27"));
		Assert.StartsWith(die <= 3 ? "If you rolled 1 to 3" : "If you rolled 4 to 6", text("Autoplay_activeLink"));
	}

	[Fact]
	public void ATradeBuysUpToItsCapAndOnlyWhatCanBePaid()
	{
		BBCharacter character = openSection(23);
		// The second active link on section 23 is the Lantern trade.
		Host.execute("Autoplay_activeLink#2 OnClick");
		Assert.Equal("Buy Lantern?\nPrice: Gold Pieces x5\nA spare never hurts.", text("PopupText"));
		// The asserts imply 15 Gold at this point: dropping 6 leaves 9, and the Lantern at 5
		// leaves 4.
		character.dropItemWithID("Gold", 6);
		Host.execute("AutoplayPopupButton_0 OnClick");
		Assert.Equal(1, character.inventoryItemQuantity("Lantern"));
		Assert.Equal(4, character.inventoryItemQuantity("Gold"));
		character.pickupItemWithID("Gold", 6);
		// Gold is brought back to 10 and the section laid out again so the links reflect the new
		// state.
		layout().rollDidComplete();

		Host.execute("Autoplay_activeLink OnClick");
		// Button 1 turns the Charm trade down: the popup closes and no Gold is spent.
		Host.execute("AutoplayPopupButton_1 OnClick");
		Assert.Null(Host.find("PopupText"));
		Assert.False(character.carryingItem("Charm"));
		Assert.Equal(10, character.inventoryItemQuantity("Gold"));

		Host.execute("Autoplay_activeLink OnClick");
		Host.execute("AutoplayPopupButton_0 OnClick");
		// Buying the Charm takes Gold from 10 to 4 and marks the trade with tradedTrade23a; both
		// trade links then end blocked and only the onward link is open.
		Assert.Equal(1, character.inventoryItemQuantity("Charm"));
		Assert.Equal(4, character.inventoryItemQuantity("Gold"));
		Assert.True(character.carryingItem("tradedTrade23a"));
		Assert.Equal("Buy the lucky charm", text("blockedLink"));
		Assert.Equal("Buy a lantern", text("blockedLink#2"));
		Assert.Equal("Turn to 24", text("Autoplay_activeLink"));
	}

	static void guess(string answer)
	{
		// Types the answer into the popup input, then presses button 0 to submit it.
		Host.execute("type " + answer);
		Host.execute("AutoplayPopupButton_0 OnClick");
	}

	[Fact]
	public void ARiddleGivesItsHintsThenFailsAfterItsMaximumGuesses()
	{
		BBCharacter character = openSection(28);
		Host.execute("Autoplay_activeLink OnClick");
		Assert.Equal("I speak without a mouth and hear without ears. What am I?", text("PopupText"));
		Assert.Equal("Your answer:", text("PopupInputLabel"));
		guess("candle");
		Assert.Equal("That is not the answer.", text("PopupText"));
		Host.execute("AutoplayPopupButton_0 OnClick");
		// Dismissing the wrong-answer message brings the riddle back with its hint appended on a
		// new line.
		Assert.EndsWith("\nHint: Shout in a cave.", text("PopupText"));
		guess("candle");
		Assert.Equal("Wrong again, and you have no more guesses.", text("PopupText"));
		Host.execute("AutoplayPopupButton_0 OnClick");
		Assert.Equal(2, character.inventoryItemQuantity("Riddle28FAIL"));

		character.inventoryItem("Riddle28").resetQuantity(0);
		// The riddle link's fields are changed directly, raising the limit to 3 guesses with a
		// second hint, before the section is laid out again.
		BBRiddleLink riddle = (BBRiddleLink)BBGameController.instance.section.links[0];
		riddle.hint2 = "It answers back.";
		riddle.hint2GuessCount = 3;
		riddle.maxGuesses = 3;
		layout().rollDidComplete();
		Host.execute("Autoplay_activeLink OnClick");
		Assert.EndsWith("\nHint: It answers back.", text("PopupText"));
		guess("candle");
		Host.execute("AutoplayPopupButton_0 OnClick");
		// Once the guesses run out, the riddle link is blocked and only the failure link is open.
		Assert.Equal("Answer the riddle", text("blockedLink"));
		Assert.Equal("If you failed, turn to 29", text("Autoplay_activeLink"));
	}

	[Fact]
	public void ARiddleGivenUpStaysOpenAndIsAnsweredLaterUnlessLockedOut()
	{
		BBCharacter character = openSection(28);
		Host.execute("Autoplay_activeLink OnClick");
		guess("candle");
		// Button 1 gives up: the popup closes without storing Riddle28, so the riddle link stays
		// open for another try.
		Host.execute("AutoplayPopupButton_1 OnClick");
		Assert.Null(Host.find("PopupText"));
		Assert.False(character.carryingItem("Riddle28"));
		Assert.Equal("Answer the riddle", text("Autoplay_activeLink"));

		Host.execute("Autoplay_activeLink OnClick");
		// The answer Echo is accepted.
		guess("Echo");
		Assert.Equal("That is the answer!", text("PopupText"));
		Host.execute("AutoplayPopupButton_0 OnClick");
		Assert.Equal(2, character.inventoryItemQuantity("Riddle28PASS"));
		Assert.Equal("If you answered it, turn to 29", text("Autoplay_activeLink"));

		character.inventoryItem("Riddle28").resetQuantity(0);
		layout().rollDidComplete();
		Assert.Equal("Answer the riddle", text("Autoplay_activeLink"));
		// Holding a RiddleLockout item blocks the riddle link even though Riddle28 was cleared.
		character.pickupItemWithID("RiddleLockout", 1);
		layout().rollDidComplete();
		Assert.Equal("Answer the riddle", text("blockedLink"));
	}

	[Fact]
	public void AOneTryRiddleRecordsTheGuessAndCloses()
	{
		BBCharacter character = openSection(29);
		Host.execute("Autoplay_activeLink OnClick");
		Assert.Equal("type your guess here", text("PopupInputLabel"));
		Assert.Null(Host.find("AutoplayPopupButton_1"));
		// The typed guess is stored twice: as an item named riddle_ plus the guess lowercased with
		// its spaces removed, so " Pia no" gives riddle_piano, and as the name of
		// riddleItemSection_29 with the outer spaces trimmed.
		guess(" Pia no");
		Assert.True(character.carryingItem("riddle_piano"));
		Assert.Equal("You answered: Pia no", character.inventoryItem("riddleItemSection_29").name);
		Assert.Equal("Give your answer", text("blockedLink"));
		Assert.Equal("If the door opens, turn to 1", text("Autoplay_activeLink"));
	}

	[Fact]
	public void PopupButtonsRunTheirActionOnceAfterHidingThePopup()
	{
		openSection(1);
		BBUIPopupPanel panel = BBUIPopupPanel.sharedPopupPanel;
		BBDiceThrower thrower = Host.find("DiceThrower").GetComponent<BBDiceThrower>();
		int presses = 0;
		panel.setPopupContents("first");
		panel.buttonCount = 3;
		// Button 0's action counts its runs and reopens the popup with new text and a single
		// button, showing that the action runs after the popup has been hidden.
		panel.setButtonAction(0, delegate {
			presses++;
			panel.setPopupContents("second");
			panel.buttonCount = 1;
			panel.showPopup();
		});
		// Buttons 1 and 2 send the named message to the dice thrower instead of calling a
		// delegate.
		panel.setButtonAction(1, "runDiceTest", thrower.gameObject);
		panel.setButtonAction(2, "nop", thrower.gameObject);
		panel.showPopup();
		Assert.Null(Host.find("PopupInput"));
		Assert.NotNull(Host.find("AutoplayPopupButton_2"));

		Host.execute("AutoplayPopupButton_0 OnClick");
		Assert.Equal(1, presses);
		Assert.Equal("second", text("PopupText"));
		Assert.Null(Host.find("AutoplayPopupButton_1"));

		panel.buttonCount = 3;
		panel.showPopup();
		// doTouchUp triggers a button just as OnClick does: the popup closes and runDiceTest
		// reaches the thrower.
		Host.execute("AutoplayPopupButton_1 doTouchUp");
		Assert.Null(Host.find("PopupText"));
		Assert.True(thrower.continueDiceTesting);
		panel.showPopup();
		Host.execute("AutoplayPopupButton_2 OnClick");
		Assert.Null(Host.find("PopupText"));
		// The count still at 1 shows that the delegate on button 0 was not run again by the other
		// buttons.
		Assert.Equal(1, presses);
	}

	[Fact]
	public void TheDiceTestKeepsThrowingUntilStopped()
	{
		openSection(1);
		Host.execute("ShowDebug OnClick");
		Host.execute("RunDiceTest OnClick");
		// The dice test keeps six dice on screen, still six after three seconds of throwing.
		Assert.Equal(6, diceShown().Length);
		Host.execute("wait 3");
		Assert.Equal(6, diceShown().Length);

		Host.execute("StopDiceTest OnClick");
		// Stopping removes the DiceTest object and its dice, and none come back.
		Assert.Null(Host.find("DiceTest"));
		Assert.Empty(diceShown());
		Host.execute("wait 3");
		Assert.Empty(diceShown());
	}
}
