using UnityEngine;

/// <summary>
/// Fills the label on its object with text from the config, or with given text. Text from the
/// config is filled again when the config changes.
/// </summary>
public class BBUILabelContent : MonoBehaviour
{
	private string contentKey;

	void Start()
	{
		BBNotificationServer.instance.addObserver(gameObject, "BBConfigDidUpdate");
	}

	public void setLabelContentKey(string configKey)
	{
		contentKey = configKey;
		GetComponent<UILabel>().text = BBConfigManager.instance.stringForKey(configKey);
	}

	public void setLabelContent(string content)
	{
		contentKey = null;
		GetComponent<UILabel>().text = content;
	}

	public void appendContent(string content)
	{
	}

	void BBConfigDidUpdate()
	{
		if (contentKey != null) {
			setLabelContentKey(contentKey);
		}
	}
}
