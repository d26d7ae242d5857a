/*
 * At Start, destroys its own object when nonGameBook is true and destroyIfNotGameBook is set, or
 * when nonGameBook is false and destroyIfGameBook is set.
 */
using UnityEngine;

public class BBNonGamebookDetector : MonoBehaviour 
{
	public bool destroyIfGameBook;
	public bool destroyIfNotGameBook = true;
	
	void Start () 
	{
		if(destroyIfNotGameBook && BBGameController.instance.nonGameBook)
		{
			Destroy(gameObject);
		}
		if(destroyIfGameBook && !BBGameController.instance.nonGameBook)
		{
			Destroy(gameObject);
		}
	}
}
