using UnityEngine;

/// <summary>
/// Shows a gallery image big over a coloured backdrop.
/// </summary>
public class BBBigImage : MonoBehaviour
{
	public float defaultImageWidth;
	public float defaultImageHeight;

	public void setFlagColor(Color color)
	{
	}

	public void showTexture(Texture texture, float width, float height)
	{
	}

	public void showImageWithName(string imageName)
	{
	}

	public void doCloseImage()
	{
	}
}
