/*
 * Pans its own GameObject by mouse drag or one-finger touch, then eases it back so the upperLeft
 * and lowerRight markers fill the view. Start finds the nearest ancestor camera, which projects
 * the markers into viewport space. Update chooses the input each frame. The dirty flag marks a
 * drag in progress: the first frame only records the start point, and releasing the drag calls
 * snapback. While snapping is set, input is ignored until the lerp completes.
 */
using UnityEngine;


public class BBMapPan : MonoBehaviour
{
	
	private GameObject movementTarget;
	public GameObject upperLeft;
	public GameObject lowerRight;
	public GameObject scaleObject;
	public GameObject scaleObject2;
	public GameObject textureObj;
	
	bool dirty = false;
	Vector3 downLocation = Vector3.zero;
	/// <summary>
	/// Mouse and touch deltas are measured from this point, which moves to the pointer after each
	/// frame's pan.
	/// </summary>
	Vector2 downLocationDifference = Vector2.zero;
	
	public Camera panCam;
	
	Vector3 clickedDown = Vector3.zero;
	
	void Start()
	{
		movementTarget = this.gameObject;
		
		BBNotificationServer.instance.addObserver(gameObject, "BBMapPanSnapNotification");
		
		//go through the parents of this to find one with a camera attached
		Transform hunt = transform.parent;
		// The grandparent's scale divides drag deltas, so panning follows the pointer at any zoom.
		scaleObject2 = hunt.parent.gameObject;
		
		// Walks up the parents until one has a camera. If none is found, it returns with panCam
		// still null.
		while(panCam == null)
		{
			if(hunt.gameObject.camera != null)
			{
				panCam = hunt.gameObject.camera;
			}
			else
			{
				hunt = hunt.parent;
			}
			
			if(hunt == null)
			{
				return;
			}
		}
	}
	
	void OnMouseDown()
	{
		clickedDown = Input.mousePosition;
	}
	
	void OnMouseUp()
	{
		// Only a release at exactly the press position counts as a click; any movement makes it a
		// drag.
		if(clickedDown == Input.mousePosition)
		{
			BBNotificationServer.instance.postNotification("BBMapClickedNotification");
			clickedDown = Vector3.zero;
		}
	}
	
	bool snapping = false;
	
	public void BBMapPanSnapNotification()
	{
		if(snapping)
		{
			return;
		}
		
		snapback();
	}
	
	public float maxGamepadX = 292.5f;
	public float minGamepadX = -292.5f;
	
	public float maxGamepadY = 171.5f;
	public float minGamepadY = -171.5f;
	
	/// <summary>
	/// Sets only x, to the marker's negated local x. A marker at x 120 puts this object at -120 and
	/// leaves y unchanged.
	/// </summary>
	public void panTo(GameObject marker)
	{
		movementTarget = this.gameObject;
		Vector3 markerPos = marker.transform.localPosition;
		Vector3 currPos = movementTarget.transform.localPosition;	
		currPos.x = -markerPos.x;
		movementTarget.transform.localPosition = currPos;
	}
	
	public void resetPan()
	{
		movementTarget.transform.localPosition = Vector3.zero;
	}
	
	/// <summary>
	/// Eases local position to zero. Each lerp step starts from the current position, not the
	/// original one.
	/// </summary>
	public void resetPanSnap()
	{
		snapping = true;
		
		BBAnimationHelper.lerpMe(this, 1f/10f, (lerpValue) => 
			{
				movementTarget.transform.localPosition = Vector3.Lerp(movementTarget.transform.localPosition, Vector3.zero, lerpValue);
			},
			() => 	
			{
				snapping = false;
			});
	}

	void LateUpdate()
	{
		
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
			// The right button cancels the drag without a snapback.
			if(Input.GetMouseButtonDown(1) || Input.GetMouseButton(1))
			{
				dirty = false;
				return;
			}
		
			if(Input.GetMouseButtonDown(0) || Input.GetMouseButton(0))
			{
				handleSingleMouse();
				dirty = true;
			}
			else
			{
				// Releasing the left button after a drag snaps the map back into bounds.
				if(dirty)
				{
					snapback();
				}
				
				dirty = false;
				return;
			}
		}
		else if(UnityEngine.Input.touchCount > 1)
		{
			// Two or more touches abandon the pan with no snapback.
			dirty = false;
			return;
		}
		else if(UnityEngine.Input.touchCount == 1)
		{
			
			handleSingleTouch();
			dirty = true;
		}
	}
	
	void handleSingleMouse()
	{
		if(!dirty)
		{
			downLocation = Input.mousePosition;
			return;
		}
		
		Vector3 diff = (Input.mousePosition - downLocation);
		
		
		// A 30-pixel move under scales of 2 and 1.5 pans 10 local units.
		diff = diff / scaleObject.transform.localScale.x / scaleObject2.transform.localScale.x;
		
		Vector3 currMoveOffset = movementTarget.transform.localPosition;
		
		currMoveOffset.x = currMoveOffset.x + diff.x; 
		currMoveOffset.y = currMoveOffset.y + diff.y;
		
		// Mouse panning is clamped to a third of the texture's scale each way, while touch uses
		// half.
		if(currMoveOffset.x > textureObj.transform.localScale.x / 3f)
		{
			currMoveOffset.x = textureObj.transform.localScale.x / 3f;
		}
		else if(currMoveOffset.x < -textureObj.transform.localScale.x / 3f)
		{
			currMoveOffset.x = -textureObj.transform.localScale.x / 3f;
		}
		
		if(currMoveOffset.y > textureObj.transform.localScale.y / 3f)
		{
			currMoveOffset.y = textureObj.transform.localScale.y / 3f;
		}
		else if(currMoveOffset.y < -textureObj.transform.localScale.y / 3f)
		{
			currMoveOffset.y = -textureObj.transform.localScale.y / 3f;
		}
				
		movementTarget.transform.localPosition = currMoveOffset;
		
		downLocation = Input.mousePosition;
	}
	
	
	void handleSingleTouch()
	{
		Vector2 touchPos = Input.GetTouch(0).position;
		
		if(!dirty)
		{
			downLocation = new Vector3(touchPos.x, touchPos.y, 0);
			return;
		}
		
		Vector3 touchVector = new Vector3(touchPos.x, touchPos.y, 0);
		
		Vector3 diff = (touchVector - downLocation);
		
		diff = diff / scaleObject.transform.localScale.x / scaleObject2.transform.localScale.x;
		
		Vector3 currMoveOffset = movementTarget.transform.localPosition;
		
		currMoveOffset.x = currMoveOffset.x + diff.x; 
		currMoveOffset.y = currMoveOffset.y + diff.y;
		
		if(currMoveOffset.x > textureObj.transform.localScale.x / 2f)
		{
			currMoveOffset.x = textureObj.transform.localScale.x / 2f;
		}
		else if(currMoveOffset.x < -textureObj.transform.localScale.x / 2f)
		{
			currMoveOffset.x = -textureObj.transform.localScale.x / 2f;
		}
		
		if(currMoveOffset.y > textureObj.transform.localScale.y / 2f)
		{
			currMoveOffset.y = textureObj.transform.localScale.y / 2f;
		}
		else if(currMoveOffset.y < -textureObj.transform.localScale.y / 2f)
		{
			currMoveOffset.y = -textureObj.transform.localScale.y / 2f;
		}
		
		movementTarget.transform.localPosition = currMoveOffset;
		
		// The Vector2 converts implicitly, with z set to 0.
		downLocation = UnityEngine.Input.GetTouch(0).position;
	}
	
	/// <summary>
	/// Shifts the target by the object's negated world x and y, then applies the bounds at once.
	/// </summary>
	void panToPosition(GameObject panToObj)
	{
		Vector3 panToFrame = panToObj.transform.position;
		
		Vector3 panFrameOrigin = new Vector3(panToFrame.x, panToFrame.y, 0);
		
		Vector3 currMoveOffset = movementTarget.transform.position;
		
		currMoveOffset.x = currMoveOffset.x - panFrameOrigin.x;
		currMoveOffset.y = currMoveOffset.y - panFrameOrigin.y;
		
		movementTarget.transform.position = currMoveOffset;
		
		snapbackInstant();
		
	}
	
	public void snapbackInstant() 	{
		
		Vector3 viewUpperLeft = panCam.WorldToViewportPoint(upperLeft.transform.position);
		Vector3 viewLowerRight = panCam.WorldToViewportPoint(lowerRight.transform.position);
		
		Vector3 cornerInView = panCam.WorldToViewportPoint(upperLeft.transform.position);
		
		Vector3 endMovement = Vector3.zero;
		
		Vector3 screenCorner = panCam.ViewportToWorldPoint(new Vector3(0, 1f, 0));
		
		//small board fix
		bool smallBoard = false;
		// A width under 1 in viewport units means the board is narrower than the view, so x is
		// centred on zero. Otherwise, a visible upper-left corner is pulled to the viewport's
		// top-left, at (0, 1).
		if(viewLowerRight.x - viewUpperLeft.x < 1f)
		{
			smallBoard = true;
			endMovement.x = -movementTarget.transform.position.x;
		}
		else
		{
			if(cornerInView.x > 0 && cornerInView.x < 1)
			{
				endMovement.x = (screenCorner.x - upperLeft.transform.position.x);
			}
			
			if(cornerInView.y > 0 && cornerInView.y < 1)
			{
				endMovement.y = (screenCorner.y - upperLeft.transform.position.y);
			}
		}
		
		// The same check for the lower-right corner and the viewport's bottom-right, at (1, 0); a
		// board shorter than the view centres y.
		cornerInView = panCam.WorldToViewportPoint(lowerRight.transform.position);
		
		screenCorner = panCam.ViewportToWorldPoint(new Vector3(1f, 0, 0));
		
		if(viewUpperLeft.y - viewLowerRight.y < 1f)
		{
			endMovement.y = -movementTarget.transform.position.y;
			
			if(cornerInView.x > 0 && cornerInView.x < 1 && !smallBoard)
			{
				endMovement.x = (screenCorner.x - lowerRight.transform.position.x);
			}
		}
		else
		{
			if(cornerInView.x > 0 && cornerInView.x < 1)
			{
				endMovement.x = (screenCorner.x - lowerRight.transform.position.x);
			}
			
			if(cornerInView.y > 0 && cornerInView.y < 1)
			{
				endMovement.y = (screenCorner.y - lowerRight.transform.position.y);
			}
		}
		
		Vector3 endPosition = movementTarget.transform.position + endMovement;
		Debug.Log("EndMovement:" + endPosition.ToString());
		movementTarget.transform.position = endPosition;
		
	}
	
	/// <summary>
	/// Computes the same correction as snapbackInstant but eases towards it. A board smaller than
	/// the view in either axis instead returns through resetPanSnap, which eases local position to
	/// zero.
	/// </summary>
	public void snapback() 	{
		
		Vector3 viewUpperLeft = panCam.WorldToViewportPoint(upperLeft.transform.position);
		Vector3 viewLowerRight = panCam.WorldToViewportPoint(lowerRight.transform.position);
		
		Vector3 cornerInView = panCam.WorldToViewportPoint(upperLeft.transform.position);
		
		Vector3 endMovement = Vector3.zero;
		
		Vector3 screenCorner = panCam.ViewportToWorldPoint(new Vector3(0, 1f, 0));
		
		//small board fix
		bool smallBoard = false;
		if(viewLowerRight.x - viewUpperLeft.x < 1f)
		{
			smallBoard = true;
			endMovement.x = -movementTarget.transform.position.x;
			resetPanSnap();
			
			return;
		}
		else
		{
			if(cornerInView.x > 0 && cornerInView.x < 1)
			{
				endMovement.x = (screenCorner.x - upperLeft.transform.position.x);
			}
			
			if(cornerInView.y > 0 && cornerInView.y < 1)
			{
				endMovement.y = (screenCorner.y - upperLeft.transform.position.y);
			}
		}
		
		cornerInView = panCam.WorldToViewportPoint(lowerRight.transform.position);
		
		screenCorner = panCam.ViewportToWorldPoint(new Vector3(1f, 0, 0));
		
		if(viewUpperLeft.y - viewLowerRight.y < 1f)
		{
			endMovement.y = -movementTarget.transform.position.y;
			
			resetPanSnap();
			
			return;
		}
		else
		{
			if(cornerInView.x > 0 && cornerInView.x < 1)
			{
				endMovement.x = (screenCorner.x - lowerRight.transform.position.x);
			}
			
			if(cornerInView.y > 0 && cornerInView.y < 1)
			{
				endMovement.y = (screenCorner.y - lowerRight.transform.position.y);
			}
		}
		
		Vector3 endPosition = movementTarget.transform.position + endMovement;
		Debug.Log("EndMovement:" + endPosition.ToString());
		
		snapping = true;
		BBAnimationHelper.lerpMe(this, 1f/10f, (lerpValue) => 
			{
				movementTarget.transform.position = Vector3.Lerp(movementTarget.transform.position, endPosition, lerpValue);
			},
			() => 	{
				snapping = false;
			});
		
	}
}
