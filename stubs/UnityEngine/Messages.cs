// Stand-in for the Unity engine: calling script methods by name (lifecycle messages, SendMessage, BroadcastMessage, Invoke).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	internal static class Messages
	{
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

		// Methods of that name taking 0 or 1 parameter, private ones too, the most derived first;
		// an override or a hiding method stands for the base method with the same parameters.
		internal static MethodInfo[] Find(Type type, string name)
		{
			MethodInfo[] found;
			if (cache.TryGetValue((type, name), out found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(Declared))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length > 1) continue;
					bool seen = false;
					foreach (MethodInfo f in list)
					{
						ParameterInfo[] fs = f.GetParameters();
						if (fs.Length == ps.Length && (ps.Length == 0 || fs[0].ParameterType == ps[0].ParameterType)) seen = true;
					}
					if (!seen) list.Add(m);
				}
			}
			found = list.ToArray();
			cache[(type, name)] = found;
			return found;
		}

		internal static MethodInfo Parameterless(Type type, string name)
		{
			foreach (MethodInfo m in Find(type, name))
			{
				if (m.GetParameters().Length == 0) return m;
			}
			return null;
		}

		// Runs a method; exceptions come out unwrapped; a returned IEnumerator runs as a coroutine.
		internal static void Run(MonoBehaviour target, MethodInfo method, object[] args)
		{
			// An exception from the called method propagates to the caller, and for lifecycle
			// messages out of Engine.Step. Unity instead logs a script's exception and goes on
			// with the other scripts.
			object result = method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
			IEnumerator routine = result as IEnumerator;
			if (routine != null) target.StartCoroutine(routine);
		}

		internal static bool Call(MonoBehaviour target, string name)
		{
			MethodInfo m = Parameterless(target.GetType(), name);
			if (m == null) return false;
			Run(target, m, null);
			return true;
		}

		// Calls the receiver of that name: the one-parameter overload that accepts the value (an int also
		// reaches a float parameter), or else the parameterless one.
		internal static bool Deliver(MonoBehaviour target, string name, object value, bool hasValue)
		{
			MethodInfo parameterless = null;
			foreach (MethodInfo m in Find(target.GetType(), name))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0)
				{
					if (parameterless == null) parameterless = m;
				}
				else if (hasValue)
				{
					object argument = value is int && ps[0].ParameterType == typeof(float) ? (float)(int)value : value;
					if (!Accepts(ps[0].ParameterType, argument)) continue;
					Run(target, m, new object[] { argument });
					return true;
				}
			}
			if (parameterless == null) return false;
			Run(target, parameterless, null);
			return true;
		}

		static bool Accepts(Type type, object value)
		{
			if (value == null) return !type.IsValueType || Nullable.GetUnderlyingType(type) != null;
			return type.IsInstanceOfType(value);
		}

		static bool SendTo(GameObject go, string name, object value, bool hasValue)
		{
			bool received = false;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || (object)mb.go != go || !go.activeInHierarchy) continue;
				if (Deliver(mb, name, value, hasValue)) received = true;
			}
			return received;
		}

		internal static void Send(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			if (Object.IsNull(go) || !go.activeInHierarchy) return;
			// A missing receiver is written as a plain log line here, but Unity reports it as an
			// error.
			if (!SendTo(go, name, value, hasValue) && options == SendMessageOptions.RequireReceiver)
				Debug.Log("SendMessage " + name + " has no receiver!");
		}

		internal static void Broadcast(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			if (Object.IsNull(go) || !go.activeInHierarchy) return;
			bool received = false;
			foreach (GameObject g in go.Subtree())
			{
				if (!g.destroyed && g.activeInHierarchy && SendTo(g, name, value, hasValue)) received = true;
			}
			// A missing receiver is written as a plain log line here, but Unity reports it as an
			// error.
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.Log("BroadcastMessage " + name + " has no receiver!");
		}
	}
}
