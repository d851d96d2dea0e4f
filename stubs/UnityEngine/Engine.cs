// A plain stand-in for the Unity engine, which does not run here: the log, the clock, the screen,
// the application and the Resources folder. What the engine would read off the device (time,
// screen size, platform) is settable, so that the player (player/) and the tests can set it.

using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class Time
	{
		public static float time { get; set; }
		public static float fixedTime { get; set; }
		public static float deltaTime { get; set; }
	}

	public static class Screen
	{
		public static int width { get; set; } = 1024;
		public static int height { get; set; } = 768;
		/// <summary>0 where the device does not tell.</summary>
		public static float dpi { get; set; }

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}

	public enum RuntimePlatform { WindowsPlayer, OSXPlayer, LinuxPlayer, IPhonePlayer, Android }

	public class AsyncOperation
	{
	}

	public static class Application
	{
		public static RuntimePlatform platform { get; set; }

		public static bool isMobilePlatform
		{
			get { return platform == RuntimePlatform.IPhonePlayer || platform == RuntimePlatform.Android; }
		}

		/// <summary>The level that LoadLevelAsync asked for, until the player loads it.</summary>
		public static int? levelRequested { get; set; }

		/// <summary>Set by Quit; the player ends after the frame.</summary>
		public static bool quitRequested { get; set; }

		public static AsyncOperation LoadLevelAsync(int index)
		{
			levelRequested = index;
			return new AsyncOperation();
		}

		public static void Quit()
		{
			quitRequested = true;
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
	}

	public static class Resources
	{
		/// <summary>
		/// Loads Resources/PATH.* beside the running program: a .png or .jpg as a Texture2D, any
		/// other file as a TextAsset; null when there is none.
		/// </summary>
		public static Object Load(string path)
		{
			var folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			var file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			if (file == null)
			{
				return null;
			}
			var name = Path.GetFileNameWithoutExtension(file);
			switch (Path.GetExtension(file).ToLowerInvariant())
			{
				case ".png":
				case ".jpg":
					return new Texture2D { name = name };
				default:
					return new TextAsset { name = name, text = File.ReadAllText(file) };
			}
		}
	}
}
