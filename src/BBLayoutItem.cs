using UnityEngine;

/// <summary>
/// A word or image placed on a line of a page.
/// </summary>
public class BBLayoutItem : MonoBehaviour
{
	public bool isWord = true;

	public virtual void adjustVerticalPlacement()
	{
	}

	public virtual float wordWidth()
	{
		return transform.localScale.x;
	}

	public virtual float relativeWordWidth()
	{
		return transform.localScale.x;
	}
}
