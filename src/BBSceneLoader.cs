using UnityEngine;

/// <summary>
/// Fades the screen out, then loads the scene by number or by name.
/// </summary>
public class BBSceneLoader : MonoBehaviour
{
	public bool loadNumberedScene;
	public int sceneNumber;

	public void fadeAndloadScene(string sceneName)
	{
	}
}
