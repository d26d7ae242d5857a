// Stand-in for the NGUI UI library: the slider, the button message, the input camera's last touch and NGUITools.AddChild.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	// Receives functionName(value); when unset, the slider's own game object does.
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";
	[SerializeField] float rawValue = 1f;

	// Setting a different value notifies the receiver.
	public float sliderValue
	{
		get { return rawValue; }
		set { Set(value, false); }
	}

	// Notifies the receiver of the current value even when it did not change.
	public void ForceUpdate() { Set(rawValue, true); }

	void Set(float value, bool force)
	{
		float v = Mathf.Clamp01(value);
		bool changed = v != rawValue;
		rawValue = v;
		if (!changed && !force) return;
		GameObject receiver = eventReceiver != null ? eventReceiver : gameObject;
		if (!string.IsNullOrEmpty(functionName)) receiver.SendMessage(functionName, v, SendMessageOptions.DontRequireReceiver);
	}
}

public class UIButtonMessage : MonoBehaviour
{
	// On a click, calls functionName(the clicked object) on the target.
	public GameObject target;
	public string functionName;

	void OnClick() { target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver); }
}

public class UICamera : MonoBehaviour
{
	// Screen position of the last press or release; set by the host.
	public static Vector2 lastTouchPosition;
}

public static class NGUITools
{
	// Instantiates prefab as a child of parent, at local position zero, no rotation and scale one, on the parent's layer.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localEulerAngles = Vector3.zero;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}
}
