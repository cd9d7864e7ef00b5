// Stands in for the engine's Application, Time, Screen and Resources, with the settings the host gives
// (platform, screen size, network).
using System;

namespace UnityEngine
{
	public enum RuntimePlatform { Android, IPhonePlayer, OSXPlayer, WindowsPlayer, LinuxPlayer }

	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public enum ScreenOrientation { Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight }

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public static class Application
	{
		public static RuntimePlatform platform { get { return EngineHost.Platform; } }

		public static NetworkReachability internetReachability
		{
			get { return EngineHost.InternetReachable ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
		}

		public static string bundleIdentifier { get { return "stand.in.bundle"; } }
		public static int targetFrameRate { get; set; }
		public static int loadedLevel { get { return EngineHost.s_level; } }
		public static int levelCount { get { return EngineHost.s_scenes.Count; } }

		// Takes effect at the end of the frame.
		public static void LoadLevel(int index) { EngineHost.s_pendingLevel = index; }

		public static void OpenURL(string url) { EngineHost.OpenedURLs.Add(url); }
		public static void Quit() { EngineHost.QuitRequested = true; }
	}

	// A frame is 1/30 s of unscaled time.
	public static class Time
	{
		internal const float FrameLength = 1f / 30;

		public static float deltaTime { get; private set; }
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float timeScale { get; set; }

		internal static void Advance()
		{
			deltaTime = FrameLength * timeScale;
			time += deltaTime;
			realtimeSinceStartup += FrameLength;
		}

		internal static void Reset()
		{
			timeScale = 1;
			deltaTime = FrameLength;
			time = realtimeSinceStartup = 0;
		}

		static Time() { Reset(); }
	}

	// Setting a landscape orientation while the size is portrait swaps width and height, and the other way round.
	public static class Screen
	{
		internal static int s_width = 480, s_height = 800;
		internal static ScreenOrientation s_orientation = ScreenOrientation.Portrait;

		public static int width { get { return s_width; } }
		public static int height { get { return s_height; } }
		public static bool fullScreen { get; set; }
		public static bool showCursor { get; set; } = true;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

		public static ScreenOrientation orientation
		{
			get { return s_orientation; }
			set {
				s_orientation = value;
				bool landscape = value == ScreenOrientation.LandscapeLeft || value == ScreenOrientation.LandscapeRight;
				if (landscape == (s_width < s_height)) {
					int w = s_width;
					s_width = s_height;
					s_height = w;
				}
			}
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	// The device the stand-in plays: none of the models the game treats specially.
	public static class SystemInfo
	{
		public static string deviceModel { get { return "Stand-in device"; } }
	}

	// Every resource is there: a blank placeholder of the asked type (a texture is 256x256, as the player's), named
	// after its path as the player's scenes name theirs after the field they fill.
	public static class Resources
	{
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object placeholder = systemTypeInstance.IsAssignableFrom(typeof(Texture2D)) ? new Texture2D(256, 256) : (Object)Activator.CreateInstance(systemTypeInstance);
			placeholder.name = path;
			return placeholder;
		}
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}
}
