using System;
using UnityEngine;

/// <summary>
/// Covers the screen, runs an action while it is covered, uncovers it and runs a second action.
/// The cover is a sprite seen through the fader's own camera, which is turned on only for the fade.
/// </summary>
public class BBSimpleFader : MonoBehaviour
{
	public GameObject target;
	public Camera fadeCamera;
	public UISprite cover;
	public float fadeTime = 0.5f;

	public void turnOnCamera()
	{
		fadeCamera.gameObject.SetActive(true);
	}

	public void turnOffCamera()
	{
		fadeCamera.gameObject.SetActive(false);
	}

	public void fadeWithActions(Action whenCovered, Action whenDone)
	{
		BBAnimationHelper.lerpMe(this, fadeTime, setCoverAlpha, delegate {
			whenCovered();
			BBAnimationHelper.lerpMe(this, fadeTime, delegate(float t) { setCoverAlpha(1 - t); }, whenDone);
		});
	}

	private void setCoverAlpha(float alpha)
	{
		Color color = cover.color;
		color.a = alpha;
		cover.color = color;
	}
}
