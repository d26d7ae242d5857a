/*
 * Acts on a tapped story link by its type. Blocks do nothing, and difficulty and skill links start
 * dice rolls, multi-part ones behind an intro popup. Other roll links roll or go to a tagged
 * combat controller, popup links show their popup, and arrow links apply item pickups and move to
 * the linked section. Dice results come back through rollDidFinishWithValues, which shows the
 * result popup and checks dice achievements. isRolling and disabled swipe navigation span from
 * startSimpleRoll to that result. Combat music fades in as a roll starts and out when its popup is
 * dismissed.
 */
using UnityEngine;
using System.Collections;

/*
	
	This is the aggregator class for the book UI. 
	It catches tap events and triggers the respective events based on the type of link: 
	goto other section, do a dice roll, or a skill roll 
	
*/

public class BBStoryLinkAction : MonoBehaviour 
{
	public BBMasterLayout linkDelegate;
	public BBStoryLink storyLink;
	
	BBDiceThrower diceThrower;
    BBMasterLayout masterLayout;
    
    GameObject soundFX;
    string soundKey;
	
	private bool isRolling = false;
	
    void Start() 
    {
        diceThrower = GameObject.Find ("DiceThrower").GetComponent<BBDiceThrower> ();		
        masterLayout = GameObject.FindGameObjectWithTag("masterLayout").GetComponent<BBMasterLayout>();
              
        if(diceThrower == null)
        {
            Debug.Log ("CANNOT FIND DiceThrower!!");
            return;
        }
        
        if(masterLayout == null)
        {
            Debug.Log ("CANNOT FIND masterLayout!!");
            return;
        }
    }
    
    public void preloadSection()
    {
        // Only positive section IDs are cached.
        if(storyLink.sectionID > 0)
        {
            BBGameController.instance.book.cacheSectionWithID(storyLink.sectionID);
        }
    }
	
	public void OnClick() 
	{
		if(isRolling) {
			return;
		}
		
		if(storyLink.isBlock())
		{
			return;
		}
		
		// Difficulty and skill links are tested before the general BBRollLink case, so they never
		// reach doRoll.
		if(storyLink is BBDifficultyLink)
		{
			startMultiPartRoll();
			return;
		}
		
		if(storyLink is BBSkillLink)
		{
			if( ((BBRollLink)storyLink).isSimpleRoll())
			{
				startSimpleRoll();
			}
			else
			{
				startMultiPartRoll();
			}
			startCombatMusic();
			BBNotificationServer.instance.postNotification("BBHidePageButtons");
			return;
		}
		
		if(storyLink is BBRollLink)
		{
			doRoll();
			return;
		}
		
		if(storyLink is BBPopupLink)
		{
			// sfx - mouse-click
			BBNotificationServer.instance.postNotification("BBPlayBoxCheck");
			((BBPopupLink)storyLink).popupDelegate = gameObject;
			((BBPopupLink)storyLink).doPopup();
			return;
		}
		
		if(storyLink.type == BBLinkType.ARROW)
		{
			// sfx - mouse-click
			BBNotificationServer.instance.postNotification("BBPlayBoxCheck");
			
			// do item pickup
			if(storyLink.pickupGameID != null && storyLink.pickupQty != 0)
			{
				if(storyLink.pickupQty > 0)
				{
					BBGameController.instance.character.pickupItemWithID(storyLink.pickupGameID,storyLink.pickupQty);
				}
				else
				{
					BBGameController.instance.character.dropItemWithID(storyLink.pickupGameID,Mathf.Abs(storyLink.pickupQty));
				}
			}
			
			masterLayout.linkActionTo(storyLink.sectionID);
		}
	}
    
    public void doRoll()
    {
        if(((BBRollLink)storyLink).isSimpleRoll() == true)
        {
            startSimpleRoll();
        }
        else
        {
            // Non-simple rolls on this path go to a combat controller rather than the dice
            // thrower.
            startRollController();
        }
        startCombatMusic();
		BBNotificationServer.instance.postNotification("BBHidePageButtons");
    }
	
	public void startRollController()
	{
		BBNotificationServer.instance.postNotification("BBPlayFight");
		
		// Tag precedence starts from "combatController", is overridden by the config key, then by
		// the link record's own combatControllerTag.
		string controllerTag = "combatController";
		if(BBConfigManager.instance.stringForKey("combatControllerTag") != null)
			controllerTag = BBConfigManager.instance.stringForKey("combatControllerTag");
		if(storyLink.record["combatControllerTag"] != null)
			controllerTag = storyLink.record["combatControllerTag"] as string;
			
		GameObject combatController = GameObject.FindGameObjectWithTag(controllerTag);
		if(combatController == null)
		{
			Debug.Log ("CANNOT FIND TAG: " + controllerTag);
			return;	
		}
		// The controller receives the link itself as the startCombat argument.
		combatController.SendMessage("startCombat",storyLink,SendMessageOptions.DontRequireReceiver);
	}
	
	public void startMultiPartRoll()
	{
		startCombatMusic();
		BBNotificationServer.instance.postNotification("BBHidePageButtons");
		
		string intro = ((BBRollLink)storyLink).multipartRollPopupIntroContent();
		string button = ((BBRollLink)storyLink).multipartRollPopupIntroOKButton();
		
		BBUIPopupPanel.sharedPopupPanel.setPopupContents(intro);
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
		
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel (0, button);		
		// The OK button calls startSimpleRoll through a delegate, so a multi-part intro ends in
		// the same roll path.
		BBUIPopupPanel.sharedPopupPanel.setButtonAction (0, delegate {
				startSimpleRoll();
			});
		
		BBUIPopupPanel.sharedPopupPanel.showPopup();
	}
	
	public void startSimpleRoll()
	{
		// OnClick ignores taps until rollDidFinishWithValues clears this flag.
		isRolling = true;	
		BBSwipeNavigation nav = FindObjectOfType (typeof(BBSwipeNavigation)) as BBSwipeNavigation;
        nav.navigationEnabled = false;
		
		// The thrower is reset, greyed and pointed at this object so its finish message arrives
		// here.
		diceThrower.reset();
		diceThrower.setAllDiceColor(Color.grey);
		diceThrower.rollDelegate = gameObject;
		diceThrower.delegateMessage = "rollDidFinishWithValues";
		
		//check if quick dice roll is on
		if(PlayerPrefs.GetInt("BBQuickdiceOn",0) == 1)
		{
			// sfx - initial roll start
			BBNotificationServer.instance.postNotification("BBPlayRoll");
			((BBRollLink)storyLink).quickRoll (diceThrower);
			return;
		}
				
		((BBRollLink)storyLink).rollWithDiceThrower (diceThrower);
	}

	
	public static void checkAchievementWithValues(ArrayList rolledResults)
	{
		// Three or more sixes, or three or more ones, grant the configured achievement. For
		// example, 6, 6, 6, 2 gives sixCount 3, and both achievements can fire in one roll.
		int sixCount = 0;
		int oneCount = 0;
		foreach(int val in rolledResults)
		{
			if(val == 6)
				sixCount ++;
			if(val == 1)
				oneCount ++;
		}
		if(sixCount > 2)
		{
			string achGameID = BBConfigManager.instance.stringForKey("luckyRollerAchievementGameID");
			BBAchievementController.instance.gainAchievementWithID(achGameID,true);
		}
		if(oneCount > 2)
		{
			string achGameID = BBConfigManager.instance.stringForKey("unluckyRollerAchievementGameID");
			BBAchievementController.instance.gainAchievementWithID(achGameID,true);
		}
	}
    
    // we get a message from the dice thrower when it's all done.
    public virtual void rollDidFinishWithValues(ArrayList rolledResults)
	{
        checkAchievementWithValues(rolledResults);
		
		// let's add the rolled values.
        int total = 0;
        // Sums the dice, so 4 and 5 give 9, and the link uses the total to set its outcome before
        // the popup text is read below.
        foreach(int num in rolledResults)
        {
            total += num;
        }
        
        // make a suitable message
        ((BBRollLink)storyLink).rollDidCompleteWithTotal(total);
		
		// The sound name is held until popupDismissed plays it.
		soundKey = ((BBRollLink)storyLink).finalSoundName();

        string content = ((BBRollLink)storyLink).simpleRollPopupContent();
        string button = ((BBRollLink)storyLink).simpleRollPopupOkButton();

        BBUIPopupPanel.sharedPopupPanel.setPopupContents(content);
        BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;

        BBUIPopupPanel.sharedPopupPanel.setButtonLabel (0, button);		
        BBUIPopupPanel.sharedPopupPanel.setButtonAction (0, delegate {
				popupDismissed();
			});

        BBUIPopupPanel.sharedPopupPanel.showPopup();
		// The layout hears of the completed roll as the popup opens, not when it is dismissed.
		masterLayout.rollDidComplete();
		isRolling = false;
		
		BBSwipeNavigation nav = FindObjectOfType (typeof(BBSwipeNavigation)) as BBSwipeNavigation;
        nav.navigationEnabled = true;
	}
    
    private void popupRollDidComplete()
    {  
       masterLayout.rollDidComplete();
    }
    
    private void popupDismissed()
    {
        diceThrower.reset();
        
        // SoundFX is looked up on first dismissal and then reused.
        if(soundFX == null)
        {
            soundFX = GameObject.Find("SoundFX");
        }
        // With no sound key nothing plays, but the dice are still reset and combat music still
        // stops.
        if(soundKey != null)
        {
            // play whatever sfx we said
            soundFX.SendMessage("playSoundWithName",soundKey,SendMessageOptions.DontRequireReceiver);
        }
        
        stopCombatMusic();
    }
    
    private void startCombatMusic()
    {
        // This config flag suppresses both the fade to combat and the fade back.
        if(BBConfigManager.instance.boolForKey("force combat music off"))
        {
            return;
        }
        BBNotificationServer.instance.postNotification("BBCrossfadeToCombat");
    }
    private void stopCombatMusic()
    {   
        if(BBConfigManager.instance.boolForKey("force combat music off"))
        {
            return;
        }
        BBNotificationServer.instance.postNotification("BBCrossfadeToBackground");
    }
}
