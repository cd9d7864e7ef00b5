// Runs the engine stand-in in the test process: a fresh engine with its own PlayerPrefs file, scenes, frames.
using System;
using System.IO;
using UnityEngine;

static class TestEngine
{
	static string s_prefs;

	// Forgets every object, scene, timer and error; PlayerPrefs start empty in a new temporary file.
	public static void Reset(int width = 480, int height = 800, RuntimePlatform platform = RuntimePlatform.Android)
	{
		if (s_prefs != null) File.Delete(s_prefs);
		s_prefs = Path.Combine(Path.GetTempPath(), "playerprefs-" + Guid.NewGuid().ToString("N"));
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
}
