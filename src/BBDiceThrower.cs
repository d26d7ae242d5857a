using UnityEngine;

/// <summary>
/// Throws up to six dice and, once they settle, sends delegateMessage to rollDelegate with an
/// ArrayList of the face values in die order.
/// </summary>
public class BBDiceThrower : MonoBehaviour
{
	public GameObject rollDelegate;
	public string delegateMessage;
	public bool continueDiceTesting;

	public void throwDice(int count)
	{
	}

	public void reset()
	{
	}

	public void setAllDiceColor(Color color)
	{
	}

	public void setDiceColor(Color color, int dieIndex)
	{
	}

	public void runDiceTest()
	{
	}
}
