/*
 * After loadDelay seconds from Start, sends setBookToLoad to this object's components.
 */
using UnityEngine;

public class BBAutoLoadBook : MonoBehaviour {

	public float loadDelay = 0.5f;
	
	void Start () {
		Invoke("doIt", loadDelay);
	}
	
	void doIt() {
		gameObject.SendMessage("setBookToLoad", SendMessageOptions.DontRequireReceiver);
	}
}
