/*
 * Zooms its own GameObject by mouse wheel or two-finger pinch. Scale may overshoot to minScale *
 * bounceFactor below and maxScale * (1 + bounceFactor) above. Frames with no touches and no wheel
 * input ease the scale back into [minScale, maxScale]. The snapping flag blocks input while an
 * ease runs.
 */
using UnityEngine;


public class BBMapScale : MonoBehaviour
{
	private GameObject scaleTarget;
	
	bool dirty = false;
	
	public GameObject scaleSource;
	
	public float maxScale = 6.0f;
	public float minScale = 1.0f;
	
	public float bounceFactor = 0.5f;
	
	bool snapping = false;
	
	public float gamepadScale = 2.5f;
	
	Vector3 downLocation0 = Vector3.zero;
	Vector3 downLocation1 = Vector3.zero;
	Vector2 downLocationDifference = Vector2.zero;
	
	void Start()
	{
		scaleTarget = this.gameObject;
	}
	
	public void resetScale()
	{
		scaleTarget.transform.localScale = Vector3.one * minScale;
	}
	
	/// <summary>
	/// Sets a uniform scale of screen height over scaleSource's y scale: a 768-pixel screen and a
	/// source y of 384 give 2.
	/// </summary>
	public void initScale()
	{
		scaleTarget = this.gameObject;
		scaleTarget.transform.localScale = Vector3.one * (Screen.height / scaleSource.transform.localScale.y);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(snapping)
		{
			return;
		}
		
		if(UnityEngine.Input.touchCount == 0)
		{
			if(Input.GetAxis("Mouse ScrollWheel") != 0)
			{
				handleScaleMouse();
				dirty = true;
				return;
			}
			
			if(Input.GetMouseButtonDown(0) || Input.GetMouseButton(0))
			{
				dirty = false;
			}
			
			// Out-of-range easing runs only with no touches and no wheel input in that frame.
			if(scaleTarget.transform.localScale.x < minScale)
			{
				snapping = true;
				BBAnimationHelper.lerpMe(this, 1f/2f, (lerpValue) => 
					{
						scaleTarget.transform.localScale = Vector3.Lerp(scaleTarget.transform.localScale, Vector3.one * minScale, lerpValue);
					},
					() => 	
					{
						snapping = false;
					});
			}
			
			if(scaleTarget.transform.localScale.x > maxScale)
			{
				snapping = true;
				BBAnimationHelper.lerpMe(this, 1f/2f, (lerpValue) => 
					{
						scaleTarget.transform.localScale = Vector3.Lerp(scaleTarget.transform.localScale, Vector3.one * maxScale, lerpValue);
					},
					() => 	
					{
						snapping = false;
					});
			}
			
		}
		
		if(UnityEngine.Input.touchCount == 2)
		{
			handleDoubleTouch();
			dirty = true;
			return;
		}
		
		// Any frame without a pinch clears dirty, so the next pinch's first frame only records
		// finger positions.
		dirty = false;
	}
	
	/// <summary>
	/// Wheel zoom adds the axis value directly. With the default fields, scale is kept between 0.5
	/// and 9.
	/// </summary>
	void handleScaleMouse()
	{
		float scaleVal = Input.GetAxis("Mouse ScrollWheel");
		
		if(scaleTarget.transform.localScale.x + scaleVal < minScale * bounceFactor)
		{
			scaleTarget.transform.localScale = new Vector3(minScale * bounceFactor, minScale * bounceFactor, minScale * bounceFactor);
		}
		else if(scaleTarget.transform.localScale.x + scaleVal > maxScale + maxScale * bounceFactor)
		{
			scaleTarget.transform.localScale = new Vector3(maxScale + maxScale * bounceFactor, maxScale + maxScale * bounceFactor, maxScale + maxScale * bounceFactor);
		}
		else
		{
			scaleTarget.transform.localScale = new Vector3(scaleTarget.transform.localScale.x + scaleVal, scaleTarget.transform.localScale.y + scaleVal, scaleTarget.transform.localScale.z + scaleVal);
		}
	}
	
	void handleDoubleTouch()
	{
		Debug.Log("handleDoubleTouch");
		
		Vector2 touchPos0 = Input.GetTouch(0).position;
		Vector2 touchPos1 = Input.GetTouch(1).position;
		
		if(!dirty)
		{
			downLocation0 = new Vector3(touchPos0.x, touchPos0.y, 0);
			downLocation1 = new Vector3(touchPos1.x, touchPos1.y, 0);
			return;
		}
		
		Vector3 oldTouch0 = downLocation0;
		Vector3 oldTouch1 = downLocation1;
		
		Vector3 oldDiff = oldTouch0 - oldTouch1;
		float oldDist = oldDiff.magnitude;
		
		Vector3 touchDiff = touchPos0 - touchPos1;
		float touchDist = touchDiff.magnitude;
		
		// The ratio of finger distances scales the map: fingers moving from 200 to 250 pixels
		// apart zoom by 1.25.
		float diffScale = touchDist / oldDist;
		
		if(scaleTarget.transform.localScale.x * diffScale < minScale * bounceFactor)
		{
			scaleTarget.transform.localScale = new Vector3(minScale * bounceFactor, minScale * bounceFactor, minScale * bounceFactor);
		}
		else if(scaleTarget.transform.localScale.x * diffScale > maxScale + maxScale * bounceFactor)
		{
			scaleTarget.transform.localScale = new Vector3(maxScale + maxScale * bounceFactor, maxScale + maxScale * bounceFactor, maxScale + maxScale * bounceFactor);
		}
		else
		{
			scaleTarget.transform.localScale = scaleTarget.transform.localScale * diffScale;
		}
		
		downLocation0 = new Vector3(touchPos0.x, touchPos0.y, 0);
		downLocation1 = new Vector3(touchPos1.x, touchPos1.y, 0);
	}
}
