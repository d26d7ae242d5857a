/*
 * Tilts the object about z by a random angle within plus or minus angleRange degrees at start, and
 * again in the editor whenever rotateNow is ticked.
 */
using UnityEngine;
 
public class BBGallerySlightRotation : MonoBehaviour
{
	public bool rotateNow;
	public float angleRange = 3;
	
	void OnDrawGizmos()
	{
		if(!rotateNow)
			return;
		
		rotateNow = false;
		Start();
	}
	
	void Start()
	{
		float newAngle = Random.Range(-angleRange,angleRange);
			
		Vector3 rotation = transform.localEulerAngles;
		rotation.z = newAngle;
		transform.localEulerAngles = rotation;
	}
}
