using System.Collections;
using UnityEngine;

/// <summary>
/// Throws up to six dice and, once they settle, sends delegateMessage to rollDelegate with an
/// ArrayList of the face values in die order, after reporting them to the achievements. The dice
/// keep the colours they are given.
/// </summary>
public class BBDiceThrower : MonoBehaviour
{
	public GameObject rollDelegate;
	public string delegateMessage;
	public bool continueDiceTesting;
	public BBDie[] dice;
	public float rollTime = 0.5f;
	private int diceThrown;

	/// <summary>
	/// A new throw replaces one still rolling.
	/// </summary>
	public void throwDice(int count)
	{
		CancelInvoke("diceDidSettle");
		reset();
		ArrayList values = BBRollLink.randomDiceValues(count);
		diceThrown = count;
		for (int i = 0; i < count; i++) {
			dice[i].roll((int)values[i]);
		}
		Invoke("diceDidSettle", rollTime);
	}

	private void diceDidSettle()
	{
		ArrayList values = new ArrayList();
		for (int i = 0; i < diceThrown; i++) {
			dice[i].settle();
			values.Add(dice[i].value);
		}
		BBAchievementController.instance.diceDidRollWithResults(values);
		rollDelegate.SendMessage(delegateMessage, values, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Hides the dice; a roll in progress still reports.
	/// </summary>
	public void reset()
	{
		foreach (BBDie die in dice) {
			die.gameObject.SetActive(false);
		}
	}

	public void setAllDiceColor(Color color)
	{
		foreach (BBDie die in dice) {
			die.setColor(color);
		}
	}

	public void setDiceColor(Color color, int dieIndex)
	{
		dice[dieIndex].setColor(color);
	}

	/// <summary>
	/// Throws all the dice again and again, logging each result, while continueDiceTesting stays
	/// set.
	/// </summary>
	public void runDiceTest()
	{
		continueDiceTesting = true;
		rollDelegate = gameObject;
		delegateMessage = "diceTestDidFinishWithValues";
		throwDice(dice.Length);
	}

	private void diceTestDidFinishWithValues(ArrayList results)
	{
		Debug.Log("dice test: " + string.Join(" ", (int[])results.ToArray(typeof(int))));
		if (continueDiceTesting) {
			throwDice(dice.Length);
		}
	}
}
