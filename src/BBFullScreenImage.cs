/*
 * Shows one image full screen by loading it into an inline image and fading in a black backdrop
 * with it. A touch-up fades both out and destroys the object a second later.
 */
using UnityEngine;
 
public class BBFullScreenImage : MonoBehaviour
{
	public BBFader blackBackdrop;
	public BBFader imageFader;
	public BBInlineImage image;
	public bool showOnStart;
	public Camera  popupCamera;
	public string resourceDirectory = string.Empty;
	public string imageName = string.Empty;
	
	// Use this for initialization
	void Start ()
	{
		if(showOnStart)
		showImage();
	}
	
	public void showImage()
	{
		image.resourceDirectory = resourceDirectory;
		image.imageName = imageName;
		image.loadTexture();
		
		blackBackdrop.startFade();
		imageFader.startFade();
		
	}
	
	void doTouchUp()
	{
		blackBackdrop.startFadeIn(false);
		imageFader.startFadeIn(false);
		// The one-second delay lets both fade-outs play before the object is removed.
		Invoke("delayedDestroy", 1.0f);
	}
	
	void delayedDestroy()
	{
		Destroy(gameObject);
	}
}
