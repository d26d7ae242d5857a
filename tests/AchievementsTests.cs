/*
 * Drives the game through Host commands, TestWorld setup and direct controller calls, then checks
 * achievements through BBAchievementController and the achievement popup's text. Every test begins
 * with TestWorld.startGame and acts by named OnClick commands, direct calls or simulated waits
 * such as "wait 3". In the tests that gain an achievement by a direct call, Host.settle runs
 * before the popup is read. The restart test reuses one documents folder across two startGame
 * calls, so the second start reads what the first one saved.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

public class AchievementsTests
{
	static bool gained(string gameID)
	{
		return BBAchievementController.instance.hasGainedAchievement(gameID);
	}

	/// <summary>
	/// The achievement popup's text while it shows, else null.
	/// </summary>
	static string popupText()
	{
		// GameObject.Find must find the popup object, so this only works once the game scene is
		// up; a null result would throw here. Visibility is read from the x scale, not from
		// whether the object is active.
		GameObject popup = GameObject.Find("BBAchievementPopup");
		return popup.transform.localScale.x == 0 ? null : Host.find("AchievementText").GetComponent<UILabel>().text;
	}

	/// <summary>
	/// Presses Play, calls linkActionTo on the test layout with the section, then settles, so that
	/// effects of the jump such as queued achievement popups have run before the caller asserts.
	/// </summary>
	static void playTo(int sectionID)
	{
		Host.execute("Play OnClick");
		TestWorld.layout().linkActionTo(sectionID);
		Host.settle();
	}

	[Fact]
	public void AnItemAchievementNeedsEveryRequiredItemAndPopsUp()
	{
		TestWorld.startGame();
		Host.execute("Play OnClick");
		TestWorld.character().pickupItemWithID("Rope", 1);
		// The rope is dropped before the key is taken, yet the achievement is granted once the key
		// is picked up, so having taken an item once is what counts, not still holding it.
		TestWorld.character().dropItemWithID("Rope", 1);
		Assert.False(gained("achCaveExplorer"));
		Assert.Null(popupText());

		TestWorld.character().pickupItemWithID("Key", 1);
		Assert.True(gained("achCaveExplorer"));
		Assert.False(gained("achLuckyRoller"));
		// The gain shows at once through hasGainedAchievement, but the popup text is only checked
		// after settling.
		Host.settle();
		Assert.Equal("Achievement: Cave Explorer: find the rope and the key in the caves", popupText());
		// After 3 simulated seconds the popup is hidden again.
		Host.execute("wait 3");
		Assert.Null(popupText());
	}

	[Fact]
	public void TwoAchievementsInARowPopOneAfterTheOther()
	{
		TestWorld.startGame();
		// Section 60 gains two achievements: the popup shows Idol Finder first, replaces it with
		// Pilgrim after 3 seconds, and shows nothing 5 seconds later.
		playTo(60);
		Assert.Equal("Achievement: Idol Finder: take the idol from the shrine", popupText());
		Host.execute("wait 3");
		Assert.Equal("Achievement: Pilgrim: reach the hill shrine", popupText());
		Host.execute("wait 5");
		Assert.Null(popupText());
	}

	[Fact]
	public void ThreeSixesOrThreeOnesEarnTheDiceAchievements()
	{
		TestWorld.startGame();
		// Two sixes and two ones: neither value appears three times, so no dice achievement is
		// gained; 6, 6, 6 then gives only Lucky Roller, and 1, 1, 1 gives Unlucky Roller.
		BBStoryLinkAction.checkAchievementWithValues(new ArrayList { 6, 1, 6, 1 });
		Assert.False(gained("achLuckyRoller") || gained("achUnluckyRoller"));

		BBStoryLinkAction.checkAchievementWithValues(new ArrayList { 6, 6, 6 });
		Assert.True(gained("achLuckyRoller"));
		Assert.False(gained("achUnluckyRoller"));
		Host.settle();
		Assert.Equal("Achievement: Lucky Roller: roll three sixes at once", popupText());

		BBStoryLinkAction.checkAchievementWithValues(new ArrayList { 1, 1, 1 });
		Assert.True(gained("achUnluckyRoller"));
	}

	[Fact]
	public void CountsAndAchievementsSurviveARestart()
	{
		// One documents folder serves both starts, so the second startGame loads the counts and
		// achievements that the first run saved before Host.quit.
		string documents = TestWorld.newDocumentsFolder();
		TestWorld.startGame(documents);
		Host.execute("Play OnClick");
		Host.execute("Autoplay_activeLink OnClick");
		Host.quit();

		TestWorld.startGame(documents);
		Assert.True(gained("achCaveExplorer"));
		Assert.False(gained("achIdol"));
		Assert.Equal(1, BBAchievementController.instance.itemCount("Key"));
		Assert.Equal(10, BBAchievementController.instance.itemCount("Gold"));
	}

	[Fact]
	public void TheAchievementsScreenFillsTheButtonsInTheConfiguredOrder()
	{
		TestWorld.startGame();
		Host.execute("Play OnClick");
		Host.execute("Autoplay_activeLink OnClick");
		Host.execute("MainMenu OnClick");
		Host.execute("Achievements OnClick");

		// The cast works because FindObjectsOfType builds an array of the requested element type;
		// the test relies on the buttons coming back in the configured order.
		BBAchievementButton[] buttons = (BBAchievementButton[])Object.FindObjectsOfType(typeof(BBAchievementButton));
		Assert.Equal(new string[] { "Cave Explorer", "Pilgrim (locked)", "Idol Finder (locked)", "Lucky Roller (locked)", "Unlucky Roller (locked)" },
			buttons.Select(b => b.label.text).ToArray());
		// Five achievements fill five buttons, and the test expects no sixth button object.
		Assert.Null(Host.find("AchievementButton#6"));

		// Pressing a locked button still shows that achievement's popup with its description.
		Host.execute("AchievementButton#2 OnClick");
		Assert.Equal("Achievement: Pilgrim: reach the hill shrine", popupText());
	}

	[Fact]
	public void TheGalleryShowsGainedPicturesBigAndLockedCoversPopUp()
	{
		TestWorld.startGame();
		Host.execute("Gallery OnClick");
		// Before any gain the gallery has no picture image, and neither the picture nor the locked
		// cover opens the big image; the cover shows the Lucky Roller popup instead.
		Assert.Null(Host.find("GalleryPictureImage"));
		Host.execute("GalleryPicture OnClick");
		BBBigImage bigImage = Host.find("bigImage").GetComponent<BBBigImage>();
		Assert.False(bigImage.window.activeSelf);
		Host.execute("GalleryCover OnClick");
		Assert.False(bigImage.window.activeSelf);
		Assert.Equal("Achievement: Lucky Roller: roll three sixes at once", popupText());

		Host.execute("MainMenu OnClick");
		playTo(60);
		Assert.True(gained("achShrineArt"));
		Host.execute("MainMenu OnClick");
		Host.execute("Gallery OnClick");
		Assert.Equal("shrine_col.png", Host.find("GalleryPictureImage").GetComponent<UISprite>().spriteName);
		Assert.Equal("The Shrine", Host.find("GalleryPictureLabel").GetComponent<UILabel>().text);

		Host.execute("GalleryPicture OnClick");
		bigImage = Host.find("bigImage").GetComponent<BBBigImage>();
		Assert.True(bigImage.window.activeSelf);
		// The texture name lacks the .png that the sprite name carries; Resources.Load, for one,
		// names an asset after the requested path without the file extension.
		Assert.Equal("shrine_col", bigImage.imageRenderer.material.mainTexture.name);
		Host.execute("bigImage OnClick");
		Assert.False(bigImage.window.activeSelf);
	}

	[Fact]
	public void TheGainedCoverKeepsItsScaleWhenTheGalleryOpensTwice()
	{
		TestWorld.startGame();
		BBAchievementController.instance.gainAchievementWithID("achLuckyRoller", false);
		for (int i = 0; i < 2; i++) {
			Host.execute("Gallery OnClick");
			// 640 * 0.55 = 352, compared to 3 decimal places; the second pass checks that
			// reopening the gallery still leaves the cover at 352.
			Assert.Equal(640 * 0.55, Host.find("GalleryCoverImage").transform.localScale.x, 3);
			Host.execute("MainMenu OnClick");
		}
	}
}
