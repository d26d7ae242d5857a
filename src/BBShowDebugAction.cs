/*
 * Toggles a debug panel by animating a UIPanel's clip range over 0.4 seconds. It runs between the
 * range captured at Start and openRange. Clicks during an animation are ignored, and isShowing
 * flips only when the completion callback runs.
 */
using UnityEngine;

public class BBShowDebugAction : MonoBehaviour 
{
	private Vector4 startRange;
	public Vector4 openRange;
	public GameObject[] objectsToActivate;
	public UIPanel clippingPanel;
	
	private bool isShowing = false;
	private bool isAnimating = false;
	
	void Start() 
	{
		startRange = clippingPanel.clipRange;
		foreach(GameObject obj in objectsToActivate)
		{
			obj.SetActive(false);
		}
	}
	
	void OnClick () 
	{
		if(isAnimating) 
			return;
		
		if(isShowing)
		{
			close();
		}
		else
		{
			open();
		}
	}
	
	public void close()
	{
		isAnimating = true;
		
		BBAnimationHelper.lerpMe(this,
								 0.4f,
		(delegate(float lerpValue) {
			clippingPanel.clipRange = Vector4.Lerp(openRange, startRange, lerpValue);
		}),
		(delegate { 
			 isAnimating = false;
			 isShowing = false;
		}));
		
		// Closing hides these objects at once while the clip still shrinks, whereas opening shows
		// them before it grows.
		foreach(GameObject obj in objectsToActivate)
		{
			obj.SetActive(false);
		}
	}
	
	public void open()
	{
		foreach(GameObject obj in objectsToActivate)
		{
			obj.SetActive(true);
		}
		isAnimating = true;
		
		BBAnimationHelper.lerpMe(this,
								 0.4f,
		(delegate(float lerpValue) {
			clippingPanel.clipRange = Vector4.Lerp(startRange, openRange, lerpValue);
		}),
		(delegate { 
			isAnimating = false;
			isShowing = true;
		}));
	}
}
