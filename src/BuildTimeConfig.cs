using UnityEngine;

/// <summary>
/// Config entries that belong to one build, added by the config manager when it loads its root
/// config.
/// </summary>
public class BuildTimeConfig : MonoBehaviour
{
	public void addBuildSpecificConfigs()
	{
	}
}
