/*
 * One inventory item's button, whose label is built by setInventoryItem. doTouchUp uses the item,
 * charging spells the configured stamina cost, and strikes the button out when the item can no
 * longer be used. With the "BBCheeseOn" preference at 1, "Provisions" in the label becomes the
 * configured cheese text.
 */
using UnityEngine;

public class BBUseItemAction : MonoBehaviour 
{
	BBInventoryItem itemToUse;
	public UILabel valueLabel;
	public UISprite buttonBackground;
	public UISprite strikethrough;
	
	GameObject delegateTarget;
	public float scaleFactor = 0.6f;
    
	public void setInventoryItem(BBInventoryItem newItem)
	{
		strikethrough.gameObject.SetActive(false);
		itemToUse = newItem;
		valueLabel.text = newItem.inventoryDescription();
		// Spells need stamina strictly above the cost. With a cost of 2, Stamina 2 is struck out
		// and Stamina 3 is usable.
		if(itemToUse.type == "spell" && BBGameController.instance.character.inventoryItemQuantity("Stamina") <= BBConfigManager.instance.intForKey("spell stamina cost"))
		{
			buttonBackground.gameObject.SetActive(false);
			strikethrough.gameObject.SetActive(true);
		}
		
		// Only one casing is replaced, and the capitalised form wins when both appear.
		if((valueLabel.text.Contains("Provisions") && PlayerPrefs.GetInt("BBCheeseOn",0) == 1))
		{
			valueLabel.text = valueLabel.text.Replace("Provisions",BBConfigManager.instance.stringForKey("cheese sandwiches"));
		}
		
		else if((valueLabel.text.Contains("provisions") && PlayerPrefs.GetInt("BBCheeseOn",0) == 1))
		{
			valueLabel.text = valueLabel.text.Replace("provisions",BBConfigManager.instance.stringForKey("cheese sandwiches"));
		}
		
		// Sprites change only when config has a "linkImage_" key for this gameID, whose value is
		// the base for "_off" and "_on" names.
		string path = BBConfigManager.instance.stringForKey("linkImage_"+newItem.gameID);
        if (path != null)
        {
            adjustSprite(path);
        }
	}
       
    public void adjustSprite(string linkImageBase)
    {
        string offSprite = linkImageBase + "_off";
        string onSprite = linkImageBase + "_on";

        UIImageButton b = GetComponent<UIImageButton>();
        b.hoverSprite = offSprite;
        b.normalSprite = offSprite;
        b.pressedSprite = onSprite;
        b.target.spriteName = b.normalSprite;

        // Resets the background to native size, then scales it by scaleFactor.
        buttonBackground.MakePixelPerfect();
        buttonBackground.transform.localScale *= scaleFactor;
    }
    
    public void doTouchUp()
    {
		Debug.Log ("BBUseItemAction");
		if(itemToUse != null)
		{
			if(itemToUse.type == "spell")
			{
				// The same threshold as setInventoryItem blocks the use, and the cost is deducted
				// before the spell is used.
				if(BBGameController.instance.character.inventoryItemQuantity("Stamina") <= BBConfigManager.instance.intForKey("spell stamina cost") )
				{
					return;
				}
				BBGameController.instance.character.dropItemWithID("Stamina",BBConfigManager.instance.intForKey("spell stamina cost"));
				BBGameController.instance.character.useItem(itemToUse,false);
			}
			else
			{
				BBGameController.instance.character.useItem(itemToUse,true);
			}
			// The description is rebuilt after use, so the cheese replacement is reapplied.
			valueLabel.text = itemToUse.inventoryDescription();
		
			if((valueLabel.text.Contains("Provisions") && PlayerPrefs.GetInt("BBCheeseOn",0) == 1))
			{
				valueLabel.text = valueLabel.text.Replace("Provisions",BBConfigManager.instance.stringForKey("cheese sandwiches"));
			}
			else if((valueLabel.text.Contains("provisions") && PlayerPrefs.GetInt("BBCheeseOn",0) == 1))
			{
				valueLabel.text = valueLabel.text.Replace("provisions",BBConfigManager.instance.stringForKey("cheese sandwiches"));
			}

			if(itemToUse.quantity < 1)
			{
				buttonBackground.gameObject.SetActive(false);
				strikethrough.gameObject.SetActive(true);
			}
			
			BBNotificationServer.instance.postNotification("BBItemWasUsedNotification");
		}
    }
}
