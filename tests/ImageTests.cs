/*
 * Opens the watchtower section and checks how inline images are sized, shown full screen, given
 * zoom and cached, and how a link drawn as an image is placed and followed. Sizing tests set
 * listedImageSize and call loadTexture again, which recomputes finalWidth and finalHeight under
 * the orientation controller's limits and the screen width.
 */
using UnityEngine;
using Xunit;

public class ImageTests
{
	/// <summary>
	/// Section 80, through its link on section 1: it shows the tower image.
	/// </summary>
	static BBInlineImage openWatchtower()
	{
		TestWorld.startGame();
		Host.execute("Play OnClick");
		// Every story link labelled Turn to 80 gets the click, and settle lets the new section
		// finish laying out.
		foreach (BBStoryLinkAction link in (BBStoryLinkAction[])Object.FindObjectsOfType(typeof(BBStoryLinkAction))) {
			if (link.GetComponent<UILabel>().text == "Turn to 80") {
				link.SendMessage("OnClick");
			}
		}
		Host.settle();
		return Host.find("image_tower").GetComponent<BBInlineImage>();
	}

	[Fact]
	public void SectionImageShowsWithinTheLimitsAndOpensFullScreen()
	{
		BBInlineImage tower = openWatchtower();
		Assert.Equal(500, tower.finalWidth);
		Assert.Equal(375, tower.finalHeight);
		Assert.Equal("tower", tower.imageRenderer.material.mainTexture.name);
		Assert.Equal(1f, tower.imageRenderer.material.color.a);

		Host.execute("image_tower OnClick");
		BBFullScreenImage fullScreen = Host.find("FullScreenImage").GetComponent<BBFullScreenImage>();
		Assert.Equal("tower", fullScreen.image.imageRenderer.material.mainTexture.name);
		Material backdrop = fullScreen.blackBackdrop.renderer.material;
		Assert.Equal(1f, backdrop.color.a);

		// Closing the full-screen view fades the black backdrop to transparent.
		Host.execute("FullScreenImage doTouchUp");
		Assert.Null(Host.find("FullScreenImage"));
		Assert.Equal(0f, backdrop.color.a);
	}

	[Fact]
	public void ALinkWithALinkImageIsAnImageButtonRaisedByItsHeightThatFollowsTheLink()
	{
		openWatchtower();
		GameObject button = Host.find("Autoplay_activeLink");
		Assert.Equal("GAML/sampleImages/spyglass_off", button.GetComponent<UIImageButton>().target.spriteName);
		Assert.Equal("GAML/sampleImages/spyglass_on", button.GetComponent<UIImageButton>().pressedSprite);
		Assert.Equal(32f, button.GetComponent<BBLayoutImage>().wordWidth());
		float raised = button.transform.localPosition.y - Host.find("Autoplay_activeLink#2").transform.localPosition.y;
		// The expected raise is 36 + (32 − 36) / 1.2 + 32 × 0.15 = 36 − 3.333 + 4.8 ≈ 37.467,
		// compared to three decimal places.
		Assert.Equal(36 + (32 - 36) / 1.2 + 32 * 0.15, raised, 3);

		Host.execute("Autoplay_activeLink OnClick");
		Assert.Equal(1, BBGameController.instance.section.sectionID);
		Assert.True(TestWorld.character().carryingItem("Spyglass"));
	}

	[Fact]
	public void SizingKeepsSmallImagesAndScalesIntoTheLimitsThenTheScreen()
	{
		BBInlineImage image = openWatchtower();

		image.listedImageSize = new Vector2(400, 300);
		image.loadTexture();
		Assert.Equal(new Vector2(400, 300), new Vector2(image.finalWidth, image.finalHeight));

		image.listedImageSize = new Vector2(300, 800);
		image.loadTexture();
		// 300×800 is too tall, so both sides are halved to 150×400; the renderer's scale carries
		// the same size.
		Assert.Equal(new Vector2(150, 400), new Vector2(image.finalWidth, image.finalHeight));
		Assert.Equal(new Vector3(150, 400, 1), image.imageRenderer.transform.localScale);

		Screen.width = 400;
		try {
			image.listedImageSize = new Vector2(800, 600);
			image.loadTexture();
			// With the screen 400 wide, 800×600 is scaled by one half to 400×300.
			Assert.Equal(new Vector2(400, 300), new Vector2(image.finalWidth, image.finalHeight));
		} finally {
			Screen.width = 1024;
		}

		BBOrientationController.instance.maxInlineImageWidth = 300;
		BBOrientationController.instance.maxInlineImageHeight = 600;
		image.listedImageSize = new Vector2(450, 500);
		image.loadTexture();
		// Within limits of 300×600, 450×500 is scaled by 300/450 to 300×333.3.
		Assert.Equal(new Vector2(300, 500 * 300 / 450f), new Vector2(image.finalWidth, image.finalHeight));
	}

	[Fact]
	public void ZoomFollowsTheConfigAndItsExceptionList()
	{
		BBInlineImage image = openWatchtower();
		Assert.True(image.GetComponent<BoxCollider>().enabled);

		image.imageName = "cave";
		image.loadTexture();
		// The cave image gets no zoom collider, and the tower loses its collider too once the
		// config turns zooming off.
		Assert.False(image.GetComponent<BoxCollider>().enabled);

		image.imageName = "tower";
		BBConfigManager.instance.configuration["allow image zooming"] = "NO";
		image.loadTexture();
		Assert.False(image.GetComponent<BoxCollider>().enabled);
	}

	[Fact]
	public void LoaderKeepsImagesUntilTheCacheIsCleared()
	{
		BBInlineImage image = openWatchtower();
		Texture first = image.imageRenderer.material.mainTexture;

		PlayerPrefs.SetInt("BBSkinMode", 1);
		image.imageName = "tower_col";
		image.loadTexture();
		// While cached, loading again hands back the same texture object even with skin mode on
		// and another image name; after clearCache a new texture named tower is loaded.
		Assert.Same(first, image.imageRenderer.material.mainTexture);

		new BBResourceLoader().clearCache();
		image.loadTexture();
		Assert.NotSame(first, image.imageRenderer.material.mainTexture);
		Assert.Equal("tower", image.imageRenderer.material.mainTexture.name);
	}
}
