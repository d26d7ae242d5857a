/// <summary>
/// Shows a riddle in the shared popup panel and records the typed answer without scoring it against
/// a guess limit. The constructor copies the question, answers and hint settings from the record
/// and lowercases the answer list. doPopup hides the page buttons and builds the question screen
/// through showGuess. performPopupButtonAction gives the character a knowledge item naming the
/// guess, one more item for each configured answer the guess matches, and the link's own gameID
/// item. That last item makes isActiveFor return false afterwards.
/// </summary>
public class BBHouseTortureRiddleLink : BBPopupLink
{
	public int currentGuess = 0;
	public int maxGuesses = 2;
	public int hintGuessCount = 1000;
	public int hint2GuessCount = 1000;
	public string riddleQuestion; 
	public string riddleAnswers; 
	public string hint; 
	public string hint2;
	private int guessCount = 0;

	public BBHouseTortureRiddleLink(System.Collections.Hashtable aRecord) : base(aRecord) {
		// Record keys override these defaults only when they are present. Numbers go through
		// BBSystemHelper.intFromHashObject and text through an `as string` cast.
		maxGuesses = 1;
		hintGuessCount = 1000;
		hint2GuessCount = 1000;
		if(record["maxGuesses"] != null) {
			maxGuesses = BBSystemHelper.intFromHashObject(record["maxGuesses"]);
		}
		if(record["HintGuess#"] != null) {
			hintGuessCount = BBSystemHelper.intFromHashObject(record["HintGuess#"]);
		}
		if(record["Hint2Guess#"] != null) {
			hint2GuessCount = BBSystemHelper.intFromHashObject(record["Hint2Guess#"]);
		}		
		if(record["riddleQuestion"] != null) {
			riddleQuestion = record["riddleQuestion"] as string;
		}
		if(record["riddleAnswers"] != null) {
			riddleAnswers = record["riddleAnswers"] as string;
		}
		if(record["Hint"] != null) {
			hint = record["Hint"] as string;
		}
		if(record["Hint2"] != null) {
			hint2 = record["Hint2"] as string;
		}
		
		// The answers are lowercased once here, and performPopupButtonAction normalises them again
		// before comparing.
		riddleAnswers = riddleAnswers.ToLower();
		
	}
	
	public override bool isActiveFor(BBCharacter character) {
		// performPopupButtonAction always adds the gameID item, so after one answer the link stays
		// closed.
		if (character.carryingItem(gameID)) {
			return false;
		}
	
		return true;
	}
	
	public override BBLinkType activeLinkType() {
		return BBLinkType.RIDDLE;
	}
	
	public override void doPopup() {
		BBNotificationServer.instance.postNotification("BBHidePageButtons");
		showGuess();
	}

	public override void performPopupButtonAction(int actionIndex) {
		string guess = BBUIPopupPanel.sharedPopupPanel.inputString();
		UnityEngine.Debug.Log("GUESS: " +  guess);
		
		// The knowledge item is given for any guess, right or wrong. Its ID depends only on the
		// current section, so every guess in a section uses the same ID.
		string guessedRiddlesItemDescription = BBConfigManager.instance.stringForKey("house of hell riddle item name").Replace("<insert>",guess);
		string riddlesGuessedID = "riddleItemSection_"+BBGameController.instance.section.sectionID;
		BBInventoryItem invItem = new BBInventoryItem(riddlesGuessedID,"knowledge",guessedRiddlesItemDescription,1);
		BBGameController.instance.character.pickupItem(invItem);
		
		// The guess and each comma-separated answer are trimmed, lowercased and stripped of every
		// space before comparing, so "Dark Room" matches "darkroom".
		string[] answers = riddleAnswers.Split(","[0]);
		string lowerCaseGuess = guess.Trim().ToLower().Replace(" ", string.Empty);
		foreach(string answer in answers) {
			string trimmedAnswer = answer.Trim().ToLower().Replace(" ", string.Empty);
			if( lowerCaseGuess.Equals(trimmedAnswer) ) {
				// The reward ID is built from the normalised guess, which equals the matched
				// answer at this point.
				string riddleItem = BBConfigManager.instance.stringForKey("house of hell riddle item gameID").Replace("<insert>",lowerCaseGuess);
				UnityEngine.Debug.Log("GOT IT!!"+lowerCaseGuess+" "+ riddleItem);
				BBGameController.instance.character.pickupItemWithID(riddleItem,1);
			}
		}		
		pickupLinkItem(1); // to mark this roll item as complete
		finishPopup();
	}
	
	public void pickupLinkItem(int quantity) {
		BBInventoryItem invItem = new BBInventoryItem(gameID, "roll", gameID, quantity);
		BBGameController.instance.character.pickupItem(invItem);
	}
	
		
	private void showGuess() {
		string hintStr = riddleQuestion;
		string hintContent = BBConfigManager.instance.stringForKey("riddle hint");
		// guessCount starts at 0 and this method does not raise it, so the first hint shows only
		// when hintGuessCount is 1. If hint2GuessCount is also 1 or less, hint2 replaces the first
		// hint.
		if(hintGuessCount > 0 ) {
			if((guessCount+1) >= hintGuessCount) {
				hintContent = hintContent.Replace("<insert>",this.hint);
				hintStr = riddleQuestion + "\n" + hintContent;
			} 
			if( (guessCount+1) >= hint2GuessCount) {
				hintContent = BBConfigManager.instance.stringForKey("riddle hint").Replace("<insert>",this.hint2);
				hintStr = riddleQuestion + "\n" + hintContent;
			} 
		}
		
		BBUIPopupPanel.sharedPopupPanel.setPopupContents(hintStr);
		// There is one button, and it is registered by name with this link as the target.
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0,BBConfigManager.instance.stringForKey("riddle guess"));
		BBUIPopupPanel.sharedPopupPanel.setInputLabel("type your guess here");
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(0, "guessRiddle", this);
		BBUIPopupPanel.sharedPopupPanel.showPopup ();
	}
	
}
