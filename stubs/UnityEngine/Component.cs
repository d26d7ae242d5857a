// Stand-in for the Unity engine: components, behaviours and scripts (invokes, coroutines, messages).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return (object)go == null ? null : go.transform; } }

		// A component's name is its game object's name.
		public override string name
		{
			get { return (object)go == null ? base.name : go.name; }
			set { if ((object)go == null) base.name = value; else go.name = value; }
		}

		public string tag
		{
			get { return go.tag; }
			set { go.tag = value; }
		}

		public Renderer renderer { get { return go.renderer; } }
		public Camera camera { get { return go.camera; } }
		public Collider collider { get { return go.collider; } }

		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public T[] GetComponents<T>() where T : Component { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component { return go.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }

		public void BroadcastMessage(string methodName) { go.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object value) { go.BroadcastMessage(methodName, value); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { go.BroadcastMessage(methodName, options); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { go.BroadcastMessage(methodName, value, options); }

		// Copies the engine-side state of another component of the same type (used by Instantiate).
		internal virtual void CopyFrom(Component source, Dictionary<Object, Object> map) { }
	}

	public class Behaviour : Component
	{
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool enableSent;
		internal bool started;
		internal bool startQueued;

		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time); }
		public void CancelInvoke() { Engine.CancelInvokes(this, null); }
		public void CancelInvoke(string methodName) { Engine.CancelInvokes(this, methodName); }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) return null;
			if (destroyed || !go.activeInHierarchy)
			{
				// This is written as a plain log line here, but Unity reports it as an error; both
				// return null and start nothing.
				Debug.Log("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			return Coroutine.Start(this, routine);
		}

		public static void print(object message) { Debug.Log(message); }
	}
}
