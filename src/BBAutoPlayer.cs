using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Test driver that polls the scene and clicks whatever it finds: popups, page flips, story links,
/// and menu, cover, gallery and achievement buttons.
/// </summary>
public class BBAutoPlayer : MonoBehaviour {
	
	public bool autoplayNow;
	public bool autoplayStop;
	public bool stopAtMainMenu;
	
	public bool takeScreenshots;
	public string screenShotDirectory = "/Users/exampleuser/Desktop/unityScreenShots/";
	
	private int screenshotCount = 0;
	
	public bool jumpToAllImages;
	private int imageSectionStart = 1;
	
	public bool readLikeBook;
	public int bookSectionIndex = 0;
	
	private List<BBStoryLinkAction> activeStoryLinks= new List<BBStoryLinkAction>();
	
	private static BBAutoPlayer sharedInstance;
	private bool doAutoplay = false;
	
	/// <summary>
	/// Looks up the scene's instance lazily and caches it. If none exists it logs and returns null.
	/// </summary>
	public static BBAutoPlayer instance {
		
		get {
			if ( sharedInstance == null ) {
	            sharedInstance = FindObjectOfType( typeof( BBAutoPlayer ) ) as BBAutoPlayer;
				if ( sharedInstance == null ) {
					Debug.Log("Could not locate a BBAutoPlayer object. You have to have exactly one BBAutoPlayer in the scene.");
				}
			}	
	        return sharedInstance;
		}	
	}

	// Use this for initialization
	void Start () {
		// Kept across scene loads so the play loop coroutine survives level changes.
		DontDestroyOnLoad(gameObject);
	}
	
	/// <summary>
	/// Each start sets its mode flags and then starts playLoop. Calling one while a loop runs
	/// starts a second coroutine.
	/// </summary>
	public void BBStartAutoplayNotification() {
		StartCoroutine( playLoop() );
	}
	
	public void BBStartAutoplayStopAtMainMenuNotification() {
		stopAtMainMenu = true;
		StartCoroutine( playLoop() );
	}
	
	public void BBStartAutoplayReadLikeBookNotification() {
		readLikeBook = true;
		stopAtMainMenu = true;
		StartCoroutine( playLoop() );
	}
	
	public void BBStartAutoplayAllImagesNotification() {
		Debug.Log("BBStartAutoplayAllImagesNotification");
		jumpToAllImages = true;
		stopAtMainMenu = true;
		StartCoroutine( playLoop() );
	}
		
	/// <summary>
	/// True if any BBDie object is active. While so, the loop waits instead of clicking.
	/// </summary>
	private bool diceAreActive() {
		
		BBDie[] diceArray = FindObjectsOfType( typeof(BBDie) ) as BBDie[];
		foreach(BBDie aDie in diceArray) {
			if (aDie.gameObject.activeSelf) {
				return true;
			}
		}
		
		return false;
	}
	
	private void takePicture() {
		if (!takeScreenshots) {
			return;
		}
		
		// The counter starts at 0 for each instance, so a new run reuses the same file names in
		// this directory.
		Application.CaptureScreenshot(screenShotDirectory + "Screenshot_" + screenshotCount + ".png");
		screenshotCount++;
	}
	
	/// <summary>
	/// Each pass handles at most one case and then continues. The checks run in priority order:
	/// stop request, popup, dice, page flip, story links, then scene-specific work.
	/// </summary>
	private IEnumerator playLoop() {
		
		doAutoplay = true;
		while( doAutoplay ) {
			
			if (autoplayStop) {
				doAutoplay = false;
				// The flag is cleared so a later start isn't stopped at once.
				autoplayStop = false;
				continue;
			}
			
			GameObject popup = GameObject.Find("AutoplayPopupButton_0");
			if (popup != null) {
				// Pictures are taken before and after the click, capturing both the popup and its
				// result.
				takePicture();
				yield return new WaitForSeconds(0.300f);
				popup.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
				yield return new WaitForSeconds(0.350f);
				takePicture();
				yield return new WaitForSeconds(0.300f);
				continue;
			}
			
			// if there're dice, wait for user to handle pop ups
			if (diceAreActive()) {
				yield return new WaitForSeconds(0.200f);
				continue;
			}
			
			// if theres more page left to flip, flip it
			BBPageFlipper[] pfArray = FindObjectsOfType( typeof(BBPageFlipper) ) as BBPageFlipper[];
			// Only the first flipper found is used. It is flipped until pageIndex reaches
			// pageCount - 1.
			if (pfArray.Length > 0 && pfArray[0].pageIndex < (pfArray[0].masterLayout.pageCount - 1)) {
				pfArray[0].BBFlipForward();
				yield return new WaitForSeconds(0.200f);
				continue;
			}
							
			// find all active story links
			yield return new WaitForSeconds(0.300f);
			loadActiveStoryLinks();
			
			// if we're reading like a book, just read then drill through links in order, flip pages as necessary
			if (readLikeBook) {
				Debug.Log("readLikeBook pre click");
				
				takePicture();
				// click an active story link
				clickActiveStoryLink();
				
				yield return new WaitForSeconds(0.600f);
				Debug.Log("readLikeBook post click and wait");			
				continue;
			}
			
			// if there's an active story link, tap it
			if ( activeStoryLinks.Count > 0 ) {
				Debug.Log("pre click");
				
				takePicture();
				// click an active story link
				clickActiveStoryLink();
				
				yield return new WaitForSeconds(1.2f);
				Debug.Log("post click and wait");
				continue;
			}
			
			// if we're on the main menu, pick a story
			if (Application.loadedLevel == 1) {
				BBConfigManager.instance.writeUsedConfigsToDisk();
				yield return new WaitForSeconds(1.2f);
				checkMainMenu(); // this might release the autommator
				yield return new WaitForSeconds(1.2f);
				continue;
			}
			
			// if we're on the cover, spin the dice
			if (Application.loadedLevelName == "bookCover") {
				yield return new WaitForSeconds(1.2f);
				checkBookCover(); // this might release the autommator
				yield return new WaitForSeconds(0.2f);
				continue;
			}
			
			// if we're on the gallery, open every image
			if (Application.loadedLevelName == "artGallery") {
				yield return new WaitForSeconds(1.2f);
				GameObject bigImage = GameObject.Find("bigImage");
				
				BBBotZArtGalleryButton[] galleryButtons = FindObjectsOfType( typeof(BBBotZArtGalleryButton) ) as BBBotZArtGalleryButton[];
			
				takePicture();
			
				// Each image is closed again before the next button is clicked.
				foreach(BBBotZArtGalleryButton button in galleryButtons) {				
					if (button.gameObject.activeSelf) {
						button.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
						yield return new WaitForSeconds(0.6f);
						bigImage.SendMessage("doCloseImage", SendMessageOptions.DontRequireReceiver);
						yield return new WaitForSeconds(0.3f);
					}			
				}
				
				// we want to click back to the previous scene
				BBSimpleSceneLoadAction[] loadActions = FindObjectsOfType( typeof(BBSimpleSceneLoadAction) ) as BBSimpleSceneLoadAction[];
				// The first scene-load button found is what leaves this scene.
				loadActions[0].SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			
				yield return new WaitForSeconds(1.2f);
				continue;
			}
			
			// if we're on the achievements page, open every image
			if (Application.loadedLevelName == "achievements") {
				yield return new WaitForSeconds(1.2f);
				GameObject popObject = GameObject.Find("BBAchievementPopup");
				
				takePicture();
			
				BBAchievementButton[] achievementButtons = FindObjectsOfType( typeof(BBAchievementButton) ) as BBAchievementButton[];
				foreach(BBAchievementButton button in achievementButtons) {				
					if (button.gameObject.activeSelf) {
						button.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
						yield return new WaitForSeconds(0.6f);
						popObject.SendMessage("unPop", SendMessageOptions.DontRequireReceiver);
						yield return new WaitForSeconds(0.3f);
					}			
				}
			
				// Take us back to the main menu
				BBSimpleSceneLoadAction[] loadActions = FindObjectsOfType( typeof(BBSimpleSceneLoadAction) ) as BBSimpleSceneLoadAction[];
				loadActions[0].SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			
				yield return new WaitForSeconds(1.2f);
				continue;
			}
			
			// nothing to do this time through
			yield return new WaitForSeconds(0.100f);
		}
	}
	
	private void checkBookCover() {
		// cover has a 4th die, so we need a different mechanism to restart the automator
		GameObject diceGo = GameObject.Find("Autoplay_bookCover");
		if (diceGo != null) {
			diceGo.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	private void checkMainMenu() {
		
		// if we just finished a story, we want to quit
		if (stopAtMainMenu) {
			doAutoplay = false;
			stopAtMainMenu = false;
			return;
		}
		
		Debug.Log("level " + Application.loadedLevel);
		if (Application.loadedLevel == 1) {
			
			// choose a random story button (weight "my warped border teeth" heavier)
			int coin = Random.Range(0, 6);
			if (coin < 5) {
				BBCheckPlayerStateAction[] buttonArray = FindObjectsOfType( typeof(BBCheckPlayerStateAction) ) as BBCheckPlayerStateAction[];
				if (buttonArray.Length > 0) {
					buttonArray[0].OnClick();
				}
			} else {
				BBSimpleSceneLoadAction[] buttonArray = FindObjectsOfType( typeof(BBSimpleSceneLoadAction) ) as BBSimpleSceneLoadAction[];
		
				int buttonInt = Random.Range(0,buttonArray.Length);
		
				buttonArray[buttonInt].OnClick();
			}
		}
	}
	
	private void loadActiveStoryLinks() {
		activeStoryLinks.Clear();
		BBStoryLinkAction[] linkArray = FindObjectsOfType( typeof(BBStoryLinkAction) ) as BBStoryLinkAction[];
		
		foreach(BBStoryLinkAction link in linkArray) {
			// Only links with this exact object name count as choices.
			if (link.gameObject.name == "Autoplay_activeLink") {
				activeStoryLinks.Add(link);
			}
		}
	}
	
	private void clickActiveStoryLink() {
		
		// special case, we're jumping through the story, not the active links
		if (jumpToAllImages) {
			jumpToNextImage();
			return;
		}
		
		// special case, we're jumping through the story, not the active links
		if (readLikeBook) {
			readLikeABook();
			return;
		}
		
		// there's only 1 choice, tap it instead of drawing
		if (activeStoryLinks.Count == 1) {
			activeStoryLinks[0].OnClick();
			return;
		}
		
		// now we choose one
		int linkIndex = Random.Range(0, activeStoryLinks.Count);
		
		activeStoryLinks[linkIndex].OnClick();
		activeStoryLinks.Clear();
	}
	
	/// <summary>
	/// Scans section IDs upward and jumps to the next one with an image. imageSectionStart
	/// persists, so each call resumes after the last hit.
	/// </summary>
	private void jumpToNextImage() {
		BBMasterLayout masterLayout = (GameObject.FindGameObjectWithTag("masterLayout")).GetComponent<BBMasterLayout>();
		// IDs are scanned up to 9999. Past that, the mode turns off and linkActionTo(-1) is
		// called.
		while (imageSectionStart < 10000) {
			BBSection section = BBGameController.instance.book.sectionWithID(imageSectionStart);
			int target = imageSectionStart;
			imageSectionStart++;
			
			if (section.hasImage) {
				masterLayout.linkActionTo(target);
				return;
			}
		}
		
		jumpToAllImages = false;
		masterLayout.linkActionTo(-1);
	}
	
	
	/// <summary>
	/// Jumps to sections in ID order, from bookSectionIndex through maxSectionID inclusive, then
	/// turns the mode off.
	/// </summary>
	private void readLikeABook() {
		BBMasterLayout masterLayout = (GameObject.FindGameObjectWithTag("masterLayout")).GetComponent<BBMasterLayout>();
		
		int endSection = BBGameController.instance.book.maxSectionID();
		
		if (bookSectionIndex <= endSection) {			
			int target = bookSectionIndex;
			bookSectionIndex++;
			masterLayout.linkActionTo(target);
		} else {
			readLikeBook = false;
			masterLayout.linkActionTo(-1);
		}
	}
}
