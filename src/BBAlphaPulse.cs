/*
 * Fades the sprite's alpha back and forth between startAlpha and endAlpha.
 */
using UnityEngine;
public class BBAlphaPulse : MonoBehaviour {
	
	private Color color;
	private UISprite sprite;
	
	public float startAlpha = 0.5f;
	public float endAlpha = 1f;
	public float speed = 2;
	
	void Start () {
        sprite = GetComponent<UISprite>();
        color = sprite.color;
	}
	
	void Update () {
		
		// (sin+1)/2 spans 0..1, so with speed 2 the pulse repeats every pi seconds, about 3.14.
		float pingPongFactor = ((Mathf.Sin(Time.timeSinceLevelLoad * speed) + 1)/2);
		color.a = Mathf.Lerp(startAlpha, endAlpha, pingPongFactor);
		sprite.color = color;
		
	}
	
}
