// A plain stand-in for the Unity engine, which does not run here: immediate-mode GUI. Nothing is
// rendered; each draw prints a line with its rectangle in screen pixels, GUI.matrix applied.

using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ScaleMode { ScaleAndCrop }

	public class GUIStyle
	{
		public int fontSize { get; set; }
	}

	public class GUISkin : Object
	{
	}

	public sealed class GUILayoutOption
	{
	}

	public static class GUI
	{
		public static int depth { get; set; }
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode)
		{
			if (image != null)
			{
				Draw("DrawTexture " + image.name, position);
			}
		}

		internal static void Draw(string what, Rect position)
		{
			var min = matrix.MultiplyPoint3x4(new Vector3(position.x, position.y, 0f));
			var max = matrix.MultiplyPoint3x4(new Vector3(position.x + position.width, position.y + position.height, 0f));
			Console.WriteLine(FormattableString.Invariant($"{what} ({min.x:0.##}, {min.y:0.##}, {max.x - min.x:0.##}, {max.y - min.y:0.##})"));
		}
	}

	/// <summary>The plainest layout: a control fills the innermost area, or the screen outside one.</summary>
	public static class GUILayout
	{
		static readonly Stack<Rect> areas = new Stack<Rect>();

		public static void BeginArea(Rect screenRect, GUIStyle style)
		{
			if (areas.Count > 0)
			{
				screenRect.x += areas.Peek().x;
				screenRect.y += areas.Peek().y;
			}
			areas.Push(screenRect);
		}

		public static void EndArea()
		{
			areas.Pop();
		}

		public static void BeginHorizontal(params GUILayoutOption[] options)
		{
		}

		public static void EndHorizontal()
		{
		}

		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options)
		{
			GUI.Draw("Label \"" + text + "\"", areas.Count > 0 ? areas.Peek() : new Rect(0f, 0f, Screen.width, Screen.height));
		}

		public static GUILayoutOption ExpandWidth(bool expand)
		{
			return new GUILayoutOption();
		}

		public static GUILayoutOption ExpandHeight(bool expand)
		{
			return new GUILayoutOption();
		}
	}
}
