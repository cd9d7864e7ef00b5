// The start: does the host's part for the game's scripts. It registers the scene table, runs the engine
// stand-in's frame loop and reads a person's commands from stdin; after each command it prints what the last
// frame showed.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	const string c_usage = "commands: frames N | click TEXT | tap X Y | drag X1 Y1 X2 Y2 [N] | key NAME [N] | tilt X Y Z [N] | type TEXT | screen | quit";

	public static int Main(string[] args)
	{
		for (int i = 0; i < args.Length; i++) {
			string value = i + 1 < args.Length ? args[i + 1] : "";
			string[] size = value.Split('x');
			if (args[i] == "--platform" && Enum.TryParse(value, out RuntimePlatform platform)) {
				EngineHost.Platform = platform;
				i++;
			}
			else if (args[i] == "--screen" && size.Length == 2 && int.TryParse(size[0], out int w) && int.TryParse(size[1], out int h)) {
				EngineHost.SetScreen(w, h);
				i++;
			}
			else if (args[i] == "--online") {
				EngineHost.RegisterWebHost(new Uri(globals.GetOnlineScoreLink()).Host, new ScoreServer().Answer);
				EngineHost.InternetReachable = true;
			}
			else if (args[i] == "--site" && value != "") {
				EngineHost.RegisterWebHost("*", new WebSite(value).Answer);
				EngineHost.InternetReachable = true;
				i++;
			}
			else {
				Console.Error.WriteLine("usage: Player [--platform Android|IPhonePlayer|OSXPlayer|WindowsPlayer|LinuxPlayer] [--screen WxH] [--online] [--site DIR]");
				return 2;
			}
		}
		Scenes.Register();
		EngineHost.Start(0);
		Frames(1);
		Print();
		string line;
		while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null) {
			line = line.Trim();
			if (line == "quit")
				break;
			if (Run(line))
				Print();
		}
		return 0;
	}

	// The scene that drew the last frame: a frame that loads a scene draws the one it leaves.
	static int s_drawn;

	static void Frames(int n)
	{
		for (int i = 0; i < n && !EngineHost.QuitRequested; i++) {
			s_drawn = Application.loadedLevel;
			EngineHost.RunFrame();
		}
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static int Count(string[] w, int ix, int otherwise = 1) { return w.Length > ix ? int.Parse(w[ix]) : otherwise; }

	// Runs one command; false when it was not understood, and then nothing has changed.
	static bool Run(string line)
	{
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		int space = line.IndexOf(' ');
		string rest = space > 0 ? line.Substring(space + 1) : "";
		try {
			switch (w.Length == 0 ? "" : w[0]) {
			case "":
				Frames(1);
				return true;
			case "frames":
				Frames(Count(w, 1));
				return true;
			case "screen":
				return true;
			case "click":
				// The text as printed (a line break as \n, spaces around it left out); a control before a label.
				string want = rest.Trim();
				GUIRecord r = EngineHost.LastGUI.FirstOrDefault(g => Shown(g.text).Trim() == want && g.kind != "Label" && g.kind != "Box")
					?? EngineHost.LastGUI.FirstOrDefault(g => Shown(g.text).Trim() == want);
				if (r == null) {
					Console.WriteLine("nothing drawn with the text \"" + rest + "\"");
					return false;
				}
				EngineHost.QueueTap(new Vector2(r.rect.x + r.rect.width / 2, r.rect.y + r.rect.height / 2));
				Frames(2);
				return true;
			case "tap":
				EngineHost.QueueTap(new Vector2(F(w[1]), F(w[2])));
				Frames(2);
				return true;
			case "drag":
				int n = Count(w, 5, 10);
				EngineHost.QueueDrag(new Vector2(F(w[1]), F(w[2])), new Vector2(F(w[3]), F(w[4])), n);
				Frames(n + 2);
				return true;
			case "key":
				KeyCode key = Enum.Parse<KeyCode>(w[1], true);
				EngineHost.HoldKey(key, Count(w, 2));
				Frames(Count(w, 2));
				return true;
			case "tilt":
				Vector3 a = new Vector3(F(w[1]), F(w[2]), F(w[3]));
				EngineHost.SetAcceleration(a, Count(w, 4));
				Frames(Count(w, 4));
				return true;
			case "type":
				EngineHost.TypeText(rest);
				Frames(1);
				return true;
			}
		}
		catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException || e is OverflowException) {
		}
		Console.WriteLine("not understood: " + line + "\n" + c_usage);
		return false;
	}

	static string Shown(string text) { return (text ?? "").Replace("\n", "\\n"); }

	static string R(Rect r) { return string.Format(CultureInfo.InvariantCulture, "({0:0},{1:0} {2:0}x{3:0})", r.x, r.y, r.width, r.height); }

	static int s_errors_shown, s_urls_shown;

	// The scene and frame, the GUI items drawn, the active GUI elements, and the engine's errors and the URLs opened
	// since the last print.
	static void Print()
	{
		Console.WriteLine("scene " + Application.loadedLevel + " frame " + EngineHost.Frame
			+ (s_drawn != Application.loadedLevel ? " (drawn by scene " + s_drawn + ")" : ""));
		foreach (GUIRecord g in EngineHost.LastGUI)
			Console.WriteLine("  " + g.kind + " " + R(g.rect) + " \"" + Shown(g.text) + "\"" + (g.disabled ? " disabled" : ""));
		foreach (GameObject go in EngineHost.GameObjects.Where(o => o.active)) {
			GUIText t = go.guiText;
			if (t && t.enabled && !string.IsNullOrEmpty(t.text))
				Console.WriteLine("  GUIText " + go.name + " \"" + Shown(t.text) + "\"");
			GUITexture x = go.guiTexture;
			if (x && x.enabled && x.texture)
				Console.WriteLine("  GUITexture " + go.name + " " + R(x.pixelInset) + " " + x.texture.name);
		}
		for (; s_errors_shown < EngineHost.Errors.Count; s_errors_shown++)
			Console.WriteLine("  error " + EngineHost.Errors[s_errors_shown]);
		for (; s_urls_shown < EngineHost.OpenedURLs.Count; s_urls_shown++)
			Console.WriteLine("  opened " + EngineHost.OpenedURLs[s_urls_shown]);
		Console.Out.Flush();
	}
}
