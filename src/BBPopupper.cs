using UnityEngine;

/// <summary>
/// Scales a popup into view and out of it.
/// </summary>
public static class BBPopupper
{
	public static float popTime = 0.3f;

	public static void lerpPop(Transform target)
	{
		lerpScale(target, 0f, 1f);
	}

	public static void lerpUnpop(Transform target)
	{
		lerpScale(target, 1f, 0f);
	}

	private static void lerpScale(Transform target, float from, float to)
	{
		MonoBehaviour host = target.GetComponent<MonoBehaviour>();
		BBAnimationHelper.lerpMe(host, popTime, delegate(float lerpValue) {
			target.localScale = Vector3.one * Mathf.Lerp(from, to, lerpValue);
		}, null);
	}
}
