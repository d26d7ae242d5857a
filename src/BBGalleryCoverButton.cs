/*
 * A gallery cover that stays locked until its achievement is gained; then it shows a thumbnail
 * sprite. Once unlocked, a click opens a fixed texture in the "bigImage" viewer with the backdrop
 * color. While locked, a click shows the achievement popup instead. When the stored language is
 * "fr", the French texture replaces the default one.
 */
using UnityEngine;
 
public class BBGalleryCoverButton : MonoBehaviour
{
	public UISprite mySprite;
	public bool didAchieve;
	public Texture forceBigTexture;
	
	public Texture forceBigTexture_fr;
	
	public string achievementID = "111MckennaMasterpiece";
	public string thumbImageName = "altCoverThumb~ipad";
	public Color backdropColor = Color.black;
	
	public float forceWidth = 640;
	public float forceHeight = 960;
	
	public float spriteSizeFactor = 0.55f;
	
	public void Start()
	{
		
		//check the language and load the appropriate background
		string language = PlayerPrefs.GetString("au.com.privivel.language", "en");
		// The language comes from PlayerPrefs and defaults to "en" when unset.
		if(language == "fr")
		{
			forceBigTexture = forceBigTexture_fr;
		}
		
		BBNotificationServer.instance.registerForLateLoad(gameObject);
	}
	
	public void lateLoad()
	{
		// reorg gallery can make this fail, so we late instantiate the sprite to activate it
		updateDisplay();
	}
	public void updateDisplay()
	{
		if(achievementID.Length < 1)
		{
			return;
		}
		
		
		if(BBAchievementController.instance.hasGainedAchievement(achievementID))
		{
			// didAchieve is only set when the sprite exists, so without a sprite, clicks keep
			// showing the popup.
			if(mySprite == null)
			{
				return;
			}
			mySprite.gameObject.SetActive(true);
			
			mySprite.spriteName = thumbImageName;			
		 	mySprite.MakePixelPerfect();
			// Native size times spriteSizeFactor, e.g. a sprite 200 wide becomes 110 at 0.55.
			mySprite.gameObject.transform.localScale = mySprite.gameObject.transform.localScale * spriteSizeFactor;
			didAchieve = true;
		}
		
		
		
	}
	public void OnClick()
	{

		if(!didAchieve)
		{
			// show popup
			
			BBAchievementPopup.popupWithAchievement(achievementID);
			
			return;
		}
		
		if(forceBigTexture != null)
		{
			GameObject bigImage = GameObject.Find("bigImage");
			BBBigImage theBigImage = bigImage.GetComponent<BBBigImage>();
			
			theBigImage.setFlagColor(backdropColor);
			// The texture is shown at forceWidth by forceHeight rather than at its own size.
			theBigImage.showTexture(forceBigTexture, forceWidth, forceHeight);
			
			return;
		}
		
		GameObject bigImage1 = GameObject.Find("bigImage");
		BBBigImage theBigImage1 = bigImage1.GetComponent<BBBigImage>();
		
		theBigImage1.setFlagColor(backdropColor);
		theBigImage1.showTexture(forceBigTexture, forceWidth, forceHeight);
		
		return;
		
	}
}
