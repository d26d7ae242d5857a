using System;
using UnityEngine;

/// <summary>
/// Fades its object in or out: the alpha of its widget's colour, or else of its renderer's
/// material.
/// </summary>
public class BBFader : MonoBehaviour
{
	public float fadeTime = 0.5f;
	public float visibleAlpha = 1f;

	public void startFade()
	{
		startFadeIn(true);
	}

	public void startFadeIn(bool fadeIn)
	{
		fadeTo(fadeIn ? visibleAlpha : 0f, fadeTime, null);
	}

	/// <summary>
	/// Fades to transparent over duration seconds, then hides the object.
	/// </summary>
	public void fadeOut(float duration)
	{
		fadeTo(0f, duration, delegate {
			gameObject.SetActive(false);
		});
	}

	/// <summary>
	/// Lerps the alpha from its current value; the colour's other channels stay as they were at the
	/// start.
	/// </summary>
	private void fadeTo(float alpha, float duration, Action done)
	{
		UIWidget widget = GetComponent<UIWidget>();
		Color color = widget != null ? widget.color : renderer.material.color;
		float startAlpha = color.a;
		BBAnimationHelper.lerpMe(this, duration, delegate(float lerpValue) {
			color.a = Mathf.Lerp(startAlpha, alpha, lerpValue);
			if (widget != null) {
				widget.color = color;
			} else {
				renderer.material.color = color;
			}
		}, done);
	}
}
