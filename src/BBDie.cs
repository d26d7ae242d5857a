using UnityEngine;

/// <summary>
/// One die of the dice thrower; active while it is on screen. Its label shows the face: tumbling
/// while it rolls, then the value it settles on. The label's colour is the die's colour.
/// </summary>
public class BBDie : MonoBehaviour
{
	public int value;
	private bool rolling;

	public void roll(int finalValue)
	{
		value = finalValue;
		rolling = true;
		gameObject.SetActive(true);
	}

	public void settle()
	{
		rolling = false;
		showFace(value);
	}

	public void setColor(Color color)
	{
		GetComponent<UILabel>().color = color;
	}

	void Update()
	{
		if (rolling) {
			showFace(Time.frameCount % 6 + 1);
		}
	}

	private void showFace(int face)
	{
		GetComponent<UILabel>().text = "[" + face + "]";
	}
}
