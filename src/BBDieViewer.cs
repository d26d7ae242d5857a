using UnityEngine;

/// <summary>
/// Shows one die's face and colour on the combat sheet, on the label of its object.
/// </summary>
public class BBDieViewer : MonoBehaviour
{
	public void setDieColor(Color color)
	{
		GetComponent<UILabel>().color = color;
	}

	public void setDieValue(int value)
	{
		GetComponent<UILabel>().text = "[" + value + "]";
	}
}
