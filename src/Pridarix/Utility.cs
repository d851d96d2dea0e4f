using System.Globalization;
using System.Reflection;
using System.Xml.Linq;
using UnityEngine;

namespace Pridarix
{
	/// <summary>
	/// Engine side helpers: string and XML shortcuts, and GUI font scaling by screen dpi.
	/// </summary>
	public static class Utility
	{
		static float fontScale = 1f;

		/// <summary>string.Format with the invariant culture, so numbers read the same everywhere.</summary>
		public static string FormatString(string format, params object[] args)
		{
			return string.Format(CultureInfo.InvariantCulture, format, args);
		}

		public static bool IsNotEmpty(this string value)
		{
			return !string.IsNullOrEmpty(value);
		}

		/// <summary>Trims the string; null stays null.</summary>
		public static string TrimSafe(this string value)
		{
			return value == null ? null : value.Trim();
		}

		/// <summary>The attribute's value, or null when the element has no such attribute.</summary>
		public static string AttributeValue(this XElement element, string attributeName)
		{
			var attribute = element.Attribute(attributeName);
			return attribute == null ? null : attribute.Value;
		}

		/// <summary>
		/// Fonts are sized for baseDpi: they scale by the screen's dpi over it. A screen that does
		/// not tell its dpi (0) keeps them as they are.
		/// </summary>
		public static void ScaleFontBaseDpiSetup(float baseDpi)
		{
			fontScale = Screen.dpi > 0f ? Screen.dpi / baseDpi : 1f;
		}

		/// <summary>Scales the font size of each GUIStyle field of the behaviour.</summary>
		public static void AutoScaleFont(MonoBehaviour behaviour)
		{
			foreach (var field in behaviour.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				var style = field.GetValue(behaviour) as GUIStyle;
				if (style != null)
				{
					style.fontSize = Mathf.RoundToInt(style.fontSize * fontScale);
				}
			}
		}
	}
}
