/*
 * Plays Clip at this object's position unless the BBSoundEffectsOn preference is zero.
 */
using UnityEngine;

public class PlaySoundOnEvent : MonoBehaviour {
	public AudioClip Clip;
	
	private void PlaySound() {			
		if (PlayerPrefs.GetInt("BBSoundEffectsOn") == 0) {
			return;
		}
		
		AudioSource.PlayClipAtPoint(Clip,transform.position);
	}
}
