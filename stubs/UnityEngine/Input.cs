// Stand-in for the Unity engine: input and screen, both set by the host.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		static readonly HashSet<int> held = new HashSet<int>();
		static readonly HashSet<int> pressedSinceStep = new HashSet<int>();
		static readonly HashSet<int> pressedThisFrame = new HashSet<int>();
		static Touch[] currentTouches = new Touch[0];

		// Set by the host: mouse position in screen pixels.
		public static Vector3 mousePosition { get; set; }

		// Set by the host: the "Mouse ScrollWheel" axis, cleared after each frame step.
		public static float scrollWheel;

		// Host: presses or releases a mouse button; Down/Up report it during the next frame step.
		public static void SetMouseButton(int button, bool down)
		{
			if (down == held.Contains(button)) return;
			if (down)
			{
				held.Add(button);
				pressedSinceStep.Add(button);
			}
			else held.Remove(button);
		}

		// Host: the touches reported from now on (none to end touching).
		public static void SetTouches(params Touch[] touches) { currentTouches = touches ?? new Touch[0]; }

		public static bool GetMouseButton(int button) { return held.Contains(button); }
		public static bool GetMouseButtonDown(int button) { return pressedThisFrame.Contains(button); }

		public static float GetAxis(string axisName) { return axisName == "Mouse ScrollWheel" ? scrollWheel : 0f; }

		public static int touchCount { get { return currentTouches.Length; } }
		public static Touch GetTouch(int index) { return currentTouches[index]; }
		public static Touch[] touches { get { return (Touch[])currentTouches.Clone(); } }

		internal static void BeginFrame()
		{
			pressedThisFrame.UnionWith(pressedSinceStep);
			pressedSinceStep.Clear();
		}

		internal static void EndFrame()
		{
			pressedThisFrame.Clear();
			scrollWheel = 0f;
		}

		internal static void Reset()
		{
			held.Clear();
			pressedSinceStep.Clear();
			EndFrame();
			mousePosition = Vector3.zero;
			currentTouches = new Touch[0];
		}
	}

	public static class Screen
	{
		public static int width { get; set; } = 1024;
		public static int height { get; set; } = 768;
	}
}
