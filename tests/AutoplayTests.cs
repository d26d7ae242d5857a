/*
 * Opens a story section, finds its BBAutoPlayer and starts one of its autoplay modes through a
 * notification method, then advances simulated time with Engine.Run and checks where play went.
 * Visit order is read from inventory items named "_sv" plus the section ID, comparing their
 * pickupOrder so that a smaller value means an earlier visit. The first two tests set autoplayStop
 * when done, while the reading tests expect play to end on the main menu.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The autoplayer on the scene control, started by its notification messages on the game page.
/// </summary>
public class AutoplayTests
{
	static BBAutoPlayer openPageAndFindAutoplayer(int sectionID)
	{
		TestWorld.openSection(sectionID);
		// FindObjectOfType returns the first active BBAutoPlayer or null, so a page without one
		// gives null and the test fails on first use.
		return Object.FindObjectOfType(typeof(BBAutoPlayer)) as BBAutoPlayer;
	}

	static int visitOrder(int sectionID)
	{
		// inventoryItem returns null for a section never visited (the all-images test asserts this
		// for _sv3), so calling this for such a section throws.
		return TestWorld.character().inventoryItem("_sv" + sectionID).pickupOrder;
	}

	[Fact]
	public void APassPressesThePopupFirstAndWaitsWhileDiceAreOnScreen()
	{
		BBAutoPlayer autoplayer = openPageAndFindAutoplayer(1);
		// Screenshots go to the persistent data folder, where the first one is checked as
		// Screenshot_1.png.
		autoplayer.takeScreenshots = true;
		autoplayer.screenShotDirectory = Application.persistentDataPath + "/";
		bool pressed = false;
		BBUIPopupPanel.sharedPopupPanel.setPopupContents("A popup");
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(0, delegate { pressed = true; });
		BBUIPopupPanel.sharedPopupPanel.showPopup();
		BBDiceThrower thrower = GameObject.Find("DiceThrower").GetComponent<BBDiceThrower>();
		thrower.rollDelegate = thrower.gameObject;
		thrower.delegateMessage = "nothing";
		// The dice stay on screen until reset below, and that is what holds the autoplayer back.
		thrower.throwDice(2);

		autoplayer.BBStartAutoplayNotification();
		// One second is enough for the pass to press the popup button first and write its
		// screenshot; three more seconds leave the step number at 1 because the dice are still
		// showing.
		Engine.Run(1f);
		Assert.True(pressed);
		Assert.True(File.Exists(autoplayer.screenShotDirectory + "Screenshot_1.png"));
		Engine.Run(3f);
		Assert.Equal(1, TestWorld.character().stepNumber());

		// Once the dice are cleared, two seconds let the pass move on.
		thrower.reset();
		Engine.Run(2f);
		Assert.True(TestWorld.character().stepNumber() > 1);
		autoplayer.autoplayStop = true;
	}

	[Fact]
	public void APassTurnsThePagesBeforeItFollowsALink()
	{
		BBAutoPlayer autoplayer = openPageAndFindAutoplayer(2);
		BBPageFlipper flipper = Object.FindObjectOfType(typeof(BBPageFlipper)) as BBPageFlipper;

		autoplayer.BBStartAutoplayNotification();
		// After 0.1 seconds the page has turned but the section is still 2; a further second lets
		// the link be followed.
		Engine.Run(0.1f);
		Assert.Equal(1, flipper.pageIndex);
		Assert.Equal(2, TestWorld.character().currentSectionID);
		Engine.Run(1f);
		Assert.NotEqual(2, TestWorld.character().currentSectionID);
		autoplayer.autoplayStop = true;
	}

	[Fact]
	public void ReadingLikeABookVisitsTheSectionsInOrderAndStopsAtTheMainMenu()
	{
		BBAutoPlayer autoplayer = openPageAndFindAutoplayer(1);
		// Reading starts at section 78 and goes through 79 and 80 before the character dies and
		// the main menu loads; five more seconds check that it stays there.
		autoplayer.bookSectionIndex = 78;

		autoplayer.BBStartAutoplayReadLikeBookNotification();
		Engine.Run(15f);

		Assert.True(visitOrder(78) < visitOrder(79) && visitOrder(79) < visitOrder(80));
		Assert.Equal("mainMenu", Application.loadedLevelName);
		Assert.True(TestWorld.character().isDead());
		Engine.Run(5f);
		Assert.Equal("mainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void AllImagesJumpsFromImageToImage()
	{
		BBAutoPlayer autoplayer = openPageAndFindAutoplayer(1);

		autoplayer.BBStartAutoplayAllImagesNotification();
		Engine.Run(20f);

		// Sections 2, 60 and 80 are visited in that order, section 3 never, and the run ends on
		// the main menu.
		Assert.True(visitOrder(2) < visitOrder(60) && visitOrder(60) < visitOrder(80));
		Assert.Null(TestWorld.character().inventoryItem("_sv3"));
		Assert.Equal("mainMenu", Application.loadedLevelName);
	}
}
