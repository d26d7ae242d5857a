/*
 * Checks that swipes and taps on the page turn pages or bring up the menu, using a drag helper
 * that moves the mouse, presses on the SwipeNavigation object, moves again and releases. The page
 * is read from the page flipper's index after each gesture.
 */
using UnityEngine;
using Xunit;

public class GestureTests
{
	static int page()
	{
		return TestWorld.layout().pageFlipper.pageIndex;
	}

	static void drag(int x, int y, int toX, int toY)
	{
		Host.execute("mouse " + x + " " + y);
		Host.execute("mouse down SwipeNavigation");
		Host.execute("mouse " + toX + " " + toY);
		Host.execute("mouse up");
	}

	static void openThreePageSection()
	{
		TestWorld.startGame();
		Host.execute("Play OnClick");
		Host.execute("Autoplay_activeLink OnClick");
	}

	[Fact]
	public void SwipesPastTheirThresholdAlongTheirAxisTurnPages()
	{
		openThreePageSection();
		// A 15 px leftward swipe is too short; 30 px turns to the next page.
		drag(600, 400, 585, 400);
		Assert.Equal(0, page());
		drag(600, 400, 570, 400);
		Assert.Equal(1, page());

		// A swipe with more vertical than horizontal travel turns no page and shows no menu.
		drag(600, 400, 570, 460);
		Assert.Equal(1, page());
		Assert.Null(Host.find("MainMenu"));

		drag(500, 400, 530, 400);
		Assert.Equal(0, page());

		// At twice the width the threshold grows: 30 px is no longer enough, but 50 px is.
		Screen.width = 2048;
		try {
			openThreePageSection();
			drag(600, 400, 570, 400);
			Assert.Equal(0, page());
			drag(600, 400, 550, 400);
			Assert.Equal(1, page());
		} finally {
			Screen.width = 1024;
		}
	}

	[Fact]
	public void TapsWithinTheirThirdOfTheScreenAndWithoutMovement()
	{
		openThreePageSection();
		// A tap in the right third turns forward, and one in the left third turns back.
		drag(900, 384, 900, 384);
		Assert.Equal(1, page());
		drag(100, 384, 100, 384);
		Assert.Equal(0, page());

		drag(512, 384, 512, 384);
		Assert.Null(Host.find("MainMenu"));
		drag(512, 384, 524, 384);
		Assert.Null(Host.find("MainMenu"));
		drag(512, 384, 518, 390);
		Assert.NotNull(Host.find("MainMenu"));

		drag(900, 384, 900, 384);
		// Limiting taps to a normalized x up to 1/3 and y up to 0.5 makes a tap at y 500 miss,
		// since 500 / 768 ≈ 0.65, while y 300 gives about 0.39 and still turns back a page.
		Host.find("SwipeNavigation").GetComponent<BBTapRecognizer>().normalizedMaximum = new Vector2(1f / 3, 0.5f);
		drag(100, 500, 100, 500);
		Assert.Equal(1, page());
		drag(100, 300, 100, 300);
		Assert.Equal(0, page());
	}
}
