using UnityEngine;

/// <summary>
/// Shows one die's face and colour on the combat sheet.
/// </summary>
public class BBDieViewer : MonoBehaviour
{
	public void setDieColor(Color color)
	{
	}

	public void setDieValue(int value)
	{
	}
}
