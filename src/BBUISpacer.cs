/*
 * Places the object horizontally at a fraction of the screen width measured from the left edge,
 * with the screen center at zero.
 */
using UnityEngine;
 
public class BBUISpacer : MonoBehaviour
{
	public float normalizedXPosition = 0.5f;
	private float pixelJitter;
	
	void Start ()
	{
		float orientedHeight = BBGameScreen.Height();
		float theRatio = (float)BBGameScreen.Height() / (float) BBGameScreen.Width();
		float orientedWidth = orientedHeight / theRatio;
		
		Vector3 newPosition = transform.localPosition;
		
		// e.g. width 1024 at 0.25 gives -512 + 256 = -256.
		newPosition.x =  (orientedWidth / -2f) + (orientedWidth * normalizedXPosition);
		newPosition.x += Random.Range(-pixelJitter/2f,pixelJitter/2f);
		
		transform.localPosition = newPosition;
		
	}
}
