/*
 * Checks saving through the scenes: placing and naming bookmarks, resuming one from the list,
 * stepping back one section, restarting, turning old saves into the current forms, using inventory
 * items, and the effects of the engine commands. Most tests start with playToSection50, which
 * earns two unused bookmarks. Bookmark counts live in PlayerPrefs while the bookmarks are save
 * files listed by saveGameController, so the tests check both. Popup buttons are picked by index:
 * 0 confirms and 1 declines in the prompts shown here.
 */
using System.Collections;
using UnityEngine;
using Xunit;

public class SavesTests
{
	/// <summary>
	/// The save controller is read from the game controller singleton on each call, so it is the
	/// one for the current game.
	/// </summary>
	static BBSaveGamesController saves()
	{
		return BBGameController.instance.saveGameController;
	}

	static string text(string name)
	{
		return TestWorld.text(name);
	}

	/// <summary>
	/// A new game opened at section 50 (shown as 150), where two bookmarks are earned.
	/// </summary>
	static void playToSection50()
	{
		TestWorld.startGame();
		Host.execute("Play OnClick");
		Host.execute("Autoplay_activeLink#2 OnClick");
	}

	[Fact]
	public void PlacedBookmarksAreNamedByDisplayNumberAndCounted()
	{
		playToSection50();
		Assert.Equal(2, PlayerPrefs.GetInt("BBUnusedBookmarkCount"));
		// Earned bookmarks are counted in PlayerPrefs, not held as a Bookmark item.
		Assert.False(TestWorld.character().carryingItem("Bookmark"));

		Host.execute("AddBookmark OnClick");
		Assert.Equal("Bookmark placed.", text("PopupText"));
		Host.execute("AddBookmark OnClick");
		// Bookmarks are named by the section's display number, and a second one at the same
		// section gets " #2".
		Assert.Equal(new ArrayList { "Section 150", "Section 150 #2" }, saves().saveGameNames());
		Assert.Equal(0, PlayerPrefs.GetInt("BBUnusedBookmarkCount"));

		Host.execute("Autoplay_activeLink OnClick");
		Host.execute("AddBookmark OnClick");
		// With the count at zero, a popup refuses the bookmark and no save is added.
		Assert.Equal("You have no bookmarks to place.", text("PopupText"));
		Assert.Equal(2, saves().saveGameNames().Count);

		TestWorld.character().pickupItemWithID("canHaveUnlimitedBookmarks", 1);
		// Unlimited bookmarks need both the capability item and the config switch; with both, two
		// more bookmarks are added at section 151 and 10 are reported as available.
		BBConfigManager.instance.configuration["allowUnlimitedBookmarks"] = "YES";
		Host.execute("AddBookmark OnClick");
		Host.execute("AddBookmark OnClick");
		Assert.Equal(new ArrayList { "Section 150", "Section 150 #2", "Section 151", "Section 151 #2" }, saves().saveGameNames());
		Assert.Equal(10, saves().availableBookmarkCount());
	}

	[Fact]
	public void ABookmarkFromTheListIsResumed()
	{
		playToSection50();
		Host.execute("AddBookmark OnClick");
		Host.execute("Autoplay_activeLink OnClick");
		Host.execute("MainMenu OnClick");
		Host.execute("Play OnClick");
		Assert.Equal("Section 150", text("BookmarkItem(Clone)"));
		// The note shows the unused count: two earned, one placed, so one left.
		Assert.Equal("Press a bookmark to return to it.\nBookmarks left: 1", text("BookmarkNote"));
		BBConfigManager.instance.configuration["bookmarks note"] = "Your bookmarks:";
		BBNotificationServer.instance.postNotification("BBConfigDidUpdate");
		// Posting the config update notification redraws the note with the new config text.
		Assert.Equal("Your bookmarks:", text("BookmarkNote"));

		Host.execute("BookmarkItem(Clone) buttonDidPress");
		Assert.Equal("Return to Section 150?", text("PopupText"));
		// Button 0 confirms the return; the page then opens at section 50 with its own link, and
		// no fade camera is left behind.
		Host.execute("AutoplayPopupButton_0 OnClick");

		Assert.Equal(50, BBGameController.instance.section.sectionID);
		Assert.Equal(50, TestWorld.character().currentSectionID);
		Assert.Equal("Turn to 151", text("Autoplay_activeLink"));
		Assert.Null(Host.find("FadeCamera"));

		// The bookmark's file is deleted and loaded anyway: the bookmark stays in the list and the
		// count stays at 1.
		System.IO.File.Delete(BBSystemHelper.documentsDirectory() + "savegames_Section 150");
		Host.execute("_SCENE_CONTROL loadSavedGame Section 150");
		Assert.Equal(new ArrayList { "Section 150" }, saves().saveGameNames());
		Assert.Equal(1, saves().availableBookmarkCount());
	}

	[Fact]
	public void GoingBackOneStepLoadsThePreviousStepSave()
	{
		playToSection50();
		Host.execute("Autoplay_activeLink OnClick");
		Assert.Equal(51, TestWorld.character().currentSectionID);

		Host.execute("_SCENE_CONTROL goBackOneStep");
		// One step back restores section 50 and its Provisions and also rewrites the autosave, so
		// a later resume opens at section 50.
		Assert.Equal(50, TestWorld.character().currentSectionID);
		Assert.Equal(50, saves().loadAutosavedCharacter().currentSectionID);
		Assert.Equal(2, TestWorld.character().inventoryItemQuantity("Provisions"));

		Host.execute("_SCENE_CONTROL goBackOneStep");
		Host.execute("_SCENE_CONTROL goBackOneStep");
		// Two more steps reach section 1, where Provisions were never held, yet the character
		// still does not count as a new player.
		Assert.Equal(1, TestWorld.character().currentSectionID);
		Assert.False(TestWorld.character().carryingItem("Provisions"));
		Assert.False(TestWorld.character().isNewPlayer());
	}

	[Fact]
	public void RestartingFromThePageOrAfterDeathClearsTheSaves()
	{
		playToSection50();
		Host.execute("AddBookmark OnClick");
		Host.execute("Restart doTouchUp");
		Assert.Equal("Start the book again? Your bookmarks will be lost.", text("PopupText"));
		// Button 1 declines the restart and the section stays at 50.
		Host.execute("AutoplayPopupButton_1 OnClick");
		Assert.Equal(50, TestWorld.character().currentSectionID);

		Host.execute("Restart doTouchUp");
		Host.execute("AutoplayPopupButton_0 OnClick");
		Assert.Equal(1, BBGameController.instance.section.sectionID);
		Assert.Empty(saves().saveGameNames());
		// Confirming deletes every bookmark and sets the unused count to 0, not back to the earned
		// 2.
		Assert.Equal(0, PlayerPrefs.GetInt("BBUnusedBookmarkCount"));
		Assert.False(TestWorld.character().carryingItem("Provisions"));

		Host.execute("Autoplay_activeLink#2 OnClick");
		Host.execute("AddBookmark OnClick");
		TestWorld.layout().linkActionTo(-1);
		Host.settle();
		Host.execute("Play OnClick");
		// After a death, Play asks whether to go back to the last bookmark or start again.
		Assert.Equal("You have died. Go back to your last bookmark, or start again?", text("PopupText"));
		Host.execute("AutoplayPopupButton_1 OnClick");
		Assert.Equal("GamePage", Application.loadedLevelName);
		Assert.False(TestWorld.character().isDead());
		Assert.Equal(1, TestWorld.character().currentSectionID);
		// Choosing to start again also deletes the bookmark placed before the death.
		Assert.Empty(saves().saveGameNames());
	}

	[Fact]
	public void OldSavesBecomeTheAutosaveAndBookmarks()
	{
		TestWorld.startGame();
		// The raw JSON holds an entry under the autosave key and one under a bookmark name; the
		// first becomes the autosave and the second a bookmark.
		Host.execute("_SCENE_CONTROL createNewCharacterSaveFromRaw {\"BBAutosaveBookmarkNameKey\": {\"inventory\": ["
			+ "{\"gameID\": \"currentSectionID\", \"value\": 52}, {\"gameID\": \"CharacterFullyCreated\", \"qty\": 1},"
			+ " {\"gameID\": \"DifficultyLevelNovice\", \"qty\": 1}, {\"gameID\": \"Provisions\", \"qty\": 3}],"
			+ " \"stashed\": [{\"gameID\": \"Gold\", \"qty\": 12}]},"
			+ " \"Old bookmark\": {\"inventory\": [{\"gameID\": \"DifficultyLevelBookworm\", \"qty\": 1}, {\"gameID\": \"Bookmark\", \"qty\": 2}], \"stashed\": []}}");
		Assert.Equal("YES", PlayerPrefs.GetString("BBHasRescuedCharacters"));
		Assert.Equal(new ArrayList { "Old bookmark" }, saves().saveGameNames());
		// The old bookmark's Bookmark item, 2 of them, becomes the unused count and is removed
		// from the saved character.
		Assert.Equal(2, PlayerPrefs.GetInt("BBUnusedBookmarkCount"));
		BBCharacter bookmark = saves().loadSavedCharacter("Old bookmark");
		// Old difficulty items are renamed: Bookworm becomes Adventurer, and Novice becomes Casual
		// in the autosave.
		Assert.True(bookmark.carryingItem("DifficultyLevelAdventurer"));
		Assert.False(bookmark.carryingItem("Bookmark"));

		Host.execute("Play OnClick");
		BBCharacter character = TestWorld.character();
		Assert.Equal(52, BBGameController.instance.section.sectionID);
		Assert.True(character.carryingItem("DifficultyLevelCasual"));
		Assert.False(character.carryingItem("DifficultyLevelNovice"));
		// Stashed Gold, 12, is moved back into the inventory, leaving the stash empty.
		Assert.Equal(12, character.inventoryItemQuantity("Gold"));
		Assert.Empty(character.stashedInventory);
		Assert.Equal(3, character.inventoryItemQuantity("Provisions"));
		foreach (string capability in new string[] { "canUseBackButton", "canUseFreeChoiceButton", "canUseHealButton", "canHaveUnlimitedBookmarks" }) {
			Assert.True(character.carryingItem(capability));
		}
	}

	[Fact]
	public void InventoryItemsAreUsedAndSpellsCostStamina()
	{
		playToSection50();
		BBCharacter character = TestWorld.character();
		Host.execute("_SCENE_CONTROL postNotification BBShowInventory");
		// The creator object is gone once the inventory has been built.
		Assert.Null(Host.find("InventoryCreator"));
		Assert.Equal("Provisions x2", text("UseItem(Clone)"));
		Assert.Equal("Potion of Courage", text("UseItem(Clone)#2"));
		Assert.Equal("Spell of Luck", text("UseItem(Clone)#3"));

		Host.execute("UseItem(Clone) doTouchUp");
		Host.execute("UseItem(Clone) doTouchUp");
		// Two Provisions are eaten, leaving a quantity of 0 that is still listed but struck
		// through, with a Provisions_used item to record it.
		Assert.Equal(28, character.inventoryItemQuantity("Stamina"));
		Assert.Equal("Provisions x0", text("UseItem(Clone)"));
		Assert.NotNull(Host.find("Strikethrough"));
		Assert.True(character.carryingItem("Provisions_used"));

		Host.execute("UseItem(Clone)#3 doTouchUp");
		Host.execute("UseItem(Clone)#3 doTouchUp");
		// Two casts take Stamina from 28 to 8 and Luck to 13; a third cast changes neither.
		Assert.Equal(8, character.inventoryItemQuantity("Stamina"));
		Assert.Equal(13, character.inventoryItemQuantity("Luck"));
		Assert.Equal(1, character.inventoryItemQuantity("LuckSpell"));
		Host.execute("UseItem(Clone)#3 doTouchUp");
		Assert.Equal(8, character.inventoryItemQuantity("Stamina"));
		Assert.Equal(13, character.inventoryItemQuantity("Luck"));

		Host.execute("Autoplay_activeLink OnClick");
		Host.execute("MainMenu OnClick");
		Host.execute("Play OnClick");
		Host.execute("_SCENE_CONTROL postNotification BBShowInventory");
		// After leaving the section and loading again, the used Provisions are no longer listed,
		// so the spell moves up to second place and only one strikethrough remains.
		Assert.Equal("Spell of Luck", text("UseItem(Clone)#2"));
		Assert.NotNull(Host.find("Strikethrough"));
		Assert.Null(Host.find("Strikethrough#2"));
	}

	[Fact]
	public void EachEngineCommandChangesTheItems()
	{
		playToSection50();
		BBCharacter character = TestWorld.character();
		Host.execute("Autoplay_activeLink OnClick");
		// Each click follows the one active link of the next section, whose command is checked
		// here; this first one sets the three maximum stats.
		Assert.Equal(20, character.inventoryItemQuantity("max_Stamina"));
		Assert.Equal(8, character.inventoryItemQuantity("max_Skill"));
		Assert.Equal(9, character.inventoryItemQuantity("max_Luck"));

		Host.execute("Autoplay_activeLink OnClick");
		Assert.Equal(10, character.inventoryItemQuantity("Stamina"));
		Host.execute("Autoplay_activeLink OnClick");
		Assert.Equal(20, character.inventoryItemQuantity("Gold"));
		Host.execute("Autoplay_activeLink OnClick");
		Assert.False(character.carryingItem("Lantern"));
		// Losing the Lantern shows a popup that must be closed before the next link can be
		// clicked.
		Assert.Equal("You stumble in the dark and lose your Lantern.", text("PopupText"));
		Host.execute("AutoplayPopupButton_0 OnClick");
		Host.execute("Autoplay_activeLink OnClick");
		Assert.Equal(3, character.inventoryItemQuantity("TypeCountFilter"));

		Host.execute("Autoplay_activeLink OnClick");
		Assert.Equal(10, character.inventoryItemQuantity("Skill"));
		Assert.Equal(7, character.inventoryItemQuantity("Luck"));
		Assert.Equal(9, character.inventoryItemQuantity("max_Skill"));
		Assert.Equal(8, character.inventoryItemQuantity("max_Luck"));

		// The inventory is archived before the next link so the two JSON strings can be compared.
		string before = BBJSONParser.JsonEncode(character.archiveFromInventoryHash(character.inventory));
		Host.execute("Autoplay_activeLink OnClick");
		Assert.Equal(57, character.currentSectionID);
		// Section 57 must add only its _sv57 item; with that removed the inventory must match the
		// one saved before.
		character.inventory.Remove("_sv57");
		Assert.Equal(before, BBJSONParser.JsonEncode(character.archiveFromInventoryHash(character.inventory)));
	}
}
