/*
 * Plays the sample book through its scenes and checks reading: starting at section 1, links
 * blocked until the player holds an item, applying a section's effects when a link is followed,
 * turning pages, autosaving on quit and restarting after death. Each test starts a fresh game
 * through TestWorld and then drives the scene by sending Host commands of the form "objectName
 * method". A "#2" suffix picks the second object with the same name.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using Xunit;

public class ReadingTests
{
	/// <summary>
	/// Looks up the current page layout again on each call, since the layout can change when a
	/// scene loads.
	/// </summary>
	static BBMasterLayout layout()
	{
		return TestWorld.layout();
	}

	static string linkText(string name)
	{
		return TestWorld.text(name);
	}

	[Fact]
	public void PlayOpensSectionOneWithItsLinks()
	{
		TestWorld.startGame();
		Assert.Equal("mainMenu", Application.loadedLevelName);

		Host.execute("Play OnClick");

		Assert.Equal("GamePage", Application.loadedLevelName);
		Assert.Equal(1, BBGameController.instance.section.sectionID);
		Assert.Equal(1, layout().pageCount);
		// Section 1 shows one link the player can follow and one blocked link to section 45.
		Assert.Equal("Turn to 17", linkText("Autoplay_activeLink"));
		Assert.Equal("Turn to 45", linkText("blockedLink"));
		Assert.Equal(10, TestWorld.character().inventoryItemQuantity("Gold"));

		// Clicking a blocked link leaves the section as it was.
		Host.execute("blockedLink OnClick");
		Assert.Equal(1, BBGameController.instance.section.sectionID);

		TestWorld.character().pickupItemWithID("Key", 1);
		// Once the player holds the Key, a roll completion redraws the links and the blocked one
		// becomes a second active link; Gold staying at 10 shows the redraw does not apply the
		// section's effects again.
		layout().rollDidComplete();
		Assert.Equal("Turn to 45", linkText("Autoplay_activeLink#2"));
		Assert.Equal(10, TestWorld.character().inventoryItemQuantity("Gold"));
	}

	[Fact]
	public void FollowingALinkAppliesTheSectionAndAutosaves()
	{
		TestWorld.startGame();
		Host.execute("Play OnClick");
		Host.execute("Autoplay_activeLink OnClick");

		BBCharacter character = TestWorld.character();
		Assert.Equal(2, character.currentSectionID);
		Assert.Equal("Caves", character.mapPosition);
		// Entering section 2 changes the character as listed: Gold goes from 10 to 8, Key and Rope
		// are added, Bruise is not.
		Assert.Equal(8, character.inventoryItemQuantity("Gold"));
		Assert.True(character.carryingItem("Key"));
		Assert.True(character.carryingItem("Rope"));
		Assert.False(character.carryingItem("Bruise"));
		Assert.Contains("BBAutosaveBookmarkStep_2", BBGameController.instance.saveGameController.saveGames.ToArray());
		BBCharacter saved = BBGameController.instance.saveGameController.loadAutosavedCharacter();
		Assert.Equal(2, saved.currentSectionID);

		// The link of section 2 sits on a later page, so two swipes are needed before it can be
		// clicked.
		Host.execute("SwipeNavigation swipeLeft");
		Host.execute("SwipeNavigation swipeLeft");
		Host.execute("Autoplay_activeLink OnClick");
		Assert.Equal(3, character.currentSectionID);
		Assert.False(character.carryingItem("Rope"));
		Assert.False(character.carryingItem("Sword"));
		// Section 3 moves the Sword out of the inventory into the stash rather than deleting it.
		Assert.NotNull(character.stashedInventory["Sword"]);
		Assert.Equal(9, character.inventoryItemQuantity("Gold"));
	}

	[Fact]
	public void PagesTurnForwardAndBackWithinTheSection()
	{
		TestWorld.startGame();
		Host.execute("Play OnClick");
		Host.execute("Autoplay_activeLink OnClick");
		BBPageFlipper flipper = layout().pageFlipper;
		Assert.Equal(3, layout().pageCount);
		Assert.Equal(0, flipper.pageIndex);
		// Links are only made on the page that holds them, so none exists on the first page.
		Assert.Null(Host.find("Autoplay_activeLink"));

		Host.execute("SwipeNavigation swipeLeft");
		Host.execute("SwipeNavigation swipeLeft");
		// The third swipe goes past the last page; the index stays at 2 of 3.
		Host.execute("SwipeNavigation swipeLeft");
		Assert.Equal(2, flipper.pageIndex);
		Assert.NotNull(Host.find("Autoplay_activeLink#2"));

		Host.execute("SwipeNavigation swipeRight");
		Assert.Equal(1, flipper.pageIndex);
		Assert.Null(Host.find("Autoplay_activeLink"));
		// Going back hides the earlier page instead of destroying it.
		Assert.False((layout().pages[0] as BBLayoutPage).gameObject.activeSelf);
	}

	[Fact]
	public void QuittingAutosavesAndTheNextStartResumes()
	{
		// The same documents folder is shared by the three starts, so saves written before a quit
		// are read by the next start.
		string documents = TestWorld.newDocumentsFolder();
		TestWorld.startGame(documents);
		// Quitting right after a start, before any play, must not stop the later resume from
		// working.
		Host.quit();
		TestWorld.startGame(documents);
		Host.execute("Play OnClick");
		Host.execute("Autoplay_activeLink OnClick");
		TestWorld.character().pickupItemWithID("Lantern", 1);
		Host.quit();

		TestWorld.startGame(documents);
		Host.execute("Play OnClick");
		Assert.Equal(2, BBGameController.instance.section.sectionID);
		// The resumed character keeps the Lantern picked up just before quitting, which shows the
		// quit itself writes an autosave.
		Assert.Equal(2, TestWorld.character().inventoryItemQuantity("Lantern"));
		Assert.Equal(8, TestWorld.character().inventoryItemQuantity("Gold"));
	}

	[Fact]
	public void DeathReturnsToTheMenuAndTheNextPlayRestarts()
	{
		TestWorld.startGame();
		Host.execute("Play OnClick");
		// A link action of -1 kills the character; settle lets the move back to the menu finish.
		layout().linkActionTo(-1);
		Host.settle();

		Assert.Equal("mainMenu", Application.loadedLevelName);
		// The autosave keeps the dead character, and the next Play starts a new one at section 1
		// instead of resuming it.
		Assert.True(BBGameController.instance.saveGameController.loadAutosavedCharacter().isDead());

		Host.execute("Play OnClick");
		Assert.False(TestWorld.character().isDead());
		Assert.Equal(1, BBGameController.instance.section.sectionID);
		Assert.Equal("GamePage", Application.loadedLevelName);
	}
}
