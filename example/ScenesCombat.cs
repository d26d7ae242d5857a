/*
 * Builds the game page's combat sheet as one root object whose children are labels, dice viewers
 * and slash sprites in four rows, and wires each child into a field of the combat controller on
 * that object. The whole sheet starts at zero scale. The random-drop controller is made as a
 * separate root object.
 */
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// The game page's combat sheet, shown over the page during a fight, in rows above the popup: the fighters' skill, stamina and luck;
	/// the attack strength sums with the four dice viewers; the attack strengths and the slashes;
	/// the luck and next-enemy notes. And the random-drop controller, tagged dropController.
	/// </summary>
	static void addCombat(GameObject page)
	{
		GameObject sheet = make("CombatController", 0, 0);
		sheet.tag = "combatController";
		BBFFCombatController combat = sheet.AddComponent<BBFFCombatController>();
		sheet.AddComponent<BBCombatSheet>().page = page;
		combat.playerDieColor = Color.white;
		combat.enemyDieColor = Color.red;
		combat.luckDieColor = Color.green;

		// These labels start with empty text, and screenText skips empty labels, so a row prints
		// only what the controller has filled.
		combat.characterSkillLabel = sheetLabel("PlayerSkill", "", -300, 380, sheet);
		combat.characterStaminaLabel = sheetLabel("PlayerStamina", "", -250, 380, sheet);
		combat.characterLuckLabel = sheetLabel("PlayerLuck", "", -200, 380, sheet);
		combat.enemyNameLabel = sheetLabel("EnemyName", "", 100, 380, sheet);
		combat.enemyNameLabel.gameObject.AddComponent<BBUILabelContent>();
		combat.enemySkillLabel = sheetLabel("EnemySkill", "", 200, 380, sheet);
		combat.enemyStaminaLabel = sheetLabel("EnemyStamina", "", 250, 380, sheet);

		combat.playerSkillRollText = sheetLabel("PlayerRollText", "", -300, 370, sheet);
		combat.playerSkillRollNumbers = sheetLabel("PlayerRollNumbers", "", -100, 370, sheet);
		combat.enemySkillRollText = sheetLabel("EnemyRollText", "", 50, 370, sheet);
		combat.enemySkillRollNumbers = sheetLabel("EnemyRollNumbers", "", 250, 370, sheet);

		// The dice viewers sit on labels in the roll row. screenText orders that row by x, so the
		// player's half reads PlayerRollText (-300), PlayerDie1 (-200), PlayerDie2 (-150),
		// PlayerRollNumbers (-100).
		combat.playerDice1 = sheetLabel("PlayerDie1", "", -200, 370, sheet).gameObject.AddComponent<BBDieViewer>();
		combat.playerDice2 = sheetLabel("PlayerDie2", "", -150, 370, sheet).gameObject.AddComponent<BBDieViewer>();
		combat.enemyDice1 = sheetLabel("EnemyDie1", "", 150, 370, sheet).gameObject.AddComponent<BBDieViewer>();
		combat.enemyDice2 = sheetLabel("EnemyDie2", "", 200, 370, sheet).gameObject.AddComponent<BBDieViewer>();

		// Unlike the other labels, the titles have fixed text, so they print whenever the sheet
		// has a nonzero scale.
		combat.playerAttackPowerLabel = sheetLabel("PlayerAttackTitle", "Attack strength", -300, 360, sheet);
		combat.playerAttackPower = sheetLabel("PlayerAttack", "", -150, 360, sheet);
		combat.playerSpecialEffectLabel = sheetLabel("PlayerSpecialEffect", "", -100, 360, sheet);
		combat.playerSpecialEffectLabel.gameObject.AddComponent<BBUILabelContent>();
		combat.enemyAttackPowerLabel = sheetLabel("EnemyAttackTitle", "Attack strength", 100, 360, sheet);
		combat.enemyAttackPower = sheetLabel("EnemyAttack", "", 250, 360, sheet);
		combat.playerSlash = slash("PlayerSlash", -50, 360, sheet);
		combat.enemySlash = slash("EnemySlash", 300, 360, sheet);

		combat.luckyTitle = sheetLabel("LuckTitle", "Testing your luck:", -300, 350, sheet);
		combat.luckyOrUnlucky = sheetLabel("LuckResult", "", -150, 350, sheet);
		combat.luckyNote = sheetLabel("LuckNote", "", -50, 350, sheet);
		combat.nextEnemyTitle = sheetLabel("NextEnemyTitle", "Next:", 100, 350, sheet);
		combat.nextEnemyName = sheetLabel("NextEnemyName", "", 150, 350, sheet);
		combat.nextEnemyName.gameObject.AddComponent<BBUILabelContent>();

		// Zero scale gives every child a zero lossyScale, which hides them all from screenText's
		// visible check until the sheet is scaled up.
		sheet.transform.localScale = Vector3.zero;
		// Setting tag through the component sets its object's tag. This object is not under the
		// sheet, so the zero scale does not hide it.
		make("DropController", 0, 0).AddComponent<BBDropController>().tag = "dropController";
	}

	/// <summary>
	/// Returns the UILabel itself, since the controller's fields hold labels rather than objects.
	/// </summary>
	static UILabel sheetLabel(string name, string text, float x, float y, GameObject sheet)
	{
		return label(name, text, x, y, sheet.transform).GetComponent<UILabel>();
	}

	/// <summary>
	/// A slash is a sprite with its own fader on one object placed in the attack row.
	/// </summary>
	static GameObject slash(string name, float x, float y, GameObject sheet)
	{
		GameObject made = make(name, x, y, sheet.transform);
		made.AddComponent<UISprite>().spriteName = "slash";
		made.AddComponent<BBFader>();
		return made;
	}
}
