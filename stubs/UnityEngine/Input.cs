// A plain stand-in for the Unity engine, which does not run here: this frame's input, which the
// player (player/) or a test fills in before the frame runs.

using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { Space, Q, E, X }

	public enum TouchPhase { Began, Moved, Stationary, Ended }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		/// <summary>The keys down this frame, and so held, by name ("escape", "space", "q").</summary>
		public static readonly HashSet<string> keys = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static readonly HashSet<string> buttons = new HashSet<string>();
		public static readonly List<Touch> touches = new List<Touch>();

		public static bool GetKeyDown(string name)
		{
			return keys.Contains(name);
		}

		public static bool GetKey(KeyCode key)
		{
			return keys.Contains(key.ToString());
		}

		public static float GetAxisRaw(string axisName)
		{
			float value;
			return axes.TryGetValue(axisName, out value) ? value : 0f;
		}

		public static bool GetButton(string buttonName)
		{
			return buttons.Contains(buttonName);
		}

		public static int touchCount
		{
			get { return touches.Count; }
		}

		public static Touch GetTouch(int index)
		{
			return touches[index];
		}
	}
}
