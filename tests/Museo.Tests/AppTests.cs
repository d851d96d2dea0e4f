using System;
using System.IO;
using System.Reflection;
using Pridarix;
using UnityEngine;
using Xunit;

/// <summary>The app's scenes, built and run by the player's own code.</summary>
public class AppTests
{
	/// <summary>
	/// AppStatus is static, so each player starts from Home in Italian whatever an earlier test
	/// left behind.
	/// </summary>
	static Player Start(int width = 1024, int height = 768, RuntimePlatform platform = RuntimePlatform.WindowsPlayer)
	{
		AppStatus.SubSceneId = AppStatus.SubSceneEnum.Home;
		AppStatus.Language = "ita";
		return new Player(width, height, platform);
	}

	/// <summary>Runs one frame a line and returns what it printed.</summary>
	static string Frames(Player player, params string[] lines)
	{
		// The console is put back in finally, so a frame that throws does not leave later tests
		// writing into this buffer.
		var output = new StringWriter();
		var console = Console.Out;
		Console.SetOut(output);
		try
		{
			foreach (var line in lines)
			{
				player.Frame(line);
			}
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}

	[Fact]
	public void OpeningAMainSubPageShowsOnlyThatPage()
	{
		var player = Start();
		var output = Frames(player, "open Main Scheda_About");
		Assert.Contains("SetActive Home off", output);
		Assert.Contains("SetActive Scheda_About on", output);
		// A Main sub page is switched in place, and no level load is requested.
		Assert.Null(Application.levelRequested);

		output = Frames(player, "open Main");
		Assert.Contains("SetActive Scheda_About off", output);
		Assert.Contains("SetActive Home on", output);
	}

	[Fact]
	public void ChangingSceneShowsTheLoaderUntilTheLevelIsLoaded()
	{
		var player = Start();
		// The language is set first, so the loader label reads in English. The scene stays Main
		// until the next frame.
		var output = Frames(player, "lang eng", "open Museo");
		Assert.True(AppStatus.SceneManager.waitingManager.enabled);
		Assert.Contains("Label \"Loading...\"", output);
		Assert.Equal(AppStatus.LevelsEnum.Main, AppStatus.SceneId);

		// One empty frame finishes the load and records the previous scene.
		output = Frames(player, "");
		Assert.Equal(AppStatus.LevelsEnum.Museo, AppStatus.SceneId);
		Assert.Equal(AppStatus.LevelsEnum.Main, AppStatus.SceneIdLast);
		Assert.False(AppStatus.SceneManager.waitingManager.enabled);
		Assert.DoesNotContain("Label", output);
	}

	[Fact]
	public void EscapeGoesBackToMainHomeAndQuitsFromThere()
	{
		var player = Start();
		// Each scene change needs one further empty frame before SceneId moves.
		Frames(player, "open Museo", "", "key escape", "");
		Assert.Equal(AppStatus.LevelsEnum.Main, AppStatus.SceneId);

		Frames(player, "open Museo", "");
		AppStatus.SceneManager.BackToMain();
		Frames(player, "", "");
		Assert.Equal(AppStatus.LevelsEnum.Main, AppStatus.SceneId);

		// From a sub page, escape only returns to Home. A second escape from Home quits.
		Frames(player, "open Main Scheda_Credits", "key escape");
		Assert.Equal(AppStatus.SubSceneEnum.Home, AppStatus.SubSceneId);
		Assert.False(player.Quit);

		Frames(player, "key escape");
		Assert.True(player.Quit);
	}

	[Fact]
	public void AppDataPrefersTheLanguageAndFallsBackToTheFirstEntry()
	{
		try
		{
			AppStatus.Language = "eng";
			Assert.Equal("Credits", AppData.GetField("InfoPanel", "title", "CREDITS"));
			// "lad" has no entry, so the first entry is used. A missing key or field gives null.
			AppStatus.Language = "lad";
			Assert.Equal("Caricamento...", AppData.GetField("Messages", "loading", null));
			Assert.Null(AppData.GetField("InfoPanel", "title", "missing"));
			Assert.Null(AppData.GetField("InfoPanel", "subtitle", "credits"));
		}
		finally
		{
			AppStatus.Language = "ita";
		}
	}

	[Fact]
	public void CreditsDrawTheirImagesInTheTwoHalvesAndScrollOnARightHalfDrag()
	{
		// A width of 1250 gives two halves of 625 for the credit images.
		var player = Start(1250, 800);
		var output = Frames(player, "open Main Scheda_Credits");
		Assert.Contains("DrawTexture credits_1 (0, 0, 625, 800)", output);
		Assert.Contains("DrawTexture credits_2 (625, 0, 625, 800)", output);

		var credits = UnityEngine.Object.FindObjectOfType<GUI_Scheda_Credits>();
		var scroll = typeof(GUI_Scheda_Credits).GetField("scrollbarPosition", BindingFlags.Instance | BindingFlags.NonPublic);
		// A drag on the left half leaves the scroll at 0. On the right half, 300 to 340 to 350
		// scrolls 40 + 10 = 50.
		Frames(player, "touch 100 300 Began", "touch 100 360 Moved");
		Assert.Equal(0f, ((Vector2)scroll.GetValue(credits)).y);
		Frames(player, "touch 900 300 Began", "touch 900 340 Moved", "touch 900 350 Moved");
		Assert.Equal(50f, ((Vector2)scroll.GetValue(credits)).y);
	}

	[Fact]
	public void MobileActivatorShowsEachObjectOnItsPlatformOnly()
	{
		var output = Frames(Start(platform: RuntimePlatform.Android), "");
		Assert.Contains("SetActive MobileOnly on", output);
		Assert.DoesNotContain("DesktopOnly on", output);

		output = Frames(Start(platform: RuntimePlatform.LinuxPlayer), "");
		Assert.Contains("SetActive DesktopOnly on", output);
		Assert.DoesNotContain("MobileOnly on", output);
	}

	[Fact]
	public void RenderExtScalesTheResolutionToOneMegapixel()
	{
		var output = Frames(Start(1920, 1080), "");
		// Scale is sqrt(1,000,000 / (1920·1080)) ≈ 0.694, so the size becomes 1333x750, with 16:9
		// kept.
		Assert.Contains("DISPLAY: new resolution= 1333x750", output);
		Assert.Equal(1333, Screen.width);
		Assert.Equal(750, Screen.height);
	}

	[Fact]
	public void DampersUpdaterIntegratesInUpdateOrFixedUpdateFromTheEngineTimer()
	{
		var dampers = DampersManager.Dampers;
		try
		{
			DampersManager.Reset();
			// roll integrates on fixed time and roll1 on frame time. spinH is not touched, so its
			// IntegrationTime stays null.
			dampers["roll"].useFixedUpdate = true;
			dampers["roll1"].useFixedUpdate = false;
			var player = Start();
			Frames(player, "axis Horizontal 1");
			Assert.Equal(1f, dampers["roll"].Value);
			Assert.Equal(StatusManager.EngineTimer.TimeElapsedFixed, dampers["roll"].IntegrationTime);
			Assert.Equal(StatusManager.EngineTimer.TimeElapsed, dampers["roll1"].IntegrationTime);
			Assert.Null(dampers["spinH"].IntegrationTime);

			// Once the axis is released, both values decay below 1 over three frames.
			Frames(player, "", "", "");
			Assert.InRange(dampers["roll"].Value, 0f, 0.99f);
			Assert.InRange(dampers["roll1"].Value, 0f, 0.99f);
		}
		finally
		{
			// These dampers are shared statics, so the override is cleared and they are reset for
			// other tests.
			dampers["roll"].useFixedUpdate = null;
			dampers["roll1"].useFixedUpdate = null;
			DampersManager.Reset();
		}
	}
}
