using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Small timing helpers. lerpMe runs on the given host; playAfterDelay and playOnNextInputEvent run
/// on a helper object that this class creates and keeps across scenes.
/// </summary>
public class BBAnimationHelper : MonoBehaviour
{
	private static BBAnimationHelper sharedInstance = null;
	private ArrayList inputActions = new ArrayList();

	private static BBAnimationHelper instance {
		get {
			if (sharedInstance == null) {
				GameObject helperObject = new GameObject("BBAnimationHelper");
				DontDestroyOnLoad(helperObject);
				sharedInstance = helperObject.AddComponent<BBAnimationHelper>();
			}
			return sharedInstance;
		}
	}

	/// <summary>
	/// Calls step each frame with a value going from 0 to exactly 1 over duration seconds, then
	/// done.
	/// </summary>
	public static void lerpMe(MonoBehaviour host, float duration, Action<float> step, Action done)
	{
		host.StartCoroutine(lerp(duration, step, done));
	}

	private static IEnumerator lerp(float duration, Action<float> step, Action done)
	{
		float elapsed = 0f;
		while (elapsed < duration) {
			step(elapsed / duration);
			yield return null;
			elapsed += Time.deltaTime;
		}
		step(1f);
		if (done != null) {
			done();
		}
	}

	public static void playAfterDelay(float seconds, Action action)
	{
		instance.StartCoroutine(delayed(seconds, action));
	}

	private static IEnumerator delayed(float seconds, Action action)
	{
		yield return new WaitForSeconds(seconds);
		action();
	}

	public static void playOnNextInputEvent(Action action)
	{
		instance.inputActions.Add(action);
	}

	void Update()
	{
		if (inputActions.Count == 0) {
			return;
		}
		if (!Input.GetMouseButtonDown(0) && Input.touchCount == 0) {
			return;
		}
		ArrayList due = inputActions;
		inputActions = new ArrayList();
		foreach (Action action in due) {
			action();
		}
	}
}
