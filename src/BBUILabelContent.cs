using UnityEngine;

/// <summary>
/// Fills the label on its object with text from the config, or with given text.
/// </summary>
public class BBUILabelContent : MonoBehaviour
{
	public void setLabelContentKey(string configKey)
	{
	}

	public void setLabelContent(string content)
	{
	}

	public void appendContent(string content)
	{
	}
}
