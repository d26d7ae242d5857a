using UnityEngine;

/// <summary>
/// Fades its object in or out.
/// </summary>
public class BBFader : MonoBehaviour
{
	public void startFade()
	{
	}

	public void startFadeIn(bool fadeIn)
	{
	}

	/// <summary>
	/// Takes the widget on this object from its alpha to transparent over duration seconds, then
	/// hides the object.
	/// </summary>
	public void fadeOut(float duration)
	{
		UIWidget widget = GetComponent<UIWidget>();
		float startAlpha = widget.color.a;
		BBAnimationHelper.lerpMe(this, duration, delegate(float t) {
			Color color = widget.color;
			color.a = startAlpha * (1f - t);
			widget.color = color;
		}, delegate {
			gameObject.SetActive(false);
		});
	}
}
