using UnityEngine;

/// <summary>
/// A word (or a link's words) placed on a line of a page; its width follows its label's text and
/// its font size: a character is half as wide as the font size.
/// </summary>
public class BBLayoutItem : MonoBehaviour
{
	public bool isWord = true;
	public float fontSize = 24;

	public virtual void adjustVerticalPlacement()
	{
	}

	public virtual float wordWidth()
	{
		return GetComponent<UILabel>().text.Length * fontSize / 2;
	}

	public virtual float relativeWordWidth()
	{
		return wordWidth();
	}
}
