using UnityEngine;
using System.Collections;

/// <summary>
/// Config entries that belong to one build, added by the config manager when it loads its root
/// config.
/// </summary>
public class BuildTimeConfig : MonoBehaviour
{
	public string[] configKeys = new string[0];
	public string[] configValues = new string[0];

	/// <summary>
	/// The entries go into the temporary layer, because the root config load that follows replaces
	/// the base layer.
	/// </summary>
	public void addBuildSpecificConfigs()
	{
		Hashtable entries = new Hashtable();
		for (int i = 0; i < configKeys.Length; i++) {
			entries[configKeys[i]] = configValues[i];
		}
		BBConfigManager.instance.addTempConfigEntries(entries);
	}
}
