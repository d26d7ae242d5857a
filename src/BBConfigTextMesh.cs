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
		theMesh.font.material.color = textColor;
		
		Vector3 aScale = transform.localScale;
		
		
		// if the renderer exceeds maxWidth, scale down
		while(renderer.bounds.size.x > maxWidth)
		{
			aScale.x -= 0.5f;
			aScale.y -= 0.5f;
			aScale.z -= 0.5f;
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
