/*
 * Shows one bookmark row. Pressing it opens a yes/no popup, and the yes button calls doUseBookmark
 * by name on this object. That method fades the screen, loads the saved game, and reflows the
 * layout to the game's current section.
 */
using UnityEngine;


public class BBBookmarkItemDisplay : MonoBehaviour
{
	public string bookmarkName;
	public UILabel label;
	public BBSimpleFader theFader;

    public void setBookmark(string name)
	{
		label.text = name;
		bookmarkName = name;
	}

	void buttonDidPress()
	{
        string useItemString = BBConfigManager.instance.stringForKey("use item");
        // The "use item" text carries an <insert> placeholder that is replaced with the bookmark
        // name.
        string newContent = useItemString.Replace("<insert>", bookmarkName);
        
		BBUIPopupPanel.sharedPopupPanel.setPopupContents(newContent);
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 2;
		
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0, BBConfigManager.instance.stringForKey("use item yes"));
        // Actions are bound by method name, so renaming doUseBookmark breaks the yes button.
        BBUIPopupPanel.sharedPopupPanel.setButtonAction(0, "doUseBookmark", gameObject);
		
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(1, BBConfigManager.instance.stringForKey("use item no"));
        BBUIPopupPanel.sharedPopupPanel.setButtonAction(1, "nop", gameObject);
		
		BBUIPopupPanel.sharedPopupPanel.showPopup ();
		
	}

	public void doUseBookmark()
	{
		BBNotificationServer.instance.postNotification("BBCloseSettingsNotification");
		
		GameObject fader = GameObject.Find("SimpleFader");
		
		theFader = fader.GetComponent<BBSimpleFader>();
		theFader.target = null;
		
		theFader.turnOnCamera();
		
		theFader.fadeWithActions(delegate {
			
			BBNotificationServer.instance.postNotification("BBSlideOutBookmark");
            // The image cache is cleared after the saved game loads and before the reflow with the
            // section that game restored.
            BBGameController.instance.loadSavedGame(bookmarkName);
            
            BBMasterLayout master = FindObjectOfType(typeof(BBMasterLayout)) as BBMasterLayout;
			master.imageManager.clearCache();
			master.reflowWithSection(BBGameController.instance.section);
			master.pageFlipper.doSectionChangeFlip(false);
			
		},delegate {
			
			theFader.turnOffCamera();
			
		});
		
	}
	
	public void fadeOutComplete ()
	{

	}

}
