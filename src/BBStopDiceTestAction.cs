using UnityEngine;

/*
	
	This attaches to another object in the dice-testing session.
	When tapped, it turns off the continue-testing flag in the dicethrower.
	This will allow a single roll (if there was a roll in progress)
	then stop.
	
*/

public class BBStopDiceTestAction : MonoBehaviour 
{
	public BBDiceThrower diceThrower;
	public GameObject parentHolder;
	float delay = 0.25f;
	
	void OnClick() 
	{
		GameObject DiceThrowerObject = GameObject.Find ("DiceThrower");
		diceThrower = DiceThrowerObject.GetComponent<BBDiceThrower> ();
		
		// Clearing the flag lets a roll in progress finish but starts no new one.
		diceThrower.continueDiceTesting = false;
		diceThrower.reset();
		// The holder is destroyed after a short delay instead of at once.
		Invoke ("demolish", delay);
	}
	
	void demolish()
	{
		Destroy(parentHolder);
	}
}
