/// <summary>
/// Runs an interactive riddle in the shared popup panel as a chain of screens: the question, then
/// correct, wrong or fail. Each screen is built by a show method and reached through delayed
/// callbacks. guessRiddle counts each attempt in guessCount and compares the lowercased input with
/// the comma-separated answers. A pass or a fail grants a gameID+PASS or gameID+FAIL item whose
/// quantity is the guess count, plus the gameID item itself; cancelling grants nothing. guessCount
/// is not reset anywhere in this class, so it persists on the instance when the popup is reopened.
/// </summary>
public class BBRiddleLink : BBPopupLink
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

	public BBRiddleLink(System.Collections.Hashtable aRecord) : base(aRecord) {
		// Without a maxGuesses key the riddle allows one guess. The hint counts default to 1000,
		// so a hint needs 999 earlier guesses unless the record lowers the count.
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
		
		// The answers are only lowercased, not trimmed, and guessRiddle compares exact strings.
		// Spaces around the commas therefore become part of each answer.
		riddleAnswers = riddleAnswers.ToLower();
	}

	/// <summary>
	/// Holding the configured lockout item closes every riddle. The lockout item is read from the
	/// game controller's character, not the argument.
	/// </summary>
	public override bool isActiveFor(BBCharacter character) {
		string timeHackItemID = BBConfigManager.instance.stringForKey("riddle lockout gameid");
		// A null config value skips the lockout check.
		if (timeHackItemID != null) {
			if (BBGameController.instance.character.inventoryItemQuantity(timeHackItemID) > 0) {
				return false;
			}
		}
		return base.isActiveFor(character);
	}
	
	public override BBLinkType activeLinkType() {
		return BBLinkType.RIDDLE;
	}
	
	public override void doPopup() {
		BBNotificationServer.instance.postNotification("BBHidePageButtons");
		showGuess();
	}
	
	public void guessRiddle() {
		string guess = BBUIPopupPanel.sharedPopupPanel.inputString().ToLower();
		// The guess is counted before matching, so the PASS quantity includes the correct guess: a
		// right answer on the second try gives quantity 2.
		guessCount++;
		
		string[] answers = riddleAnswers.Split(","[0]);
		foreach(string answer in answers) {
			if( guess == answer ) {
				// Each outcome screen opens after 0.5 seconds, and the return makes sure only one
				// screen is scheduled per guess.
				BBAnimationHelper.playAfterDelay( 0.5f, () => {
					this.showCorrect();
				});
				return;		
			} 
		}
		
		// maxGuesses of 0 or less allows unlimited guesses. With maxGuesses 2 the second wrong
		// guess fails.
		if(maxGuesses > 0 && guessCount >= maxGuesses) {
			BBAnimationHelper.playAfterDelay( 0.5f, () => {
				this.showFail();
			});
			return;
		}
		
		// Any other wrong guess offers a retry or giving up.
		BBAnimationHelper.playAfterDelay( 0.5f, () => {
				this.showWrong();
		});		
	}
	
	private void showCorrect() {
		BBUIPopupPanel.sharedPopupPanel.setPopupContents(
			BBConfigManager.instance.stringForKey("riddle correct")
		);
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0,BBConfigManager.instance.stringForKey("riddle correct ok"));
		// The button stores a closure, so pressing it calls passRiddle on this instance.
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(0, () => {
			this.passRiddle();
		});
		BBUIPopupPanel.sharedPopupPanel.showPopup ();
	}
	
	private void showFail() {
		BBUIPopupPanel.sharedPopupPanel.setPopupContents(
			BBConfigManager.instance.stringForKey("riddle fail")
		);
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0,BBConfigManager.instance.stringForKey("riddle fail ok"));
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(0, () => {
			this.failRiddle();
		});
		BBUIPopupPanel.sharedPopupPanel.showPopup ();
	}
	
	private void showWrong() {
		BBUIPopupPanel.sharedPopupPanel.setPopupContents(
			BBConfigManager.instance.stringForKey("riddle wrong")
		);
		// Retry goes back to showGuess, which works out the hints again from the updated
		// guessCount. Give up closes the popup without recording any outcome.
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 2;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0,BBConfigManager.instance.stringForKey("riddle try again"));
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(0, () => {
			BBAnimationHelper.playAfterDelay( 0.5f, () => {
				this.showGuess();
			});
		});
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(1,BBConfigManager.instance.stringForKey("riddle give up"));
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(1, () => {
			BBAnimationHelper.playAfterDelay( 0.5f, () => {
				this.cancelRiddle();
			});
		});
		BBUIPopupPanel.sharedPopupPanel.showPopup ();
	}
	private void showGuess() {
		string hintStr = riddleQuestion;
		string hintContent = BBConfigManager.instance.stringForKey("riddle hint");
		// Hints apply only when hintGuessCount is positive. Once its count is reached, hint2 takes
		// the place of the first hint.
		if(hintGuessCount > 0 ) {
			// Example: with hintGuessCount 2 and hint2GuessCount 3, no hint shows before the first
			// guess. The first hint shows at guessCount 1, and hint2 from guessCount 2 on.
			if((guessCount+1) >= hintGuessCount) {
				hintContent = hintContent.Replace("<insert>",this.hint);
				hintStr = riddleQuestion + "\n" + hintContent;
			} 
			if( (guessCount+1) >= hint2GuessCount) {
				// This is rebuilt from the config template because hintContent may already have
				// had its placeholder filled with the first hint.
				hintContent = BBConfigManager.instance.stringForKey("riddle hint").Replace("<insert>",this.hint2);
				hintStr = riddleQuestion + "\n" + hintContent;
			} 
		}
		
		BBUIPopupPanel.sharedPopupPanel.setPopupContents(hintStr);
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 2;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0,BBConfigManager.instance.stringForKey("riddle guess"));
		BBUIPopupPanel.sharedPopupPanel.setInputLabel(BBConfigManager.instance.stringForKey("riddle input"));
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(0, () => {
			this.guessRiddle();
		});
		// Cancel here also ends the popup without recording a result.
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(1,BBConfigManager.instance.stringForKey("riddle guess cancel"));
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(1, () => {
			this.cancelRiddle();
		});
		BBUIPopupPanel.sharedPopupPanel.showPopup ();
	}
	
	private void passRiddle() {
		string gameIDStr = gameID + "PASS";
		// The PASS quantity is the number of guesses taken. The gameID item is given with quantity
		// 1 in both outcomes.
		BBInventoryItem resultItem = new BBInventoryItem(gameIDStr, "roll", gameIDStr, guessCount);
		BBGameController.instance.character.pickupItem(resultItem);
		BBInventoryItem doneItem = new BBInventoryItem(gameID, "roll", gameID, 1);
		BBGameController.instance.character.pickupItem(doneItem);
		// Only a pass grants the record's extraIDs.
		this.pickupExtraIDs();
		this.finishPopup();	
	}

	private void failRiddle() {
		string gameIDStr = gameID + "FAIL";
		BBInventoryItem resultItem = new BBInventoryItem(gameIDStr, "roll", gameIDStr, guessCount);
		BBGameController.instance.character.pickupItem(resultItem);
		BBInventoryItem doneItem = new BBInventoryItem(gameID, "roll", gameID, 1);
		BBGameController.instance.character.pickupItem(doneItem);
		this.finishPopup();	
	}

	private void cancelRiddle() {
		this.finishPopup();	
	}
}
