using UnityEngine;

/// <summary>
/// Fades its cover (a widget with a BBFader on this object) in over fadeTime, then loads the scene
/// by number (once, when asked to) or by name and fades the cover out again.
/// </summary>
public class BBSceneLoader : MonoBehaviour
{
	public bool loadNumberedScene;
	public int sceneNumber;
	public float fadeTime = 0.5f;
	private string sceneToLoad;

	public void fadeAndloadScene(string sceneName)
	{
		sceneToLoad = sceneName;
		BBFader cover = GetComponent<BBFader>();
		cover.fadeTime = fadeTime;
		cover.startFadeIn(true);
		Invoke("loadScene", fadeTime);
	}

	void loadScene()
	{
		if (loadNumberedScene) {
			loadNumberedScene = false;
			Application.LoadLevel(sceneNumber);
		} else {
			Application.LoadLevel(sceneToLoad);
		}
		GetComponent<BBFader>().startFadeIn(false);
	}
}
