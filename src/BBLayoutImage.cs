/*
 * A page layout item shown as an image button; the sprite's scale serves as its width in line
 * layout, and it can be raised to sit with its text line. adjustSprite sets the button's sprites
 * and sizes both the sprite and the collider. pixelWidth and pixelHeight fetch the button and its
 * sprite on first use.
 */
using UnityEngine;
 
public class BBLayoutImage: BBLayoutItem
{
	
	
	private UISprite mySprite;
	private UIImageButton theButton;
	
	public float imageScale = 0.5f;
	public float collideScale = 0.7f;
	public float manualAdjustFactor = 0.15f;
	
	public void Start()
	{
		// Flags this item as an image, not a word, for the layout.
		isWord = false;
	}
	public void adjustSprite(string normalSpriteKey, string downSpriteKey)
	{
		
 		UIImageButton imageButton = GetComponent<UIImageButton>();
		imageButton.hoverSprite = normalSpriteKey;
		imageButton.normalSprite = normalSpriteKey;
		imageButton.pressedSprite = downSpriteKey;
		imageButton.target.spriteName = imageButton.normalSprite;
	 	imageButton.target.MakePixelPerfect();
		
		
		// Native size times imageScale, e.g. 100 x 60 at 0.5 gives 50 x 30.
		imageButton.target.gameObject.transform.localScale = imageButton.target.gameObject.transform.localScale * imageScale;
		
		// scale transform on box collider too:
		Vector3 colProposedSize = imageButton.target.gameObject.transform.localScale;
		// The collider is 70% of the sprite size, and its center is offset half a width right and
		// half a height down from the sprite's origin.
		colProposedSize = colProposedSize * collideScale;
		imageButton.GetComponent<BoxCollider>().size = colProposedSize;
		
		colProposedSize.x = colProposedSize.x / 2.0f; // NGUI likes the left corner
		colProposedSize.y = colProposedSize.y * -0.5f;
		imageButton.GetComponent<BoxCollider>().center = colProposedSize;	
		
	}
	
	public override void adjustVerticalPlacement()
	{
		
		if(!BBConfigManager.instance.boolForKey("page layout buttons auto adjust vertical placement"))
				return;
		
		float thisLineHeight = BBLinePool.instance.lineHeight;
			
		float buttonHeight = pixelHeight() ;
		
		float offsetFowJitterSpaceBelowAndAbove = buttonHeight * manualAdjustFactor;
		
	   
		float adjAmount = (buttonHeight - thisLineHeight) / 1.2f;
		
		Vector3 thePosition = transform.localPosition;
		
		thePosition.y +=	adjAmount;
		
		// make more vertical space if its a really fat button
		thePosition.y +=	offsetFowJitterSpaceBelowAndAbove	;
				
		transform.localPosition = thePosition;
	}
	
	public float pixelWidth()
	{
		if(theButton == null)
		theButton = GetComponent<UIImageButton>();
		
		if(mySprite == null)
		mySprite = theButton.target;
		
		return mySprite.gameObject.transform.localScale.x;
	}
	public float pixelHeight()
	{
		if(theButton == null)
		theButton = GetComponent<UIImageButton>();
		
		if(mySprite == null)
		mySprite = theButton.target;
		
		
		return mySprite.gameObject.transform.localScale.y;
	}
	
	public override float wordWidth()
	{
		return pixelWidth();
	}
	public override float relativeWordWidth()
	{
		return pixelWidth();
	}
	
	
}
