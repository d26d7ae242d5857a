using UnityEngine;

/// <summary>
/// Shows a gallery image big, at the size it is given, over a coloured backdrop; a click closes it.
/// </summary>
public class BBBigImage : MonoBehaviour
{
	public float defaultImageWidth;
	public float defaultImageHeight;

	public GameObject window;
	public UISprite backdrop;
	public Renderer imageRenderer;

	public void setFlagColor(Color color)
	{
		backdrop.color = color;
	}

	public void showTexture(Texture texture, float width, float height)
	{
		imageRenderer.material.mainTexture = texture;
		imageRenderer.transform.localScale = new Vector3(width, height, 1);
		setShown(true);
	}

	/// <summary>
	/// The image is read from the book's image folder at the default size.
	/// </summary>
	public void showImageWithName(string imageName)
	{
		Texture texture = Resources.Load(BBGameController.instance.book.imagesDirectory() + imageName) as Texture;
		showTexture(texture, defaultImageWidth, defaultImageHeight);
	}

	public void doCloseImage()
	{
		setShown(false);
	}

	void OnClick()
	{
		doCloseImage();
	}

	private void setShown(bool shown)
	{
		window.SetActive(shown);
		GetComponent<BoxCollider>().enabled = shown;
	}
}
