using UnityEngine;
 
public class BBInlineImage : MonoBehaviour
{
	public string resourceDirectory = string.Empty;
	public string imageName = string.Empty;
	
	public Vector2 listedImageSize;
	
	public float maxWidth = 300;
	public float maxHeight = 500;
	
	public string placeholderName = "placeholder";
	
	public float finalWidth;
	public float finalHeight;
	
	public bool showAtStart;
	
	public Renderer imageRenderer;
	
	public string fullRezImageName;
	
	public GameObject fullScreenPrefab;
	
	void Start ()
	{
		if(showAtStart)
		{
			loadTexture();
		}
	}
	
	public void clearImage()
	{
	}
	
	/// <summary>
	/// A click reaches the image only while checkBigifyStatus leaves its collider on: it opens the
	/// image full screen. The full-screen image has no prefab of its own and ignores clicks.
	/// </summary>
	void OnClick()
	{
		if(fullScreenPrefab == null)
			return;
		
		GameObject fullScreen = Instantiate(fullScreenPrefab) as GameObject;
		fullScreen.name = fullScreenPrefab.name;
		BBFullScreenImage viewer = fullScreen.GetComponent<BBFullScreenImage>();
		viewer.resourceDirectory = resourceDirectory;
		viewer.imageName = imageName;
		viewer.image.listedImageSize = listedImageSize;
	}
	
	/// <summary>
	/// Zoom is allowed only when the config enables it and imageName is not in the comma-separated
	/// exception list.
	/// </summary>
	public void checkBigifyStatus()
	{
		if(!BBConfigManager.instance.boolForKey("allow image zooming"))
		{
			 
			// Assumes a BoxCollider exists, unlike loadTexture, which checks for one.
			gameObject.GetComponent<BoxCollider>().enabled = false;
			return; // no bigify
		}
		
		// its on, check exception list
		string exceptionList = BBConfigManager.instance.stringForKey("image zoom exception list");
		
		if(exceptionList == null)
		{
			gameObject.GetComponent<BoxCollider>().enabled = true;
			return; // no exceptions
		}
		
		string[] imagesNotAllowed = exceptionList.Split(","[0]);
		foreach(string theName in imagesNotAllowed )
		{
			if(theName == imageName)
			{
				gameObject.GetComponent<BoxCollider>().enabled = false;
				return;
			}
			
		}
	    
		// made it this far, allowed
		gameObject.GetComponent<BoxCollider>().enabled = true;
		return;
	}
	public void loadTexture()
	{
		
		string fullRezImageName = imageName;
		// if our skin mode is set to 1, remove color suffix 
        if(PlayerPrefs.GetInt("BBSkinMode", 0) == 1){
		fullRezImageName = imageName.Replace("_col", string.Empty);
        }
				
        this.fullRezImageName = fullRezImageName;

		BBResourceLoader.findFullRezImage(this, fullRezImageName, imageRenderer.material, 0.2f);
		setSize();
		
		imageRenderer.gameObject.transform.localScale = new Vector3(finalWidth, finalHeight, 1);
		
		BoxCollider bc = gameObject.GetComponent<BoxCollider>();
			if(bc != null)
				bc.size = new Vector3(finalWidth, finalHeight, 1);
					
		// Unloads textures that are no longer used once the new one is assigned.
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		
		checkBigifyStatus();
		
	}
	
	private void setSize()
	{
		
		maxHeight=BBOrientationController.instance.maxInlineImageHeight;
		maxWidth= BBOrientationController.instance.maxInlineImageWidth;
		
		finalWidth	= listedImageSize.x;
		finalHeight	= listedImageSize.y;
		
		// Images smaller than the limits on both sides keep their listed size.
		if(finalWidth < maxWidth && finalHeight < maxHeight)
		{
			return;
		}
		else
		{
		// The side furthest over its limit sets the scale, e.g. 600x400 with maxWidth 300 and
		// maxHeight 400 gives 0.5, making it 300x200.
		float proportion = maxHeight / finalHeight;
		
		if(maxWidth / finalWidth < proportion)
			proportion = maxWidth / finalWidth;
		
		finalWidth = finalWidth * proportion;
		finalHeight = finalHeight * proportion;
		}
	
		// Then it is shrunk again if it is still wider than the screen.
		if(finalWidth > BBGameScreen.Width())
		{
			float otherProp = BBGameScreen.Width() / finalWidth;
			finalWidth = finalWidth * otherProp;
			finalHeight = finalHeight * otherProp;
		}
		
	}
}
