using UnityEngine;

/// <summary>
/// Fades the screen out for fadeTime, then loads the scene by number (once, when asked to) or by
/// name.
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
		Invoke("loadScene", fadeTime);
	}

	void loadScene()
	{
		if (loadNumberedScene) {
			loadNumberedScene = false;
			Application.LoadLevel(sceneNumber);
			return;
		}
		Application.LoadLevel(sceneToLoad);
	}
}
