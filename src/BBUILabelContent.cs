using UnityEngine;

/// <summary>
/// Fills the label on its object with text from the config, or with given text. Text from a config
/// key is applied again on BBConfigDidUpdate, for instance after a change of language.
/// </summary>
public class BBUILabelContent : MonoBehaviour
{
	public string configKey;

	void Start()
	{
		BBNotificationServer.instance.addObserver(gameObject, "BBConfigDidUpdate");
		BBConfigDidUpdate();
	}

	public void BBConfigDidUpdate()
	{
		if (configKey != null && configKey.Length > 0) {
			GetComponent<UILabel>().text = BBConfigManager.instance.stringForKey(configKey);
		}
	}

	public void setLabelContentKey(string newConfigKey)
	{
		configKey = newConfigKey;
		BBConfigDidUpdate();
	}

	/// <summary>
	/// Literal text replaces the config key, so a config update leaves it as it is.
	/// </summary>
	public void setLabelContent(string content)
	{
		configKey = null;
		GetComponent<UILabel>().text = content;
	}

	public void appendContent(string content)
	{
		GetComponent<UILabel>().text += content;
	}
}
