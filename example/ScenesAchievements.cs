using UnityEngine;

/// <summary>
/// Achievements: the popup kept with the scene control, the main menu's ways to the two scenes,
/// and the achievements screen and the art gallery.
/// </summary>
public static partial class Scenes
{
	/// <summary>
	/// The popup under the name BBAchievementPopup finds it by, hidden (scale 0) until it pops.
	/// </summary>
	static void addAchievementPopup(Transform parent)
	{
		GameObject popupObject = make("BBAchievementPopup", 0, -320, parent);
		popupObject.transform.localScale = Vector3.zero;
		BBAchievementPopup popup = popupObject.AddComponent<BBAchievementPopup>();
		popup.achievementLabel = label("AchievementText", "", 0, 0, popupObject.transform).GetComponent<UILabel>();
	}

	static void addAchievementMenuButtons()
	{
		button("Achievements", "Achievements", 0, -80).AddComponent<BBSimpleSceneLoadAction>().sceneToLoad = "achievements";
		button("Gallery", "Art gallery", 0, -160).AddComponent<BBSimpleSceneLoadAction>().sceneToLoad = "artGallery";
	}

	/// <summary>
	/// Scene 3: buttons with no fixed ID, which the view controller fills in the configured order.
	/// </summary>
	static void buildAchievements()
	{
		label("Title", "Achievements", 0, 300);
		GameObject view = make("AchievementView", 0, 0);
		view.AddComponent<BBAchievementViewController>();
		for (int i = 0; i < 6; i++) {
			GameObject buttonObject = button("AchievementButton", "", 0, 220 - 60 * i, view.transform);
			buttonObject.AddComponent<BBAchievementButton>().label = buttonObject.GetComponent<UILabel>();
		}
		button("MainMenu", "Main menu", 0, -370).AddComponent<BBSimpleSceneLoadAction>().sceneToLoad = "mainMenu";
	}

	/// <summary>
	/// Scene 4: a framed picture for the image achievement, an alternative cover that an achievement
	/// unlocks, and the big image. The pictures stay hidden until gained.
	/// </summary>
	static void buildArtGallery()
	{
		label("Title", "Art gallery", 0, 300);
		GameObject gallery = make("ArtGallery", 0, 0);
		gallery.AddComponent<BBArtGalleryViewController>();

		GameObject picture = make("GalleryPicture", -200, 100, gallery.transform);
		picture.AddComponent<BoxCollider>();
		BBBotZArtGalleryButton pictureButton = picture.AddComponent<BBBotZArtGalleryButton>();
		pictureButton.achievementID = "achShrineArt";
		pictureButton.label = label("GalleryPictureLabel", "", 0, -120, picture.transform).GetComponent<UILabel>();
		pictureButton.mySprite = prefab("GalleryPictureImage", picture.transform).AddComponent<UISprite>();
		UISprite frame = prefab("GalleryFrame", picture.transform).AddComponent<UISprite>();
		frame.spriteName = "galleryFrame";
		frame.gameObject.AddComponent<BBGallerySlightRotation>();
		pictureButton.extraSprites = new UISprite[] { frame };

		GameObject cover = make("GalleryCover", 200, 100, gallery.transform);
		cover.AddComponent<BoxCollider>();
		label("GalleryCoverLabel", "Alternative cover", 0, -120, cover.transform);
		BBGalleryCoverButton coverButton = cover.AddComponent<BBGalleryCoverButton>();
		coverButton.achievementID = "achLuckyRoller";
		coverButton.thumbImageName = "GAML/sampleImages/cover";
		coverButton.forceBigTexture = Resources.Load("GAML/sampleImages/cover") as Texture;
		coverButton.forceBigTexture_fr = coverButton.forceBigTexture;
		coverButton.mySprite = prefab("GalleryCoverImage", cover.transform).AddComponent<UISprite>();

		GameObject bigObject = make("bigImage", 0, 0);
		bigObject.AddComponent<BoxCollider>().enabled = false;
		BBBigImage bigImage = bigObject.AddComponent<BBBigImage>();
		bigImage.window = prefab("BigImageWindow", bigObject.transform);
		bigImage.backdrop = bigImage.window.AddComponent<UISprite>();
		bigImage.imageRenderer = make("BigImagePicture", 0, 0, bigImage.window.transform).AddComponent<Renderer>();

		button("MainMenu", "Main menu", 0, -370).AddComponent<BBSimpleSceneLoadAction>().sceneToLoad = "mainMenu";
	}
}
