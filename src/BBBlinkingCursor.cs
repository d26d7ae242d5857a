/*
 * Toggles this object's renderer on and off every blinkSpeed seconds from Start, until blink is
 * cleared.
 */
using UnityEngine;
using System.Collections;

public class BBBlinkingCursor : MonoBehaviour {

	public float blinkSpeed = 0.25f;
	private bool blink;
	private Renderer localRenderer;
	// Use this for initialization
	void Start () {
		startBlinking();
	}
	
	private void startBlinking() {
		blink = true;
		StartCoroutine( doBlink() );
	}
	
	private void stopBlinking() {
		blink = false;
	}
		
	private IEnumerator doBlink() {
		while(blink) {			
			// Each pass flips visibility once, so a full on-off cycle takes twice blinkSpeed.
			renderer.enabled = !renderer.enabled;
			
			yield return new WaitForSeconds( blinkSpeed );
		}					
	}
}
