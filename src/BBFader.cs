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

	public void fadeOut(float duration)
	{
	}
}
