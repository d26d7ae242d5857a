// Stand-in for the Unity engine: transforms (parent chain composing translation and scale; rotation kept, not composed).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Vector3 localEulerAngles { get; set; }

		public Vector3 position
		{
			get
			{
				if ((object)parentTransform == null) return localPosition;
				return parentTransform.position + Mul(parentTransform.lossyScale, localPosition);
			}
			set
			{
				if ((object)parentTransform == null) localPosition = value;
				else localPosition = Div(value - parentTransform.position, parentTransform.lossyScale);
			}
		}

		public Vector3 lossyScale
		{
			get { return (object)parentTransform == null ? localScale : Mul(parentTransform.lossyScale, localScale); }
		}

		// Re-parenting keeps the world position and scale, as the engine does.
		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value); }
		}

		void SetParent(Transform newParent)
		{
			if (IsNull(newParent)) newParent = null;
			if ((object)newParent == (object)parentTransform) return;
			for (Transform t = newParent; (object)t != null; t = t.parentTransform)
			{
				if ((object)t == this)
				{
					Debug.LogError("Cannot make a transform the child of its own descendant.");
					return;
				}
			}
			GameObject g = gameObject;
			bool wasActive = g.activeInHierarchy;
			Vector3 worldPosition = position;
			Vector3 worldScale = lossyScale;
			if ((object)parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = newParent;
			if ((object)newParent != null) newParent.children.Add(this);
			position = worldPosition;
			localScale = (object)newParent == null ? worldScale : Div(worldScale, newParent.lossyScale);
			if (wasActive != g.activeInHierarchy) Engine.ActiveChanged(g, !wasActive);
		}

		// Finds a child by name, or by a path of names separated by '/'.
		public Transform Find(string name)
		{
			Transform current = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in current.children)
				{
					if (c.name == part) { next = c; break; }
				}
				if ((object)next == null) return null;
				current = next;
			}
			return current;
		}

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		static Vector3 Mul(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }

		static float Div(float n, float d) { return d == 0f ? n : n / d; }
		static Vector3 Div(Vector3 a, Vector3 b) { return new Vector3(Div(a.x, b.x), Div(a.y, b.y), Div(a.z, b.z)); }
	}
}
