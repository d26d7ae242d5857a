/*
 * Shows a config string on a TextMesh, shrinks it to fit maxWidth, and updates the text whenever
 * the config changes.
 */
using UnityEngine;
 
public class BBConfigTextMesh : MonoBehaviour
{
	public string configKey;
	public Color textColor;
	public float maxWidth;
	
	private TextMesh theMesh;
	
	// Use this for initialization
	void Start ()
	{
		theMesh = (TextMesh) GetComponent(typeof(TextMesh));
		
		theMesh.text = BBConfigManager.instance.stringForKey(configKey);
		theMesh.color = textColor;
		
		Vector3 aScale = transform.localScale;
		
		
		// if the renderer exceeds maxWidth, scale down
		while(renderer.bounds.size.x > maxWidth)
		{
			// Scales all three axes by maxWidth over the current width, e.g. width 200 with
			// maxWidth 150 gives 0.75; the loop repeats while the mesh is still too wide.
			float shrink = maxWidth / renderer.bounds.size.x;
			aScale.x *= shrink;
			aScale.y *= shrink;
			aScale.z *= shrink;
			transform.localScale = aScale;
		}
		
		BBFontController.setLabelFont(theMesh);

		if(BBNotificationServer.instance != null)
				BBNotificationServer.instance.addObserver(gameObject, "BBConfigDidUpdate");
	}
	
	public void BBConfigDidUpdate()
	{
		theMesh.text = BBConfigManager.instance.stringForKey(configKey);
	}
}
