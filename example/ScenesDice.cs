using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// The game page's dice thrower with its six dice (labels showing their faces, hidden until
	/// thrown, in a row between the popup and the page), and the dice test holder with its run and
	/// stop buttons, shown while the debug panel that clips them is open.
	/// </summary>
	static void addDiceThrower()
	{
		BBDiceThrower thrower = make("DiceThrower", 0, 0).AddComponent<BBDiceThrower>();
		thrower.dice = new BBDie[6];
		for (int i = 0; i < thrower.dice.Length; i++) {
			GameObject die = label("Die_" + i, "", -250 + 100 * i, 265, thrower.transform);
			die.SetActive(false);
			thrower.dice[i] = die.AddComponent<BBDie>();
		}

		GameObject holder = make("DiceTest", 0, -330);
		button("RunDiceTest", "Run dice test", -250, 0, holder.transform).AddComponent<BBRunDiceTestAction>();
		button("StopDiceTest", "Stop dice test", 250, 0, holder.transform).AddComponent<BBStopDiceTestAction>().parentHolder = holder;

		BBShowDebugAction debug = button("ShowDebug", "Debug", -450, -330).AddComponent<BBShowDebugAction>();
		debug.clippingPanel = holder.AddComponent<UIPanel>();
		debug.openRange = new Vector4(0, 0, 800, 60);
		debug.objectsToActivate = new GameObject[] { holder.transform.Find("RunDiceTest").gameObject, holder.transform.Find("StopDiceTest").gameObject };
	}
}
