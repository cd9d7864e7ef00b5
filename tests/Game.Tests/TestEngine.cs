// Runs the engine stand-in in the test process: a fresh engine with its own PlayerPrefs file, scenes (the player's
// table, or the mission as the program builds it), frames, clicks.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

static class TestEngine
{
	static string s_prefs;

	// Forgets every object, scene, timer and error; PlayerPrefs start empty in a new temporary file.
	public static void Reset(int width = 480, int height = 800, RuntimePlatform platform = RuntimePlatform.Android)
	{
		if (s_prefs != null) File.Delete(s_prefs);
		s_prefs = PlayerRun.NewPrefs();
		Environment.SetEnvironmentVariable("PLAYERPREFS", s_prefs);
		EngineHost.Reset();
		EngineHost.SetScreen(width, height);
		EngineHost.Platform = platform;
	}

	// Builds objects as a scene load does: their scripts wake when the build ends, so Awake sees the fields it set.
	public static void Scene(Action build)
	{
		EngineHost.RegisterScene(0, "test", build);
		EngineHost.Start(0);
	}

	public static void Frames(int n)
	{
		for (int i = 0; i < n; i++) EngineHost.RunFrame();
	}

	// Opens the mission scene as the program builds it, started from the main menu: paused, with the pause menu,
	// steered by touch (a desktop scene run before leaves the mouse control in the game's statics).
	public static player_controller Mission()
	{
		gui_main_menu.s_initialized = true;
		player_controller.SetControllsType((int)eControllsType.CTRL_TOUCH);
		Scene(MissionScene.Build);
		Frames(1);
		return player_controller.s_instance;
	}

	// The player's scene table started at scene 0, run for frames (PlayerRun.Boot's 90 reach the main menu).
	public static void Boot(int frames = 90)
	{
		Scenes.Register();
		EngineHost.Start(0);
		Frames(frames);
	}

	// Taps the middle of the control drawn with this text in the last frame, as the player's click does.
	public static void Click(string text)
	{
		GUIRecord r = EngineHost.LastGUI.First(g => g.text == text && g.kind != "Label");
		EngineHost.QueueTap(new Vector2(r.rect.x + r.rect.width / 2, r.rect.y + r.rect.height / 2));
		Frames(2);
	}
}
