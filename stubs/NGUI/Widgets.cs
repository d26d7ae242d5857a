// Stand-in for the NGUI UI library: widgets keep the values the game sets (colour, text, sprite name); nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	[SerializeField] Color mColor = Color.white;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	// Widgets keep their pixel size in transform.localScale.
	public virtual void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";

	// The dynamic font the text is drawn in.
	public Font trueTypeFont;

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}
}

public class UISprite : UIWidget
{
	[SerializeField] string mSpriteName = "";

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}

	// Sets the scale to the pixel size of the image Resources.Load(spriteName) finds; leaves it when none is found.
	public override void MakePixelPerfect()
	{
		if (string.IsNullOrEmpty(mSpriteName)) return;
		Texture2D image = Resources.Load(mSpriteName) as Texture2D;
		if (image == null) return;
		Vector3 scale = transform.localScale;
		scale.x = image.width;
		scale.y = image.height;
		transform.localScale = scale;
	}
}

public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;
}

public class UIPanel : MonoBehaviour
{
	public Vector4 clipRange;
}
