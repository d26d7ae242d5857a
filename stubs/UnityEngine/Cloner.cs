// Stand-in for the Unity engine: Instantiate's copy of a game object hierarchy and of its serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		const int MaxDepth = 7;

		// Clones the hierarchy; map receives original -> clone for every game object and component.
		internal static GameObject Clone(GameObject original, Dictionary<Object, Object> map)
		{
			if (map == null) map = new Dictionary<Object, Object>();
			GameObject root = CloneTree(original, null, map);
			root.name = original.name + "(Clone)";
			root.transform.localPosition = original.transform.position;
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				Component source = pair.Key as Component;
				if ((object)source == null || source is Transform) continue;
				Component copy = (Component)pair.Value;
				if (source.GetType().Assembly == typeof(Object).Assembly) copy.CopyFrom(source, map);
				else CopyFields(source, copy, map, 0);
			}
			// The clone's root is active even when the original (a prefab kept in the scene) is not.
			root.SetActive(true);
			return root;
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.selfActive = (object)parent == null ? false : source.selfActive;
			copy.tag = source.tag;
			copy.layer = source.layer;
			map[source] = copy;
			map[source.transform] = copy.transform;
			Transform t = copy.transform;
			if ((object)parent != null)
			{
				t.parentTransform = parent;
				parent.children.Add(t);
			}
			t.localPosition = source.transform.localPosition;
			t.localScale = source.transform.localScale;
			t.localEulerAngles = source.transform.localEulerAngles;
			foreach (Component c in source.components.ToArray())
			{
				if (c is Transform || c.destroyed) continue;
				Component fresh = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.Attach(fresh);
				map[c] = fresh;
			}
			foreach (Transform child in source.transform.children.ToArray())
			{
				CloneTree(child.gameObject, t, map);
			}
			return copy;
		}

		// Copies the fields the engine would serialize: public or [SerializeField], of serializable types.
		static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth)
		{
			for (Type t = target.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(Declared))
				{
					if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
					if (!IsSerializable(f.FieldType)) continue;
					f.SetValue(target, CopyValue(f.GetValue(source), f.FieldType, map, depth));
				}
			}
		}

		static bool IsSerializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsValueType && t.Assembly == typeof(Object).Assembly) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && IsSerializable(t.GetElementType());
			if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && IsSerializable(t.GetGenericArguments()[0]);
			return IsSerializableClass(t);
		}

		// [System.Serializable] types of the game (the framework's own collections are not serialized).
		static bool IsSerializableClass(Type t)
		{
			if (t.IsAbstract || t.IsInterface || t.IsGenericType || !t.IsDefined(typeof(SerializableAttribute), false)) return false;
			return t.Namespace == null || !t.Namespace.StartsWith("System", StringComparison.Ordinal);
		}

		static object CopyValue(object value, Type type, Dictionary<Object, Object> map, int depth)
		{
			if (value == null) return null;
			Object o = value as Object;
			if ((object)o != null)
			{
				Object clone;
				return map.TryGetValue(o, out clone) ? clone : o;
			}
			if (type.IsArray)
			{
				Array source = (Array)value;
				Type element = type.GetElementType();
				Array copy = Array.CreateInstance(element, source.Length);
				for (int i = 0; i < source.Length; i++) copy.SetValue(CopyValue(source.GetValue(i), element, map, depth), i);
				return copy;
			}
			if (type.IsGenericType)
			{
				Type element = type.GetGenericArguments()[0];
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value) copy.Add(CopyValue(item, element, map, depth));
				return copy;
			}
			if (IsSerializableClass(type))
			{
				if (depth >= MaxDepth) return null;
				object copy = Activator.CreateInstance(type, true);
				CopyFields(value, copy, map, depth + 1);
				return copy;
			}
			return value;
		}
	}
}
