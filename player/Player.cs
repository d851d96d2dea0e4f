// Does the engine player's part for the stand-in engine (stubs/UnityEngine), which is not the
// engine: it builds each scene's objects, runs the frames, takes each frame's input from a line of
// standard input, and lets the stand-in print the log, SetActive and what the GUI draws.

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public class Player
{
	public const float FrameTime = 0.02f;

	readonly HashSet<Behaviour> started = new HashSet<Behaviour>();

	/// <summary>Sets the screen and platform, then loads scene 0.</summary>
	public Player(int width, int height, RuntimePlatform platform)
	{
		Screen.width = width;
		Screen.height = height;
		Application.platform = platform;
		Application.levelRequested = null;
		Application.quitRequested = false;
		LoadLevel(0);
	}

	public bool Quit
	{
		get { return Application.quitRequested; }
	}

	/// <summary>dotnet run --project player [-- WIDTHxHEIGHT [PLATFORM]]</summary>
	public static void Main(string[] args)
	{
		var size = (args.Length > 0 ? args[0] : "1024x768").Split('x');
		var platform = args.Length > 1 ? Enum.Parse<RuntimePlatform>(args[1], true) : RuntimePlatform.WindowsPlayer;
		var player = new Player(int.Parse(size[0]), int.Parse(size[1]), platform);
		string line;
		while (!player.Quit && (line = Console.ReadLine()) != null)
		{
			player.Frame(line);
		}
	}

	/// <summary>
	/// One frame: a level asked for in the frame before is loaded, time advances, the line sets
	/// this frame's input, then each enabled behaviour of each active object gets Start once,
	/// Update, its coroutines, FixedUpdate and OnGUI.
	/// </summary>
	public void Frame(string line)
	{
		if (Application.levelRequested != null)
		{
			int level = Application.levelRequested.Value;
			Application.levelRequested = null;
			LoadLevel(level);
			foreach (var behaviour in Behaviours())
			{
				behaviour.Send("OnLevelWasLoaded", level);
			}
		}

		Time.deltaTime = FrameTime;
		Time.time += FrameTime;
		Time.fixedTime += FrameTime;
		ReadInput(line);

		Send("Update");
		foreach (var behaviour in Behaviours())
		{
			behaviour.StepCoroutines();
		}
		Send("FixedUpdate");
		Send("OnGUI");
	}

	static List<MonoBehaviour> Behaviours()
	{
		return GameObject.scene.Where(go => go.activeSelf).SelectMany(go => go.components).OfType<MonoBehaviour>().ToList();
	}

	void Send(string message)
	{
		foreach (var behaviour in Behaviours())
		{
			if (behaviour.gameObject.activeSelf && behaviour.enabled)
			{
				if (started.Add(behaviour))
				{
					behaviour.Send("Start");
				}
				behaviour.Send(message);
			}
		}
	}

	/// <summary>The old scene's objects go; the new scene's are built as the scene holds them, the sub-pages inactive.</summary>
	void LoadLevel(int level)
	{
		foreach (var go in GameObject.scene.ToList())
		{
			UnityEngine.Object.Destroy(go);
		}
		started.Clear();

		var manager = new GameObject("SceneManager");
		if (level == (int)AppStatus.LevelsEnum.Main)
		{
			var scene = manager.AddComponent<SceneManager_Main>();
			scene.SubScene_Home = new GameObject("Home");
			scene.SubScene_Scheda_About = new GameObject("Scheda_About");
			scene.SubScene_Scheda_Credits = new GameObject("Scheda_Credits");
			scene.SubScene_Scheda_Credits.AddComponent<GUI_Scheda_Credits>();
			manager.AddComponent<WaitingManager>();
			manager.AddComponent<Pridarix.DampersUpdater>();
			manager.AddComponent<RenderExt>();
			var activator = manager.AddComponent<MobileActivator>();
			activator.objectsMobile = new List<GameObject> { new GameObject("MobileOnly") };
			activator.objectsDesktop = new List<GameObject> { new GameObject("DesktopOnly") };
		}
		else if (level == (int)AppStatus.LevelsEnum.Museo)
		{
			manager.AddComponent<SceneManager_Museo>();
			manager.AddComponent<WaitingManager>();
		}
		manager.SetActive(true);
	}

	/// <summary>key NAME, axis NAME VALUE, button NAME, touch X Y PHASE, open SCENE [SUBPAGE], lang CODE.</summary>
	static void ReadInput(string line)
	{
		Input.keys.Clear();
		Input.axes.Clear();
		Input.buttons.Clear();
		Input.touches.Clear();

		var words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		for (int i = 0; i < words.Length; i++)
		{
			switch (words[i])
			{
				case "key":
					Input.keys.Add(words[++i]);
					break;
				case "axis":
					Input.axes[words[++i]] = float.Parse(words[++i], CultureInfo.InvariantCulture);
					break;
				case "button":
					Input.buttons.Add(words[++i]);
					break;
				case "touch":
					var position = new Vector2(float.Parse(words[++i], CultureInfo.InvariantCulture), float.Parse(words[++i], CultureInfo.InvariantCulture));
					Input.touches.Add(new Touch { position = position, phase = Enum.Parse<TouchPhase>(words[++i], true) });
					break;
				case "open":
					var scene = Enum.Parse<AppStatus.LevelsEnum>(words[++i], true);
					AppStatus.SubSceneEnum subScene;
					if (i + 1 < words.Length && Enum.TryParse(words[i + 1], true, out subScene))
					{
						i++;
					}
					else
					{
						subScene = AppStatus.SubSceneEnum.Home;
					}
					AppStatus.SubSceneId = subScene;
					AppStatus.StartScene(scene);
					break;
				case "lang":
					AppStatus.Language = words[++i];
					break;
				default:
					Console.Error.WriteLine("unknown input word: " + words[i]);
					break;
			}
		}
	}
}
