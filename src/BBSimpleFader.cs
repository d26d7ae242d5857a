using System;
using UnityEngine;

/// <summary>
/// Covers the screen, runs an action while it is covered, uncovers it and runs a second action.
/// </summary>
public class BBSimpleFader : MonoBehaviour
{
	public GameObject target;

	public void turnOnCamera()
	{
	}

	public void turnOffCamera()
	{
	}

	public void fadeWithActions(Action whenCovered, Action whenDone)
	{
	}
}
