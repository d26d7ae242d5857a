/*
 * A gallery thumbnail tied to one achievement: once gained, its sprite shows the achievement's
 * wall image, and a click opens the full image in the scene's "bigImage" viewer. Without an ID it
 * hides its sprites; otherwise it stays as set up until the achievement is gained. When isColor is
 * off, the image names drop "_col" and the viewer backdrop turns white instead of black.
 */
using UnityEngine;
 
public class BBBotZArtGalleryButton : MonoBehaviour
{
	public string imageName;
	public string achievementID = string.Empty;
	
	public UISprite mySprite;
	public UISprite[] extraSprites;
	
	public UILabel label;
	
	public bool isColor = true;
	
	public string wallImageSuffix = "_thumb";
	public string extensionToAdd = ".png";
	public float imageWidth = 768;
	public float imageHeight = 1024;
	public bool shiftNow;
	
	/// <summary>
	/// Runs in the editor: ticking shiftNow moves the button 2 units once, then resets the flag.
	/// </summary>
	void OnDrawGizmos()
	{
		if(!shiftNow)
			return;
			
		shiftNow = false;
		shiftOver(2);
	}
	
	public void shiftOver(int amount)
	{
		Vector3 newPos = transform.localPosition;
		// Objects whose name contains "retro" move left; all others move right.
		if(name.Contains("retro"))
		{
			newPos.x -= amount;
		}
		else
		{
			newPos.x += amount;
		}
		transform.localPosition = newPos;
	}
	
	public void updateDisplay()
	{
		if(achievementID.Length < 1)
		{
			 mySprite.gameObject.SetActive(false);	
			
			foreach(UISprite aSprite in extraSprites)
				aSprite.gameObject.SetActive(false);	
			
		 	return;
		}
		
		
		BBAchievement theAchievement = BBAchievementController.instance.achievementWithGameID(achievementID);
		if(theAchievement == null)
		{
			Debug.Log("CANNOT FIND ACHIEVEMENT FOR ID " + achievementID);
			return;
		}
		Debug.Log("ACHIEVEMENT2: " + achievementID);
		if(isColor && label != null)
		{
			// Shows only the description text before the first colon, e.g. "Title: how to earn"
			// gives "Title".
			label.text = theAchievement.description.Split(":"[0])[0];
		}
		
		if(BBAchievementController.instance.hasGainedAchievement(achievementID))
		{
			Debug.Log("HAS ACHIEVEMENT: " + achievementID);
			mySprite.gameObject.SetActive(true);
			foreach(UISprite aSprite in extraSprites)
				aSprite.gameObject.SetActive(true);
			
			if(theAchievement.wallImage == null)
			   return;
			
			// The wall image name becomes a sprite name by swapping the suffix for the extension,
			// e.g. "cat_thumb" becomes "cat.png" with the defaults.
			string imageToShow = theAchievement.wallImage.Replace(wallImageSuffix, extensionToAdd);
			
			// imageName is only set here, so OnClick does nothing until the achievement is gained
			// and displayed.
			imageName = theAchievement.imageRequired;
			if(!isColor)
			{
				imageToShow = imageToShow.Replace("_col",string.Empty);
				imageName = imageName.Replace("_col",string.Empty);
			}
				
			
			// MakePixelPerfect resets the sprite to its native size; restoring the saved scale
			// keeps the laid-out size.
			Vector3 previousScale = mySprite.gameObject.transform.localScale;			
			mySprite.spriteName = imageToShow;
		 	mySprite.MakePixelPerfect();
			mySprite.gameObject.transform.localScale = previousScale;
		}
		
		
		
	}
	
	public void OnClick()
	{
		if(imageName == null || imageName.Length < 1)
			return;
		

		GameObject bigImage = GameObject.Find("bigImage");
		
		if(isColor)
		{
			bigImage.SendMessage("setFlagColor", Color.black, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			bigImage.SendMessage("setFlagColor", Color.white, SendMessageOptions.DontRequireReceiver);	
		}
		
		BBBigImage bbbigImage = bigImage.GetComponent<BBBigImage>(); 
		
		// The viewer's default size is set before the image is requested.
		bbbigImage.defaultImageWidth = imageWidth;
		bbbigImage.defaultImageHeight = imageHeight;
		
				
		bigImage.SendMessage("showImageWithName", imageName, SendMessageOptions.DontRequireReceiver);
		
		BBNotificationServer.instance.postNotification("BBPlayBoxCheck");
	}
	
	public void scaleSprite(float scaleFactor)
	{
		foreach(UISprite aSprite in extraSprites)
		{
			aSprite.MakePixelPerfect();
			// Extra sprites take the main sprite's scale times the factor, and the collider takes
			// the main sprite's unscaled size.
			aSprite.gameObject.transform.localScale = mySprite.gameObject.transform.localScale * scaleFactor;
		}
		
		BoxCollider bc = gameObject.GetComponent<BoxCollider>();
			if(bc == null)
				return;
		
		// the box collider will be the same size as the sprite
		bc.size = mySprite.gameObject.transform.localScale; 
	}
}
