using UnityEngine;

/// <summary>
/// A word (or a link's words) placed on a line of a page; its width follows its label's text.
/// </summary>
public class BBLayoutItem : MonoBehaviour
{
	public bool isWord = true;
	public float characterWidth = 12;

	public virtual void adjustVerticalPlacement()
	{
	}

	public virtual float wordWidth()
	{
		return GetComponent<UILabel>().text.Length * characterWidth;
	}

	public virtual float relativeWordWidth()
	{
		return wordWidth();
	}
}
