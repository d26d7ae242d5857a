// Stand-in for the Unity engine: the base of every engine object (null on destroy, find, destroy, instantiate).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int nextID;

		string objectName = "";
		internal int instanceID = ++nextID;
		internal bool destroyed;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		// A destroyed object compares equal to null.
		internal static bool IsNull(Object o) { return (object)o == null || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a), bNull = IsNull(b);
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other)
		{
			if (other == null) return destroyed;
			Object o = other as Object;
			return (object)o != null && this == o;
		}

		public override int GetHashCode() { return instanceID; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj)
		{
			if (IsNull(obj)) return;
			Engine.QueueDestroy(obj);
		}

		/// <summary>
		/// Flags the GameObject of any object, root or not; Unity only keeps root GameObjects, or
		/// components on them, across loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object obj)
		{
			if (IsNull(obj)) return;
			Component c = obj as Component;
			GameObject go = c != null ? c.gameObject : obj as GameObject;
			if (go != null) go.keepOnLoad = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in Engine.FindActive(type)) return o;
			return null;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>(Engine.FindActive(type));
			Array result = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
			return (Object[])result;
		}

		public static Object Instantiate(Object original)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject;
			if (go != null) return Cloner.Clone(go, null);
			Component c = original as Component;
			if (c != null)
			{
				Dictionary<Object, Object> map = new Dictionary<Object, Object>();
				Cloner.Clone(c.gameObject, map);
				return map[c];
			}
			Object copy = (Object)original.MemberwiseClone();
			copy.instanceID = ++nextID;
			copy.name = original.name + "(Clone)";
			return copy;
		}
	}
}
