using UnityEngine;

/*
	
	This attaches to an object in the testing session.
	After a configurable delay (useful for reading the console),
	it runs a dice test on the dice thrower.
	
*/

public class BBRunDiceTestAction : MonoBehaviour 
{
	public BBDiceThrower diceThrower;
	public float delay = 1f;
	
	void OnClick() 
	{
		// The lookup runs on every click and throws if no object named DiceThrower exists.
		GameObject DiceThrowerObject = GameObject.Find ("DiceThrower");
		diceThrower = DiceThrowerObject.GetComponent<BBDiceThrower> ();
		// A delay of zero or less runs the test at once instead of scheduling it.
		if (delay > 0)
			Invoke ("delayedRun", delay);
		else
			diceThrower.runDiceTest();
	}
	
	public void delayedRun() 
	{
		diceThrower.runDiceTest();
	}
	
}
