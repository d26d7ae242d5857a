/*
 * Runs a dice-based fight between the player character and one or more enemies listed on a
 * BBCombatLink, driving the combat sheet, the dice and a shared popup panel. startCombat reads
 * stamina, luck and skill from inventory item quantities, loads the first enemy and opens the
 * first popup. Each popup button names a method on this GameObject; that method rolls dice through
 * BBDiceThrower (or quick random values) and hands the results to a handler that computes both
 * attack strengths and applies damage. The handler then schedules timed display steps with Invoke,
 * ending in a popup method that checks win, lose and draw in that order before offering the next
 * buttons. State such as stamina, attack values, hit counters, roundCount and linkItemSuffix lives
 * in fields shared across these calls. finalTap ends the fight: it writes the results back to the
 * character, picks up the link item for the outcome and lets the master layout continue.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Many methods here are reached only by name, through Invoke, SendMessage, dice-thrower delegate
/// messages or popup button actions, so renaming one silently breaks the call chain that uses its
/// string.
/// </summary>
public class BBFFCombatController : MonoBehaviour {
	
	public UILabel characterStaminaLabel;
	public UILabel characterSkillLabel;
	public UILabel characterLuckLabel;
	public UILabel enemyStaminaLabel;
	public UILabel enemyNameLabel;
	public UILabel enemySkillLabel;

	/// <summary>
	/// Text labels that show the final attack totals; the two *Label objects below are only
	/// switched on and off around them.
	/// </summary>
	public UILabel playerAttackPower;
	public UILabel enemyAttackPower;
	
	public UILabel playerAttackPowerLabel;
	public UILabel enemyAttackPowerLabel;
	
	public UILabel playerSpecialEffectLabel;
	
	/// <summary>
	/// Filled in three stages by the showAttackPowerStep methods, from the bare skill to "skill +
	/// roll + modifiers =".
	/// </summary>
	public UILabel playerSkillRollText;
	public UILabel playerSkillRollNumbers;
	public UILabel enemySkillRollText;
	public UILabel enemySkillRollNumbers;
	
	public UILabel luckyTitle;
	public UILabel luckyOrUnlucky;
	public UILabel luckyNote;
	
	public UILabel nextEnemyTitle;
	public UILabel nextEnemyName;
	
	/// <summary>
	/// The luck color temporarily replaces the player dice color during luck and clumsiness tests;
	/// resetDice restores the player and enemy colors.
	/// </summary>
	public Color luckDieColor = Color.gray;
	public Color playerDieColor = Color.gray;
	public Color enemyDieColor = Color.gray;
	
	/// <summary>
	/// Set by luckDidFinishWithValues and read later by the delayed showLuckStep1 and
	/// showLuckStep2.
	/// </summary>
	bool playerLucky;
	
	public BBDieViewer playerDice1;
	public BBDieViewer playerDice2;
	public BBDieViewer enemyDice1;
	public BBDieViewer enemyDice2;
	
	public float diceScaleFactor = .5f;
	
	/// <summary>
	/// Recomputed in showStartingPopup from whether ChainmailCoat is carried; when true, each
	/// normal round subtracts the configured chainmail penalty from the enemy's attack.
	/// </summary>
	bool playerHasChainmail = true;
	
	/// <summary>
	/// playerSkill is the effective value after the config offset and clamp at 0;
	/// playerInitialSkillPlusWeapon keeps the raw inventory value so the offset can be reapplied
	/// when a round-based config update changes it.
	/// </summary>
	private int playerSkill;
	private int playerInitialSkillPlusWeapon;
	private int enemySkill;
	private int playerRollTotal;
	private int enemyRollTotal;
	
	private int playerAttack;
	private int enemyAttack;
	
	/// <summary>
	/// Set to 1 when WeaponSkillEffect adds to the attack and cleared by resetDice; it only feeds
	/// the modifier shown in showAttackPowerStep3.
	/// </summary>
	int specialCaseSkillPowerAdjustment;
	
	private int playerStamina;
	private int playerLuck;
	private int enemyStamina;
	/// <summary>
	/// enemyID is the entry of storyLink.enemies currently fought; it also names the stored-stamina
	/// item and the item picked up when the enemy wounds the player.
	/// </summary>
	string enemyID = null;
	/// <summary>
	/// Set from global config in startCombat, not from the enemy record, so they apply to every
	/// enemy in the link.
	/// </summary>
	bool enemyIsMagic = false;
	bool enemyIsUndead = false;
	
	private BBDiceThrower diceThrower;
	
	private BBMasterLayout masterLayout;
	
	private GameObject soundFX;
	
	public GameObject enemySlash;
	public GameObject playerSlash;
	
	private BBCharacter character;
	private BBCombatLink storyLink;
	/// <summary>
	/// Book record for the current enemy; the code reads its "name", "attackValue" and "lifeValue"
	/// keys.
	/// </summary>
	private Hashtable enemyRecord;
	private int enemyIndex;
	
	/// <summary>
	/// roundCount counts resolved attack rounds and is not reset between enemies of one link.
	/// enemyHit counts rounds the player won and playerHit counts rounds the enemy won; the Consec
	/// versions count unbroken runs and are zeroed when the other side wins.
	/// </summary>
	private int roundCount;
	private int enemyHit;
	private int playerHit;
	private int enemyHitConsec;
	private int playerHitConsec;
	
	/// <summary>
	/// Set when the clumsiness roll is a 1; showContinuePopup consumes it to show the clumsy-hit
	/// message instead of the normal one.
	/// </summary>
	bool playerClumsy = false;
	bool playerHasSog = false;
	bool playerUsedDagger = false;
	bool playerUsedGasGlobe = false;
	bool emperorShieldDidBlock = false;
	bool playerIsUnarmed = false;
	
	/// <summary>
	/// The WeakerNextBattle or StrongerNextBattle item held at combat start; its bonusValue is
	/// added to every attack and one is dropped when the fight ends.
	/// </summary>
	BBInventoryItem attackBoost = null;
	
	/// <summary>
	/// Outcome suffix passed to storyLink.pickupLinkItem in applyResultsToCharacter; the win, lose,
	/// draw and escape paths each set WIN, LOSE, DRAW or ESCAPE, and the latest one set before
	/// finalTap wins.
	/// </summary>
	string linkItemSuffix = "WIN";
	
	// Use this for initialization
	public void Start () {
		// Scene lookups happen in lateLoad rather than here; this object is registered on the
		// notification server's late-load list.
		BBNotificationServer.instance.registerForLateLoad(gameObject);
	}
	
	public void lateLoad() {
		// Keeps an already assigned SoundFX object and looks it up by name only when none is set.
		if (soundFX == null) {
			soundFX = GameObject.Find("SoundFX");
		}
		
		// The dice thrower and master layout are needed by every roll and by the end of combat;
		// when a component is missing the method logs and returns before resetDice.
		diceThrower = GameObject.Find("DiceThrower").GetComponent<BBDiceThrower>();
		masterLayout = GameObject.FindGameObjectWithTag("masterLayout").GetComponent<BBMasterLayout>();
		
		if (diceThrower == null) {
			Debug.Log("CANNOT FIND DiceThrower!!");
			return;
		}
		
		if (masterLayout == null) {
			Debug.Log("CANNOT FIND masterLayout!!");
			return;
		}

		
		resetDice();
	}
	
	/// <summary>
	/// Pushes the current fight values to the sheet. The enemy name goes through a setLabelContent
	/// message to the label's GameObject, and the enemy skill label shows the raw attackValue from
	/// the record, not enemySkill with its offset.
	/// </summary>
	public void updateLabels() {
		characterStaminaLabel.text = "" + playerStamina;
		characterSkillLabel.text = "" + playerSkill;
		characterLuckLabel.text = "" + playerLuck;
		
		enemyNameLabel.gameObject.SendMessage("setLabelContent",enemyRecord["name"] as string, SendMessageOptions.DontRequireReceiver);
		
		enemyStaminaLabel.text = "" + enemyStamina;
		enemySkillLabel.text = enemyRecord["attackValue"] as string;
		
		// The next-enemy labels are hidden first and shown only while enemies remain after this
		// one; with three enemies, index 1 shows the name of enemies[2] and index 2 shows nothing.
		nextEnemyTitle.gameObject.SetActive(false);
		nextEnemyName.gameObject.SetActive(false);
		if (enemyIndex < storyLink.enemies.Count-1) {
			nextEnemyTitle.gameObject.SetActive(true);
			nextEnemyName.gameObject.SetActive(true);
			//Get the name from the next enemy
			string nextEnemyID = storyLink.enemies[enemyIndex+1] as string;
			Hashtable nextEnemyRecord = BBGameController.instance.book.gameObjectWithID(nextEnemyID);
			nextEnemyName.gameObject.SendMessage("setLabelContent",nextEnemyRecord["name"] as string, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary>
	/// Returns the sheet to its pre-roll look: slashes greyed and hidden, dice recolored and
	/// hidden, attack and luck labels hidden and emptied. Every dice action calls this first, so
	/// nothing from the previous round stays on screen.
	/// </summary>
	public void resetDice() {
		enemySlash.SetActive(false);
		playerSlash.SetActive(false);
		
		nextEnemyTitle.gameObject.SetActive(false);
		nextEnemyName.gameObject.SetActive(false);
		
		UISprite sprite = playerSlash.GetComponent<UISprite>();
		sprite.color = Color.grey;
		
		sprite =  enemySlash.GetComponent<UISprite>();
		sprite.color = Color.grey;
		
		
		playerDice1.setDieColor(playerDieColor);
		playerDice2.setDieColor(playerDieColor);
		enemyDice1.setDieColor(enemyDieColor);
		enemyDice2.setDieColor(enemyDieColor);
		
		playerDice1.gameObject.SetActive(false);
		playerDice2.gameObject.SetActive(false);
		enemyDice1.gameObject.SetActive(false);
		enemyDice2.gameObject.SetActive(false);
		
		enemyAttackPowerLabel.gameObject.SetActive(false);
		playerAttackPowerLabel.gameObject.SetActive(false);
		playerSpecialEffectLabel.gameObject.SetActive(false);
		
		luckyTitle.gameObject.SetActive(false);
		luckyOrUnlucky.gameObject.SetActive(false);
		luckyNote.gameObject.SetActive(false);
		
		enemyAttackPower.text = "";
		playerAttackPower.text = "";
		playerSpecialEffectLabel.text = "";
		
		playerSkillRollText.text = "";
		playerSkillRollNumbers.text = "";
		enemySkillRollText.text = "";
		enemySkillRollNumbers.text = "";
		
		// Cleared here so a WeaponSkillEffect bonus shown last round is not displayed again unless
		// adjustAttackPowerSpecialCases sets it afresh.
		specialCaseSkillPowerAdjustment = 0;
	}
	
	/// <summary>
	/// Runs after both attacks are computed and before they are compared, so its +1 can change the
	/// round's winner; it applies every round while WeaponSkillEffect is held, and that item is
	/// dropped only at combat end.
	/// </summary>
	public void adjustAttackPowerSpecialCases() {
		
		//Add skill boost for WeaponSkillEffect
		if (character.inventoryItemQuantity("WeaponSkillEffect") > 0) {
			playerSpecialEffectLabel.gameObject.SendMessage("setLabelContentKey","ffcombat weapon skill label", SendMessageOptions.DontRequireReceiver);
			playerAttack++;
			specialCaseSkillPowerAdjustment = 1;
		}
		
	}
	
	/// <summary>
	/// Runs only in the branch where the enemy won the round, after damage was taken and before
	/// stamina is clamped at 0. Random.value lies in [0,1], so the EmperorsShield gives back one
	/// stamina point about half the time, and the flag lets showEnemyHitContinue mention the block.
	/// </summary>
	public void adjustDamageSpecialCases() {
		if (character.inventoryItemQuantity("EmperorsShield") > 0) {
			
			if (UnityEngine.Random.value >= .5f) {
				playerSpecialEffectLabel.gameObject.SendMessage("setLabelContentKey","ffcombat emperor shield label", SendMessageOptions.DontRequireReceiver);
				playerStamina++;
				emperorShieldDidBlock = true;				
			}
			else {
				emperorShieldDidBlock = false;
			}
		}
		
		//Special werewolf check - only in FF, the werewolf sets a flag on being hit
		//if this is in a compilation, it is set as part of the enemies file.
		if (enemyID == "Werewolf") {
			character.pickupItemWithID("HitByWerewolf",1);
		}
	}
	
	/// <summary>
	/// Called last in applyResultsToCharacter: one attack-boost item and one WeaponSkillEffect are
	/// consumed per fight, not per round.
	/// </summary>
	public void combatFinishedSpecialCases() {
		if (attackBoost != null) {
			Debug.Log (attackBoost.gameID);
			character.dropItemWithID(attackBoost.gameID,1);
		}
		
		if (character.inventoryItemQuantity("WeaponSkillEffect") > 0) {
			character.dropItemWithID("WeaponSkillEffect",1);
		}
	
	}
	
	/// <summary>
	/// Entry point for a fight; must run before any popup or roll method, since it sets storyLink,
	/// character, the starting values and the first enemy that they all read.
	/// </summary>
	public void startCombat(BBCombatLink theLink) {
		//Be sure to get your enemies from your storyLink
		//
		//We also need stamina and skill from our character. We update those as we go.

		storyLink = theLink;
		character = BBGameController.instance.character;
		// Stamina, luck and skill are quantities of inventory items whose IDs come from config;
		// they are changed here locally and written back only in applyResultsToCharacter.
		playerStamina = character.inventoryItemQuantity(BBConfigManager.instance.stringForKey("stamina gameID"));
		playerLuck = character.inventoryItemQuantity(BBConfigManager.instance.stringForKey("luck gameID"));
		playerSkill = character.inventoryItemQuantity(BBConfigManager.instance.stringForKey("skill gameID"));
		
		// WeakerNextBattle is checked first, so when both boost items are held the weaker one is
		// the one used.
		if (character.inventoryItem("WeakerNextBattle") != null && character.inventoryItem("WeakerNextBattle").quantity > 0) {
			attackBoost = character.inventoryItem("WeakerNextBattle");
		}
		else if (character.inventoryItem("StrongerNextBattle") != null && character.inventoryItem("StrongerNextBattle").quantity > 0) {
			attackBoost = character.inventoryItem("StrongerNextBattle");
		}
		else {
			attackBoost = null;
		}
		
		playerIsUnarmed = false;
		// Only a best-damage item with gameID "Unarmed" sets the flag; a null result leaves the
		// player treated as armed.
		BBInventoryItem bestDamage = character.bestDamage();
		if (bestDamage != null) {
			if (bestDamage.gameID == "Unarmed")
				playerIsUnarmed = true;
		}		
	
		// The raw value is saved before the offset so checkForRoundBasedConfigUpdate can recompute
		// from it; for skill 7 and offset -9 the sum is -2, which the clamp below turns into 0.
		playerInitialSkillPlusWeapon = playerSkill;
		
		playerSkill = playerSkill + BBConfigManager.instance.intForKey("ffplayer skill offset");
		if (playerSkill < 0) {
			playerSkill = 0;
		}
		
		enemyIsMagic = false;
		enemyIsUndead = false;
		if (BBConfigManager.instance.boolForKey("enemyIsMagic")) {
			enemyIsMagic = true;
		}
		if (BBConfigManager.instance.boolForKey("enemyIsUndead")) {
			enemyIsUndead = true; 
		}
		
		// setEnemy needs character already set, because it reads the stored-stamina item from the
		// inventory.
		enemyIndex = 0;
		setEnemy(enemyIndex);
		
		roundCount = 0;
		enemyHit = 0;
		playerHit = 0;
		
		enemyHitConsec = 0;
		playerHitConsec = 0;
		
		// resetDice hides the next-enemy labels, so it has to run before updateLabels, which shows
		// them again when another enemy follows.
		resetDice();
		
		updateLabels();
		
		SendMessage("showCombatSheet",SendMessageOptions.DontRequireReceiver);
		
		// The delay gives the combat sheet time to appear before the first popup.
		Invoke("showStartingPopup",.45f);

	}
	
	/// <summary>
	/// With "combat continues from previous" on, stamina comes from the stored item when the enemy
	/// was fought before; otherwise it is the enemy's life value.
	/// </summary>
	public void setEnemy(int enemyIndex) {
	
		// Entries are cast with as, so a non-string entry gives a null enemyID and the record
		// lookup below fails to find it.
		enemyID = storyLink.enemies[enemyIndex] as string;
	
		
		enemyRecord = BBGameController.instance.book.gameObjectWithID(enemyID);
		// On a missing record this logs and returns, leaving enemyStamina and enemySkill at the
		// previous enemy's values.
		if (enemyRecord ==  null) {
			Debug.Log("CANNOT FIND ENEMY! " + enemyID);
			return;
		}
		
		enemyStamina = BBSystemHelper.intFromHashObject(enemyRecord["lifeValue"]);
		
		if (BBConfigManager.instance.boolForKey("combat continues from previous")) {
			//use the previousvalue instead - if it does not exist, just use the default enemyStamina
			string previousStaminaID = "BBPreviousCombatStamina_" + enemyID;
			if (character.inventoryItem(previousStaminaID) != null) {
				enemyStamina = character.inventoryItemQuantity(previousStaminaID);
			}
		}
		
		enemySkill = BBSystemHelper.intFromHashObject(enemyRecord["attackValue"]);
		
		// Unlike the player's skill, this sum is not clamped here; only
		// checkForRoundBasedConfigUpdate clamps enemySkill at 0.
		enemySkill += BBConfigManager.instance.intForKey("ffenemy skill offset");
	}
	
	public void playSlash() {
		// The hit sound is not played directly; it is requested through the BBPlayCombatHit
		// notification.
		BBNotificationServer.instance.postNotification("BBPlayCombatHit");
	}
	
	/// <summary>
	/// Chooses one opening prompt in priority order: helmet attack, then clumsiness check, then
	/// throwing weapons, then a plain attack. The escape button is appended last, because
	/// addEscapeButton adds to whatever buttonCount the first call set.
	/// </summary>
	public void showStartingPopup() {
	
		// These per-fight flags are reset here rather than in startCombat, so they also reset when
		// this popup runs again.
		playerUsedDagger = false;
		playerUsedGasGlobe = false;
		
		playerHasChainmail = false;
		if (character.carryingItem("ChainmailCoat")) {
			playerHasChainmail = true;
		}
		
		if (character.carryingItem("SogsHelmet")) {
			BBUIPopupPanel.sharedPopupPanel.setPopupContents(BBConfigManager.instance.stringForKey("helmut attack"));
			addHelmutHitButton();
		}
		else if (character.carryingItem("PotionOfClumsiness")) {
			BBUIPopupPanel.sharedPopupPanel.setPopupContents(BBConfigManager.instance.stringForKey("clumsy check"));
			addClumsyCheckButton();
		}
		//Added new for 1.1 - check if the player has a dagger, and thus may use it
		else if (character.carryingItem("ThrowingDagger") || character.carryingItem("Bolarang") || character.carryingItem("GasGlobe")) {
			BBUIPopupPanel.sharedPopupPanel.setPopupContents(BBConfigManager.instance.stringForKey("dagger prompt"));
			addDaggerButton();
		}
		else {
			BBUIPopupPanel.sharedPopupPanel.setPopupContents(BBConfigManager.instance.stringForKey("ff combat intro"));		
			addAttackButton();
		}
		
		addEscapeButton();
		BBUIPopupPanel.sharedPopupPanel.showPopup();	
	}
	
	/// <summary>
	/// Moves straight to the next enemy in the link. The old name is read before setEnemy replaces
	/// enemyRecord, and roundCount and the hit counters carry over, so round limits and hit limits
	/// count across the whole link.
	/// </summary>
	public void showNextEnemy() {
		string enemy1Name = enemyRecord["name"] as string;
		this.enemyIndex++;
		setEnemy(this.enemyIndex);
		string enemy2Name = enemyRecord["name"] as string;	
		
		// The config text holds <name1> and <name2> placeholders, filled with the defeated enemy
		// and the new one.
		string nextEnemyMessage = BBConfigManager.instance.stringForKey("ff combat next enemy").Replace("<name1>",enemy1Name).Replace("<name2>",enemy2Name);
		
		BBUIPopupPanel.sharedPopupPanel.setPopupContents(nextEnemyMessage);
		addAttackButton();
		addEscapeButton();
		BBUIPopupPanel.sharedPopupPanel.showPopup();

	}
	
	/// <summary>
	/// Ends every attack round. roundCount is raised before the round config lookup, so after the
	/// first round the key for round 1 is checked.
	/// </summary>
	public void showContinuePopup() {
		Debug.Log("show continue popup");
		diceThrower.reset();
		
		roundCount++;
		
		checkForRoundBasedConfigUpdate();
		
		//Check for winner
		if (checkWin()) {
			return;
		}
		
		if (checkLose()) {
			return;
		}
		
		if (checkDraw()) {
			return;
		}
		
		// After a clumsy attack the forced low roll normally loses, and this path replaces the
		// usual enemy-hit message with the clumsy one.
		if (playerClumsy) {
			showClumsyHitContinue();
			return;
		}
		
		if (playerAttack > enemyAttack) {
			showPlayerHitContinue();
		}
		
		else if (enemyAttack > playerAttack) {
			showEnemyHitContinue();
		}
		
		else {
			string continueMessage = BBConfigManager.instance.stringForKey("ff combat miss");
			BBUIPopupPanel.sharedPopupPanel.setPopupContents(continueMessage);		
			addAttackButton();
			addEscapeButton();
			BBUIPopupPanel.sharedPopupPanel.showPopup();
		}
		
	}
	
	/// <summary>
	/// Looks for config text under a key such as "ffcombat config update round 3", decodes it as a
	/// JSON object and adds its entries as temporary config, so offsets and limits can change
	/// partway through a fight.
	/// </summary>
	public void checkForRoundBasedConfigUpdate() {
		string configKey = "ffcombat config update round " + roundCount;
		string config = BBConfigManager.instance.stringForKey(configKey);
		if (config == null) {
			return;
		}
		Hashtable configHash = (Hashtable)BBJSONParser.JsonDecode(config);
		BBConfigManager.instance.addTempConfigEntries(configHash);
		
		//Following lines redundant to setup logic
		playerSkill = playerInitialSkillPlusWeapon;
		playerSkill = playerSkill + BBConfigManager.instance.intForKey("ffplayer skill offset");
		if (playerSkill < 0) {
			playerSkill = 0;
		}
		enemySkill = BBSystemHelper.intFromHashObject(enemyRecord["attackValue"]);
		enemySkill += BBConfigManager.instance.intForKey("ffenemy skill offset");
		if (enemySkill < 0) {
			enemySkill = 0;
		}
		
	}
	
	/// <summary>
	/// Running away costs one enemy hit at once, shown with a forced player-side slash; the
	/// explanation popup follows after a short delay.
	/// </summary>
	public void combatEscape() {
		
		diceThrower.reset();
	
		int damage = BBConfigManager.instance.intForKey("ffenemy damage");
		playerStamina = playerStamina - damage;
	
		updateLabels();
		
		showSlash(true);
		
		Invoke("combatEscapeStep0",.45f);
		Invoke("fadeSlash",.5f);
		


	}
	
	public void combatEscapeStep0() {
	
		// The damage is read again only to build the message; stamina was already reduced in
		// combatEscape.
		int damage = BBConfigManager.instance.intForKey("ffenemy damage");
		
		string damageString = "" + damage;
		string message = BBConfigManager.instance.stringForKey("ff combat run").Replace("<insert>",damageString).Replace("<name>",enemyRecord["name"] as string);
		BBUIPopupPanel.sharedPopupPanel.setPopupContents(message);
		linkItemSuffix = "ESCAPE";
		
		// When the escape damage drops stamina to 0, checkLose shows the lose popup instead and
		// overwrites ESCAPE with LOSE.
		if (checkLose()) {
			return;
		}
		
		Invoke("combatEscapeStep1",.5f);
	}
	
	/// <summary>
	/// Offers a single button that ends the fight through finalTap.
	/// </summary>
	public void combatEscapeStep1() {
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0,BBConfigManager.instance.stringForKey("ff combat run ok"));
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(0,"finalTap",gameObject);
		BBUIPopupPanel.sharedPopupPanel.showPopup();
	}
	
	/// <summary>
	/// Limits read as 0 or less are off. playerHitConsec counts unbroken rounds the enemy won, so a
	/// loseOnConsecutiveDamage of 3 ends the fight on the third such round in a row;
	/// loseOnConsecutiveHits uses the run of rounds the player won instead.
	/// </summary>
	public bool checkLose() {
		
		//new - limit on consecutive hits
		if (BBConfigManager.instance.intForKey("loseOnConsecutiveDamage") > 0 && playerHitConsec >= BBConfigManager.instance.intForKey("loseOnConsecutiveDamage")) {
			showLose();
			return true;
		}
		
		if (BBConfigManager.instance.intForKey("loseOnConsecutiveHits") > 0 && enemyHitConsec >= BBConfigManager.instance.intForKey("loseOnConsecutiveHits")) {
			showLose();
			return true;
		}

		// Any stamina above 0 means no loss; 0 or below gives the lose popup with a single button
		// to finalTap.
		if ( playerStamina > 0) {
			return false;
		}
		
		linkItemSuffix = "LOSE";
		string loseMessage = BBConfigManager.instance.stringForKey("ff combat lose");
		BBUIPopupPanel.sharedPopupPanel.setPopupContents(loseMessage);
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0,BBConfigManager.instance.stringForKey("ff combat lose ok"));
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(0,"finalTap",gameObject);
		BBUIPopupPanel.sharedPopupPanel.showPopup();
		return true;
		
	}
	
	/// <summary>
	/// Shows the same lose popup as the stamina branch of checkLose, for the consecutive-hit
	/// limits.
	/// </summary>
	public void showLose() {

		linkItemSuffix = "LOSE";
		string loseMessage = BBConfigManager.instance.stringForKey("ff combat lose");
		BBUIPopupPanel.sharedPopupPanel.setPopupContents(loseMessage);
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0,BBConfigManager.instance.stringForKey("ff combat lose ok"));
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(0,"finalTap",gameObject);
		BBUIPopupPanel.sharedPopupPanel.showPopup();
			
	}
	
	/// <summary>
	/// With drawIfHit on, a win after even one wound counts as DRAW. playerHit is not reset between
	/// enemies, so one wound from any enemy in the link keeps the result at DRAW.
	/// </summary>
	public bool checkWin() {
		if (enemyStamina > 0) {
			return false;
		}
		
		linkItemSuffix = "WIN";
		
		if (BBConfigManager.instance.boolForKey("drawIfHit") && playerHit > 0) {
			linkItemSuffix = "DRAW";
		}
		
		//yoink ... seems dumb, but if there are multiple enemies and we have a winner in current combat, the
		//next enemy is necessarily the new combat
		if (enemyIndex < storyLink.enemies.Count-1) {
			showNextEnemy();
			return true;
		}

		string winMessage = BBConfigManager.instance.stringForKey("ff combat win");
		BBUIPopupPanel.sharedPopupPanel.setPopupContents(winMessage);
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0,BBConfigManager.instance.stringForKey("ff combat win ok"));
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(0,"finalTap",gameObject);
		BBUIPopupPanel.sharedPopupPanel.showPopup();
		return true;
	}
	
	public bool checkDraw() {
	
		// A round limit read as 0 or less disables the check; with maxRoundsIsSkill on, the limit
		// is the current effective skill, so skill 8 ends the fight in a draw once 8 rounds are
		// done.
		int maxRound = BBConfigManager.instance.intForKey("ffcombat max round count");
		//elements all check for value > 0 to invoke, that way you can turn them on and off with config
		if (BBConfigManager.instance.boolForKey("maxRoundsIsSkill")) {
			maxRound = playerSkill;
		}
		
		if (maxRound > 0 && roundCount >= maxRound) {
			showDraw();
			return true;
		}
		
		//NEW Check - set from config drawOnConsecutiveDamage
		if (BBConfigManager.instance.intForKey("drawOnConsecutiveDamage") > 0 && playerHitConsec >= BBConfigManager.instance.intForKey("drawOnConsecutiveDamage")) {
			showDraw();
			return true;
		}	
		
		if (BBConfigManager.instance.intForKey("drawOnConsecutiveHits") > 0 && enemyHitConsec >= BBConfigManager.instance.intForKey("drawOnConsecutiveHits")) {
			showDraw();
			return true;
		}
		
		// Draw thresholds work by staying alive: with a min enemy life of 2, an enemy brought to 2
		// or lower stamina ends the fight in a draw rather than a win, but checkWin runs first, so
		// reaching 0 still counts as a win.
		int minEnemy = BBConfigManager.instance.intForKey("ffcombat min enemy life");
		if (minEnemy > 0 && enemyStamina <= minEnemy) {
			showDraw();
			return true;
		}
		
		int minPlayer = BBConfigManager.instance.intForKey("ffcombat min player life");
		if (minPlayer > 0 && playerStamina <= minPlayer) {
			showDraw();
			return true;
		}
		
		// These two checks depend only on the boolean; the count limit is compared as read, so a
		// limit of 0 gives a draw at the first check after the flag is on.
		if (BBConfigManager.instance.boolForKey("ffcombat draw when player is damaged")) {
			int maxPlayerHit = BBConfigManager.instance.intForKey("ffcombat player hit count max");
			if (playerHit >= maxPlayerHit) {
				showDraw();
				return true;
			}
		}
		
		if (BBConfigManager.instance.boolForKey("ffcombat draw when enemy is damaged")) {
			int maxEnemyHit = BBConfigManager.instance.intForKey("ffcombat enemy hit count max");
			if (enemyHit >= maxEnemyHit) {
				showDraw();
				return true;
			}		
		}
		
		return false;
	}
	
	public void showDraw() {
		linkItemSuffix = "DRAW";
		string drawMessage = BBConfigManager.instance.stringForKey("ff combat draw");
		BBUIPopupPanel.sharedPopupPanel.setPopupContents(drawMessage);
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0,BBConfigManager.instance.stringForKey("ff combat draw ok"));
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(0,"finalTap",gameObject);
		BBUIPopupPanel.sharedPopupPanel.showPopup();
	}
	
	/// <summary>
	/// Attack and escape come first, and the luck button is appended after them.
	/// </summary>
	public void showPlayerHitContinue() {
		string playerHitMessage = BBConfigManager.instance.stringForKey("ff combat do damage").Replace("<insert>",enemyRecord["name"] as string);
		BBUIPopupPanel.sharedPopupPanel.setPopupContents(playerHitMessage);		
		addAttackButton();
		addEscapeButton();
		addLuckButton();
		BBUIPopupPanel.sharedPopupPanel.showPopup();
	
	}
	
	
	/// <summary>
	/// Clears the clumsy flag so the next round is a normal one, then records the wound like a
	/// normal enemy hit by picking up an item with the enemy's ID.
	/// </summary>
	public void showClumsyHitContinue() {
		playerClumsy = false;
		string enemyHitMessage = BBConfigManager.instance.stringForKey("ff combat take damage").Replace("<insert>",enemyRecord["name"] as string);
		BBInventoryItem enemyHitRecord = new BBInventoryItem(enemyID,"roll",enemyID,1,0);
		BBGameController.instance.character.pickupItem(enemyHitRecord);
		BBUIPopupPanel.sharedPopupPanel.setPopupContents(enemyHitMessage);
		
		
		
		addAttackButton();
		addEscapeButton();
		addLuckButton();
		BBUIPopupPanel.sharedPopupPanel.showPopup();
		
	}
	
	public void showEnemyHitContinue() {
		string enemyHitMessage = BBConfigManager.instance.stringForKey("ff combat take damage").Replace("<insert>",enemyRecord["name"] as string);
		if (emperorShieldDidBlock) {
			enemyHitMessage = enemyHitMessage + " " + BBConfigManager.instance.stringForKey("fod emperor shield did block");
		}
		// Cleared after the message is built so a block is reported only for the round in which it
		// happened.
		emperorShieldDidBlock = false;
		BBInventoryItem enemyHitRecord = new BBInventoryItem(enemyID,"roll",enemyID,1,0);
		BBGameController.instance.character.pickupItem(enemyHitRecord);
		BBUIPopupPanel.sharedPopupPanel.setPopupContents(enemyHitMessage);
		
		
		
		addAttackButton();
		addEscapeButton();
		addLuckButton();
		BBUIPopupPanel.sharedPopupPanel.showPopup();
		
	}
	
	/// <summary>
	/// Like the other single-action adders, this sets buttonCount to 1 and fills slot 0, so it must
	/// run before addEscapeButton or addLuckButton, which append.
	/// </summary>
	public void addHelmutHitButton() {
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0,BBConfigManager.instance.stringForKey("helmut attack button"));
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(0,"playerHelmutAction",gameObject);		
	}
	
	public void addClumsyCheckButton() {
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0,BBConfigManager.instance.stringForKey("clumsy check button"));
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(0,"playerClumsyCheckAction",gameObject);
	}
	
	/// <summary>
	/// Setting the flag here routes the coming round's result through showClumsyHitContinue.
	/// </summary>
	public void addClumsyButton() {
		playerClumsy = true;
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0,BBConfigManager.instance.stringForKey("clumsy attack button"));
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(0,"playerClumsyAction",gameObject);
	}
	
	/// <summary>
	/// Builds the button list from zero: one button per carried throwable, with the gas globe
	/// offered only against enemies that are neither magic nor undead, then a plain attack. With a
	/// dagger and a gas globe against an undead enemy, this gives two buttons, the dagger and the
	/// plain attack.
	/// </summary>
	public void addDaggerButton() {
	
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 0;

		//there should be only one dagger however.	
		if (character.carryingItem("ThrowingDagger")) {
			BBUIPopupPanel.sharedPopupPanel.buttonCount++;
			BBUIPopupPanel.sharedPopupPanel.setButtonLabel(BBUIPopupPanel.sharedPopupPanel.buttonCount-1,character.inventoryItem("ThrowingDagger").name);	
			BBUIPopupPanel.sharedPopupPanel.setButtonAction(BBUIPopupPanel.sharedPopupPanel.buttonCount-1,"throwDagger",gameObject);
		}
		
		if (character.carryingItem("Bolarang")) {
			BBUIPopupPanel.sharedPopupPanel.buttonCount++;
			BBUIPopupPanel.sharedPopupPanel.setButtonLabel(BBUIPopupPanel.sharedPopupPanel.buttonCount-1,character.inventoryItem("Bolarang").name);	
			BBUIPopupPanel.sharedPopupPanel.setButtonAction(BBUIPopupPanel.sharedPopupPanel.buttonCount-1,"throwBolarang",gameObject);
		}
		
		
		if (character.carryingItem("GasGlobe") && !enemyIsMagic && !enemyIsUndead) {
			BBUIPopupPanel.sharedPopupPanel.buttonCount++;
			BBUIPopupPanel.sharedPopupPanel.setButtonLabel(BBUIPopupPanel.sharedPopupPanel.buttonCount-1,character.inventoryItem("GasGlobe").name);	
			BBUIPopupPanel.sharedPopupPanel.setButtonAction(BBUIPopupPanel.sharedPopupPanel.buttonCount-1,"throwGasGlobe",gameObject);
		}
		
		
		//duplicative of attack button, but allows the player to change his or her mind
		BBUIPopupPanel.sharedPopupPanel.buttonCount++;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(BBUIPopupPanel.sharedPopupPanel.buttonCount-1,BBConfigManager.instance.stringForKey("dont throw dagger"));	
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(BBUIPopupPanel.sharedPopupPanel.buttonCount-1,"playerAttackAction",gameObject);
	}
	
	
	public void addAttackButton() {
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0,BBConfigManager.instance.stringForKey("ff combat attack"));
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(0,"playerAttackAction",gameObject);
	}
	
	/// <summary>
	/// Luck is offered only while it is above 1; the new button takes the next free slot.
	/// </summary>
	public void addLuckButton() {
		if (playerLuck > 1) {
			int buttonCount = BBUIPopupPanel.sharedPopupPanel.buttonCount;
			BBUIPopupPanel.sharedPopupPanel.buttonCount = buttonCount + 1;
		
			BBUIPopupPanel.sharedPopupPanel.setButtonLabel(buttonCount,BBConfigManager.instance.stringForKey("ff combat luck"));
			BBUIPopupPanel.sharedPopupPanel.setButtonAction(buttonCount,"combatLuck",gameObject);
		}
	}
	
	/// <summary>
	/// Escape is offered only when allowCombatEscape is on and, if an escape round above 0 is set,
	/// once that many rounds are done; with 2, it first appears after the second round.
	/// </summary>
	public void addEscapeButton() {
	
		if (!BBConfigManager.instance.boolForKey("allowCombatEscape")) {
			return;
		}
		
		int minRound = BBConfigManager.instance.intForKey("ffcombat escape round");
		if (minRound > 0 && roundCount < minRound) {
			return;
		}

		int buttonCount = BBUIPopupPanel.sharedPopupPanel.buttonCount;
		BBUIPopupPanel.sharedPopupPanel.buttonCount = buttonCount + 1;
	
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(buttonCount,BBConfigManager.instance.stringForKey("ff combat escape"));
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(buttonCount,"combatEscape",gameObject);		
	}
	
	public void combatLuck() {
		resetDice();
		
		// Player dice switch to the luck color for the test; the next resetDice restores them.
		playerDice1.setDieColor(luckDieColor);
		playerDice2.setDieColor(luckDieColor);
		
		//quickdice optimization
		if (PlayerPrefs.GetInt("BBQuickdiceOn",0) == 1) {
			ArrayList newRolledResultsQuick = BBRollLink.randomDiceValues(2); // quick!
			luckDidFinishWithValues(newRolledResultsQuick);
			return;
		}
		
		diceThrower.rollDelegate = gameObject;
		diceThrower.delegateMessage = "luckDidFinishWithValues";
		diceThrower.setDiceColor(luckDieColor,0);
		diceThrower.setDiceColor(luckDieColor,1);
		
		
		diceThrower.throwDice(2);
	
	}
	
	public void playerClumsyCheckAction() {
		resetDice();
		
		playerDice1.setDieColor(luckDieColor);
		playerDice2.setDieColor(luckDieColor);
		
		// One die decides clumsiness; the quick path and the thrown path end in
		// clumsyDidFinishWithValues.
		if (PlayerPrefs.GetInt("BBQuickdiceOn",0) == 1) {
			ArrayList newRolledResultsQuick = BBRollLink.randomDiceValues(1); // quick!
			clumsyDidFinishWithValues(newRolledResultsQuick);
			return;
		}
		
		
		diceThrower.rollDelegate = gameObject;
		diceThrower.delegateMessage = "clumsyDidFinishWithValues";
		diceThrower.setDiceColor(luckDieColor,0);
		
		
		diceThrower.throwDice(1);
	
	
	}
	
	/// <summary>
	/// Nothing is thrown: fixed values give the player 6+6 and the enemy 1+1, so the player's total
	/// leads by 10 before skills are added.
	/// </summary>
	public void playerHelmutAction() {
		resetDice();
		
		diceThrower.setDiceColor(playerDieColor,0);
		diceThrower.setDiceColor(playerDieColor,1);
		diceThrower.setDiceColor(enemyDieColor,2);
		diceThrower.setDiceColor(enemyDieColor,3);
		
		ArrayList newRolledResults = new ArrayList();
		newRolledResults.Add(6);
		newRolledResults.Add(6);
		newRolledResults.Add(1);
		newRolledResults.Add(1);
		rollDidFinishWithHelmut(newRolledResults);

	}
	
	/// <summary>
	/// Fixed values give the player 1+1 and the enemy 6+6; unlike the helmet round, this goes
	/// through the normal handler, so every modifier still applies.
	/// </summary>
	public void playerClumsyAction() {
		resetDice();
		
		diceThrower.setDiceColor(playerDieColor,0);
		diceThrower.setDiceColor(playerDieColor,1);
		diceThrower.setDiceColor(enemyDieColor,2);
		diceThrower.setDiceColor(enemyDieColor,3);
		
		ArrayList newRolledResults = new ArrayList();
		newRolledResults.Add(1);
		newRolledResults.Add(1);
		newRolledResults.Add(6);
		newRolledResults.Add(6);
		rollDidFinishWithValues(newRolledResults);

	}
	
	/// <summary>
	/// Skips the dice: attack values of 1 and 0 make showSlash and showContinuePopup treat the
	/// throw as a player win. Damage is "ffplayer damage", replaced by "playerDamage" when that is
	/// above 0. The hit counters are untouched, and the dagger itself is dropped only at combat
	/// end.
	/// </summary>
	public void throwDagger() {
		//the special attack message and value replaces the typical attack
		playerUsedDagger = true;
		
		playerAttack = 1;
		enemyAttack = 0;
		//set in config because the revised hand of fate requires 3 to kill the monkeys
		int damage = BBConfigManager.instance.intForKey("ffplayer damage");
		if (BBConfigManager.instance.intForKey("playerDamage") > 0) {
			damage = BBConfigManager.instance.intForKey("playerDamage");
		}
		enemyStamina = enemyStamina - damage;
	
		Invoke("showSlash", .85f);
		Invoke("fadeSlash", 1.15f);
		Invoke("showContinuePopup",1.2f);
	
	}
	
	/// <summary>
	/// Same damage and timing as throwDagger, but no flag is set, so the Bolarang stays in the
	/// inventory.
	/// </summary>
	public void throwBolarang() {
		//the special attack message and value replaces the typical attack
		playerAttack = 1;
		enemyAttack = 0;
		//set in config because the revised hand of fate requires 3 to kill the monkeys
		int damage = BBConfigManager.instance.intForKey("ffplayer damage");
		if (BBConfigManager.instance.intForKey("playerDamage") > 0) {
			damage = BBConfigManager.instance.intForKey("playerDamage");
		}
		enemyStamina = enemyStamina - damage;
	
		Invoke("showSlash", .85f);
		Invoke("fadeSlash", 1.15f);
		Invoke("showContinuePopup",1.2f);
	
	}
	
	/// <summary>
	/// Equal attack values of 0 mean no wound this turn. The globe is dropped at once, and
	/// playerUsedGasGlobe lowers the enemy's attack by the configured penalty in every later normal
	/// round of this fight.
	/// </summary>
	public void throwGasGlobe() {
		//the special attack message and value replaces the typical attack
		playerAttack = 0;
		enemyAttack = 0;
		
		playerUsedGasGlobe = true;
		
		//drop item
		character.dropItemWithID("GasGlobe",1);
		
		// Goes to its own popup instead of showContinuePopup, so no round is counted and no win,
		// lose or draw check runs.
		Invoke("popupGasGlobe", 1.2f);
	
	}
	
	public void popupGasGlobe() {
		BBUIPopupPanel.sharedPopupPanel.setPopupContents(BBConfigManager.instance.stringForKey("gas globe used"));
		addAttackButton();
		addEscapeButton();
		BBUIPopupPanel.sharedPopupPanel.showPopup();
	}
	
	
	public void playerAttackAction() {
		resetDice();
	
		updateLabels();
		
		//quickdice optimization
		if (PlayerPrefs.GetInt("BBQuickdiceOn",0) == 1) {
			// Four dice: indices 0 and 1 are the player's, 2 and 3 the enemy's, matching the
			// colors set below and the indexing in rollDidFinishWithValues.
			ArrayList newRolledResultsQuick = BBRollLink.randomDiceValues(4); // quick!
			rollDidFinishWithValues(newRolledResultsQuick);
			return;
		}
		
		diceThrower.rollDelegate = gameObject;
		diceThrower.delegateMessage = "rollDidFinishWithValues";
		diceThrower.setDiceColor(playerDieColor,0);
		diceThrower.setDiceColor(playerDieColor,1);
		diceThrower.setDiceColor(enemyDieColor,2);
		diceThrower.setDiceColor(enemyDieColor,3);
		
		diceThrower.throwDice(4);
		
	
	}
	

	
	public void luckDidFinishWithValues(ArrayList rolledResults) {
		
		// A test is lucky when the two dice total at most the current luck; with luck 8, a roll of
		// 3+4=7 is lucky and 5+4=9 is not.
		int luckRoll = (int)(rolledResults[0]) + (int)(rolledResults[1]);
		setDieToValue(playerDice1,(int)(rolledResults[0]));
		setDieToValue(playerDice2,(int)(rolledResults[1]));
		
		playerLucky = false;
		if (luckRoll <= playerLuck) {
			playerLucky = true;
		}
		// Every test costs a luck point whatever the result. BoneCharm sets the lowered value back
		// to 7 when it would be below, so luck 7 becomes 6 and then 7 again.
		playerLuck--;
		if (character.inventoryItemQuantity("BoneCharm") > 0 && playerLuck < 7) {
			playerLuck = 7;
		}
		luckyTitle.gameObject.SetActive(true);
		
		// Title, verdict, note and continuation appear one after another, after 0.25, 0.45 and
		// 0.85 seconds.
		Invoke("showLuckStep1",.25f);
		Invoke("showLuckStep2",.45f);
		Invoke("showLuckStep3",.85f);
	}
	
	public void showLuckStep1() {
		luckyOrUnlucky.gameObject.SetActive(true);
		if (playerLucky) {
			luckyOrUnlucky.text = BBConfigManager.instance.stringForKey("luck lucky");
		}
		else {
			luckyOrUnlucky.text = BBConfigManager.instance.stringForKey("luck unlucky");
		}
	}
	
	/// <summary>
	/// Applies luck to the round just fought, judged by the attack values that are still stored. A
	/// lucky winner deals extra damage and an unlucky winner gives the enemy stamina back; a lucky
	/// loser regains stamina and an unlucky loser loses more.
	/// </summary>
	public void showLuckStep2() {
		luckyNote.gameObject.SetActive(true);
		string luckPopupMessage = "";
		
		int attackOffset = 0;
		string stringOffset = "";
		
		// After a thrown weapon the stored values are 1 and 0, so luck then applies to that throw
		// as a player hit.
		if (playerAttack > enemyAttack && playerLucky) {
			//apply bonus damage
			Invoke("showSlash", .1f);
			Invoke("fadeSlash", .25f);
			attackOffset = BBConfigManager.instance.intForKey("fflucky attack offset");
			stringOffset = "" + attackOffset;
			enemyStamina = enemyStamina- attackOffset;
			luckyNote.text = BBConfigManager.instance.stringForKey("lucky combat note enemy hit");
			luckPopupMessage = BBConfigManager.instance.stringForKey("lucky combat popup enemy hit").Replace("<insert>",stringOffset);
		}
		if (playerAttack > enemyAttack && !playerLucky) {
			//invert damage, now it heals
			luckyNote.text = BBConfigManager.instance.stringForKey("unlucky combat note enemy hit");
			attackOffset = BBConfigManager.instance.intForKey("ffunlucky attack offset");
			stringOffset = "" + attackOffset;
			enemyStamina = enemyStamina + attackOffset;
			luckPopupMessage = BBConfigManager.instance.stringForKey("unlucky combat popup enemy hit").Replace("<insert>",stringOffset);
		}
		
		if (enemyAttack > playerAttack && playerLucky) {
			//block
			luckyNote.text = BBConfigManager.instance.stringForKey("lucky combat note player hit");
			attackOffset = BBConfigManager.instance.intForKey("fflucky defend offset");
			stringOffset = "" + attackOffset;
			playerStamina = playerStamina + attackOffset;
			luckPopupMessage = BBConfigManager.instance.stringForKey("lucky combat popup player hit").Replace("<insert>",stringOffset);
		}
		if (enemyAttack > playerAttack && !playerLucky) {
			Invoke("showSlash", .1f);
			Invoke("fadeSlash", .25f);
			luckyNote.text = BBConfigManager.instance.stringForKey("unlucky combat note player hit");
			attackOffset = BBConfigManager.instance.intForKey("ffunlucky defend offset");
			stringOffset = "" + attackOffset;
			playerStamina = playerStamina - attackOffset;
			luckPopupMessage = BBConfigManager.instance.stringForKey("unlucky combat popup player hit").Replace("<insert>",stringOffset);
		}
		
		// When neither case matched, as after a tie, the popup text is empty.
		BBUIPopupPanel.sharedPopupPanel.setPopupContents(luckPopupMessage);
	}
	
	/// <summary>
	/// Unlike showContinuePopup, this does not raise roundCount, so a luck test never counts as a
	/// round.
	/// </summary>
	public void showLuckStep3() {
		diceThrower.reset();
		//Check for winner
		if (checkWin()) {
			return;
		}
		
		if (checkLose()) {
			return;
		}
		
		if (checkDraw()) {
			return;
		}

		
		addAttackButton();
		addEscapeButton();
		BBUIPopupPanel.sharedPopupPanel.showPopup();
	}
	
	
	public void clumsyDidFinishWithValues(ArrayList rolledResults) {
		
		int clumsyRoll = (int)(rolledResults[0]);
		setDieToValue(playerDice1,(int)(rolledResults[0]));
		
		playerClumsy = false;
		// Only a 1 makes the player clumsy, a 1 in 6 chance on a fair die.
		if (clumsyRoll == 1) {
			playerClumsy = true;
		}
		
		Invoke("showClumsyStep1",1f);
	}
	
	public void showClumsyStep1() {
		diceThrower.reset();
		
		// roundCount is not raised here, so this looks up the same round key as the previous check
		// did.
		checkForRoundBasedConfigUpdate();
		
		//Check for winner
		if (checkWin()) {
			return;
		}
		
		if (checkLose()) {
			return;
		}
		
		if (checkDraw()) {
			return;
		}
		
		// The clumsy attack that follows counts its round in showContinuePopup.
		if (playerClumsy) {
			BBUIPopupPanel.sharedPopupPanel.setPopupContents(BBConfigManager.instance.stringForKey("clumsy take damage").Replace("<insert>",enemyRecord["name"] as string));
			
			addClumsyButton();
		}
		else {
		
		
			BBUIPopupPanel.sharedPopupPanel.setPopupContents(BBConfigManager.instance.stringForKey("clumsy avoid damage"));		
			addAttackButton();
		}
		addEscapeButton();
		BBUIPopupPanel.sharedPopupPanel.showPopup();
	}
	
	/// <summary>
	/// Resolves the helmet round. Only skill, dice and the WeaponSkillEffect bonus count: no
	/// unarmed penalty, boost, chainmail, gas globe or damage overrides apply, and a tie leaves the
	/// consecutive counters as they were.
	/// </summary>
	public void rollDidFinishWithHelmut(ArrayList rolledResults) {
		playerRollTotal = (int)(rolledResults[0]) + (int)(rolledResults[1]);
		setDieToValue(playerDice1,(int)(rolledResults[0]));
		setDieToValue(playerDice2,(int)(rolledResults[1]));
		
		enemyRollTotal = (int)(rolledResults[2]) + (int)(rolledResults[3]);
		setDieToValue(enemyDice1,(int)(rolledResults[2]));
		setDieToValue(enemyDice2,(int)(rolledResults[3]));
		
		enemyAttackPowerLabel.gameObject.SetActive(true);
		playerAttackPowerLabel.gameObject.SetActive(true);
		playerSpecialEffectLabel.gameObject.SetActive(true);
		
		playerAttack = playerSkill + playerRollTotal;
		enemyAttack = enemySkill + enemyRollTotal;
		
		adjustAttackPowerSpecialCases();

		if (playerAttack > enemyAttack) {
			//set in config because the revised hand of fate requires 3 to kill the monkeys
			int damage = BBConfigManager.instance.intForKey("ffplayer damage");
			
			enemyStamina = enemyStamina - damage;
			
			enemyHit++;
			playerHitConsec = 0;
			enemyHitConsec++;
		}
		
		else if (enemyAttack > playerAttack) {
			int damage = BBConfigManager.instance.intForKey("ffenemy damage");
			
			//putting in a check for an item that nullifies the damage
			int shieldGlitch = character.inventoryItemQuantity(BBConfigManager.instance.stringForKey("combat damage nullifier gameID"));
			// One damage-nullifier item, whose ID comes from config, is spent in place of losing
			// stamina, but the round still counts as a wound for the hit counters.
			if (shieldGlitch > 0) {
				character.dropItemWithID(BBConfigManager.instance.stringForKey("combat damage nullifier gameID"),1);
			}
			else {
				playerStamina = playerStamina - damage;
			}
			
			playerHit++;
			playerHitConsec++;
			enemyHitConsec = 0;
			
			adjustDamageSpecialCases();
			
			if (playerStamina < 0) {
				playerStamina = 0;
			}
		}
		
		
		Invoke("showAttackPowerStep1",.25f);
		Invoke("showAttackPowerStep2",.45f);
		Invoke("showAttackPowerStep3",.65f);
		Invoke("showSlash", .85f);
		
		// When pauseCombat is set, fading the slash and moving on wait for the next input instead
		// of the fixed delay.
		if (BBScreenShotController.instance.pauseCombat) {
			BBAnimationHelper.playOnNextInputEvent(() => {
				Invoke("fadeSlash", .01f);
				// With the clumsiness potion carried, the helmet round's result popup is skipped
				// and the fight goes straight to the clumsiness check.
				if (character.carryingItem("PotionOfClumsiness")) {
					Invoke ("showPostHelmutClumsyPlayer",1.2f);
				}
				else {
					Invoke("showContinuePopup", .05f);
				}
			});
		}
		else {
			Invoke("fadeSlash", 1.15f);
			
			if (character.carryingItem("PotionOfClumsiness")) {
				Invoke ("showPostHelmutClumsyPlayer",1.2f);
			}
			else {
				Invoke("showContinuePopup", 1.2f);
			}
		}
		
		
		
	}
	
	/// <summary>
	/// Counts the helmet round and runs the usual end checks, then opens the clumsiness check in
	/// place of the round-result popup.
	/// </summary>
	public void showPostHelmutClumsyPlayer() {
		diceThrower.reset();
		
		roundCount++;
		
		checkForRoundBasedConfigUpdate();
		
		//Check for winner
		if (checkWin()) {
			return;
		}
		
		if (checkLose()) {
			return;
		}
		
		if (checkDraw()) {
			return;
		}
		BBUIPopupPanel.sharedPopupPanel.setPopupContents(BBConfigManager.instance.stringForKey("clumsy check"));
		addClumsyCheckButton();
		BBUIPopupPanel.sharedPopupPanel.showPopup();
	}
	
	/// <summary>
	/// Resolves a normal round. For example, skill 10 plus 3+5 gives 18; enemy skill 8 plus 4+4
	/// with a chainmail penalty of 1 gives 15; the player wins and the enemy loses the configured
	/// damage.
	/// </summary>
	public virtual void rollDidFinishWithValues(ArrayList rolledResults) {
		playerRollTotal = (int)(rolledResults[0]) + (int)(rolledResults[1]);
		setDieToValue(playerDice1,(int)(rolledResults[0]));
		setDieToValue(playerDice2,(int)(rolledResults[1]));
		
		enemyRollTotal = (int)(rolledResults[2]) + (int)(rolledResults[3]);
		setDieToValue(enemyDice1,(int)(rolledResults[2]));
		setDieToValue(enemyDice2,(int)(rolledResults[3]));
		
		enemyAttackPowerLabel.gameObject.SetActive(true);
		playerAttackPowerLabel.gameObject.SetActive(true);
		playerSpecialEffectLabel.gameObject.SetActive(true);
		
		playerAttack = playerSkill + playerRollTotal;
		
		// playerAttackMod and playerAttackOnceMod are exclusive: the once-only modifier applies
		// only when no general one is set, and only while roundCount is below 1, which is the
		// first round.
		if (BBConfigManager.instance.intForKey("playerAttackMod") != 0) {
			playerAttack = playerAttack + BBConfigManager.instance.intForKey("playerAttackMod");
		}
		else if (BBConfigManager.instance.intForKey("playerAttackOnceMod") != 0 && this.roundCount < 1) {
			playerAttack = playerAttack + BBConfigManager.instance.intForKey("playerAttackOnceMod");
		}
		
		if (playerIsUnarmed) {
			playerAttack = playerAttack - BBConfigManager.instance.intForKey("unarmed penalty");
		}
		
		// BoneSword gives +1 only against enemies flagged magic or undead by config.
		if (enemyIsMagic || enemyIsUndead) {
			if (character.inventoryItemQuantity("BoneSword") > 0)
				playerAttack++;
		}
		
		if (attackBoost != null) {
			playerAttack += attackBoost.bonusValue;
		}
		
		enemyAttack = enemySkill + enemyRollTotal;
		if (playerUsedGasGlobe) {
			enemyAttack -= BBConfigManager.instance.intForKey("gas globe penalty");
		}
		if (playerHasChainmail) {
			enemyAttack -= BBConfigManager.instance.intForKey("chainmail penalty");
		}
		
		adjustAttackPowerSpecialCases();

		if (playerAttack > enemyAttack) {
			//set in config because the revised hand of fate requires 3 to kill the monkeys
			int damage = BBConfigManager.instance.intForKey("ffplayer damage");
			if (BBConfigManager.instance.intForKey("playerDamage") > 0) {
				damage = BBConfigManager.instance.intForKey("playerDamage");
			}
			
			enemyStamina = enemyStamina - damage;
			
			enemyHit++;
			playerHitConsec = 0;
			enemyHitConsec++;
		}
		
		else if (enemyAttack > playerAttack) {
			// "enemyDamage" above 0 replaces "ffenemy damage", matching how "playerDamage" works
			// for the player.
			int damage = BBConfigManager.instance.intForKey("ffenemy damage");
			if (BBConfigManager.instance.intForKey("enemyDamage") > 0) {
				damage = BBConfigManager.instance.intForKey("enemyDamage");
			}
			
			//putting in a check for an item that nullifies the damage
			int shieldGlitch = character.inventoryItemQuantity(BBConfigManager.instance.stringForKey("combat damage nullifier gameID"));
			if (shieldGlitch > 0) {
				character.dropItemWithID(BBConfigManager.instance.stringForKey("combat damage nullifier gameID"),1);
			}
			else {
				playerStamina = playerStamina - damage;
			}
			
			playerHit++;
			playerHitConsec++;
			enemyHitConsec = 0;
			
			// Emperor shield and werewolf effects come after damage and before the clamp, so a
			// refund from 0 is still made from the unclamped value.
			adjustDamageSpecialCases();
			
			if (playerStamina < 0) {
				playerStamina = 0;
			}
		}
		else {
			playerHitConsec = 0;
			enemyHitConsec = 0;
		}
		
	
		// Reveal timeline: numbers at 0.25, 0.45 and 0.65 seconds, slash at 0.85, fade at 1.15 and
		// the next popup at 1.2.
		Invoke("showAttackPowerStep1",.25f);
		Invoke("showAttackPowerStep2",.45f);
		Invoke("showAttackPowerStep3",.65f);
		Invoke("showSlash", .85f);
		
		
		if (BBScreenShotController.instance.pauseCombat) {
			BBAnimationHelper.playOnNextInputEvent(() => {
				Invoke("fadeSlash", .01f);
				Invoke("showContinuePopup", .05f);
			});
		}
		else {
			Invoke("fadeSlash", 1.15f);
			Invoke("showContinuePopup",1.2f);
		}
		
	}
	
	public void showAttackPowerStep1() {
		playerSkillRollText.text = BBConfigManager.instance.stringForKey("skill plus roll step 1");
		playerSkillRollNumbers.text = "" + playerSkill;
		enemySkillRollText.text = playerSkillRollText.text;
		enemySkillRollNumbers.text = "" + enemySkill;
	}
	
	public void showAttackPowerStep2() {
		playerSkillRollText.text = BBConfigManager.instance.stringForKey("skill plus roll step 2");
		playerSkillRollNumbers.text = "" + playerSkill + " + " + playerRollTotal;
		enemySkillRollText.text = playerSkillRollText.text;
		enemySkillRollNumbers.text = "" + enemySkill + " + " + enemyRollTotal;
	}
	
	/// <summary>
	/// Builds the final sum text from the same modifiers that rollDidFinishWithValues uses, so a
	/// change to one should be matched in the other. For skill 10, roll 8 and a +1 weapon effect
	/// the player line reads "10 + 8 +1 =".
	/// </summary>
	public void showAttackPowerStep3() {
		playerSkillRollText.text = BBConfigManager.instance.stringForKey("skill plus roll step 3");
		playerSkillRollNumbers.text = "" + playerSkill + " + " + playerRollTotal;
		
		int attackMod = 0;
		if (specialCaseSkillPowerAdjustment > 0) {
			attackMod+= specialCaseSkillPowerAdjustment;
		}
		if (BBConfigManager.instance.intForKey("playerAttackMod") != 0) {
			attackMod+= BBConfigManager.instance.intForKey("playerAttackMod");
		}
		if (playerIsUnarmed) {
			attackMod -= BBConfigManager.instance.intForKey("unarmed penalty");
		}
		if (BBConfigManager.instance.intForKey("playerAttackOnceMod") != 0 && this.roundCount < 1) {
			attackMod+= BBConfigManager.instance.intForKey("playerAttackOnceMod");
		}
		
		
		
		if (attackBoost != null) {
			attackMod += attackBoost.bonusValue;
		}
	
		if (enemyIsMagic || enemyIsUndead) {
			if (character.inventoryItemQuantity("BoneSword") > 0)
				attackMod++;
		}
		
		// A net modifier of 0 adds nothing; a negative one already carries its own minus sign from
		// ToString.
		if (attackMod > 0) {
			playerSkillRollNumbers.text += " +" + attackMod.ToString();
		}
		else if (attackMod < 0) {
			playerSkillRollNumbers.text += " " + attackMod.ToString();
		}
		
		
		playerSkillRollNumbers.text = playerSkillRollNumbers.text + " =";
		
		enemySkillRollText.text = playerSkillRollText.text;
		
		// Both enemy penalties are shown as one combined subtraction when both apply.
		if (playerHasChainmail && playerUsedGasGlobe) {
			enemySkillRollNumbers.text = "" + enemySkill + " + " + enemyRollTotal +  " -" + (BBConfigManager.instance.intForKey("chainmail penalty") + BBConfigManager.instance.intForKey("gas globe penalty")) + " =";
		}
		else if (playerUsedGasGlobe) {
			enemySkillRollNumbers.text = "" + enemySkill + " + " + enemyRollTotal +  " -" + (BBConfigManager.instance.intForKey("gas globe penalty")) + " =";
		}
		else if (playerHasChainmail) {
			enemySkillRollNumbers.text = "" + enemySkill + " + " + enemyRollTotal +  " -" + (BBConfigManager.instance.intForKey("chainmail penalty")) + " =";
		}
		else {
			enemySkillRollNumbers.text = "" + enemySkill + " + " + enemyRollTotal +  " =";
		}
		
		
		
		playerAttackPower.text = "" + playerAttack;
		enemyAttackPower.text = "" + enemyAttack;
		
	}
	
	public void showSlash() {
		showSlash(false);
	}
	/// <summary>
	/// forcePlayerSlash shows the wound on the player's side whatever the stored attacks say, as in
	/// an escape. Otherwise the slash marks the round's loser, and a tie shows none.
	/// </summary>
	public void showSlash(bool forcePlayerSlash) {
		Color transparentWhite = Color.white;
		transparentWhite.a = 0f;
			
		updateLabels();
			
		if(!forcePlayerSlash && playerAttack > enemyAttack) {
			enemySlash.SetActive(true);		
			
			playSlash();
		}
		else if (forcePlayerSlash || enemyAttack > playerAttack) {
			playerSlash.SetActive(true);
			
			playSlash();
		}
		

	}
	
	public void fadeSlash() {
		// Both slashes are told to fade whether shown or not; a 1f argument is passed with the
		// fadeOut message.
		enemySlash.SendMessage("fadeOut",1f, SendMessageOptions.DontRequireReceiver);	
		playerSlash.SendMessage("fadeOut",1f, SendMessageOptions.DontRequireReceiver);
	
	}
	
	/// <summary>
	/// Makes the die visible before setting its face, since resetDice hides all four.
	/// </summary>
	public void setDieToValue(BBDieViewer dieViewer,int rollValue) {
		dieViewer.gameObject.SetActive(true);
		dieViewer.setDieValue(rollValue);
	}
	
	/// <summary>
	/// Closes the sheet and hands control back. applyResultsToCharacter runs before
	/// masterLayout.rollDidComplete, so the outcome item and updated stats are already in the
	/// inventory when the layout moves on.
	/// </summary>
	public void finalTap() {
		diceThrower.reset();
		SendMessage("hideCombatSheet",SendMessageOptions.DontRequireReceiver);
		
		BBMasterLayout masterLayout = GameObject.FindGameObjectWithTag("masterLayout").GetComponent<BBMasterLayout>();
		applyResultsToCharacter();
		
		//Using BBRollLink so we can pipe to either the storyLink or guiLink as we have options to link post-roll
		//In the FF case, we don't even care...
		
		masterLayout.rollDidComplete();
		
		BBNotificationServer.instance.postNotification("BBCrossfadeToBackground");
		
	}
	
	public void applyResultsToCharacter() {
		// The link item for the outcome is picked up first; storyLink decides what WIN, LOSE, DRAW
		// or ESCAPE lead to.
		storyLink.pickupLinkItem(linkItemSuffix);
		
		//The results are now part of the story, we need to update the character
		//critical hack - simpleJSON deserialization leaves a "quantity" value on the line -- no biggee, but it has the effect
		//of treating the method as a pickup instead of a drop, so generally it minus stamina and adds skill etc.
		//we can use the hackery of simply reseting the quantities
		
		//All we have here are playerStamina, and playerLuck. PlayerSkill is adjusted in the combat file only.
		
		BBInventoryItem stamina = character.inventoryItem(BBConfigManager.instance.stringForKey("stamina gameID"));
		BBInventoryItem luck = character.inventoryItem(BBConfigManager.instance.stringForKey("luck gameID"));
		
		// Stamina and luck are clamped at 0 and then set on their inventory items with
		// resetQuantity, replacing the earlier values.
		if (playerStamina < 0) {
			playerStamina = 0;
		}
		
		if (playerLuck < 0) {
			playerLuck = 0;
		}

		
		
		stamina.resetQuantity(playerStamina);
		luck.resetQuantity(playerLuck);
		
		//we use the bbConfig setting "combat continues from previous" to allow resumption of combat to the recent stamina value
		
		//Eh, always put this - if that is off we don't need to check
		
		if (enemyStamina > 0) {
			//make a storage item
			string combatID = "BBPreviousCombatStamina_" + enemyID;
			BBGameController.instance.character.inventory.Remove(combatID);
			BBInventoryItem combatItem = new BBInventoryItem(combatID,"hidden",combatID,enemyStamina,0);
			BBGameController.instance.character.pickupItem(combatItem);
		}
		
		// The dagger is dropped once per fight if it was thrown at all; the Bolarang is never
		// dropped.
		if (playerUsedDagger) {
			character.dropItemWithID("ThrowingDagger",1);
		}
		combatFinishedSpecialCases();
		//except that some combats vary (FF) in that there is no SKILL, but a SKILL_WEAPON -- since the weapon would
		//be the dagger if that were thrown. Skill is hard linked to the success landing page based on result.
		
	}
	
}
