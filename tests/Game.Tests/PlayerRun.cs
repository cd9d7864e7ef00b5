// Runs the built player (Player.dll beside the test assembly) as a child process, so that no static state leaks
// from one run to the next: the command script goes to its stdin, PLAYERPREFS names a fresh file unless a file
// is given (to test a restart on the same prefs); what it printed to stdout comes back. The scripts below are the
// steps that many tests share.
using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

static class PlayerRun
{
	// The frames from scene 0 through the splash and the loading screen to the main menu.
	public const string Boot = "frames 90";

	// One page of the help or the tutorial, tapped on once it shows.
	public const string Page = "\nframes 6\ntap 240 400";

	// From the main menu: New Game and Start with what the mission select holds, the two tutorial pages of a first
	// start, and the mission opened paused with its pause menu.
	public const string NewGame = "\nclick New Game\nframes 20\nclick Start" + Page + Page + "\nframes 20";

	// From the main menu: Continue and the saved game slot's Continue; the mission opens paused at its checkpoint.
	public const string Continue = "\nclick Continue\nclick Continue\nframes 40";

	// What the last run wrote to stderr: the game's prints and the engine's errors (stdout shows the errors too).
	public static string Log = "";

	// The PlayerPrefs file as the last run left it.
	public static string Saved = "";

	// A saved Arcade game at a checkpoint of the mission at level_ix, with the tutorial seen, as the game keeps it.
	public static string Save(int level_ix, int camera_z, string more = "")
	{
		return "i\tlevel_ix\t" + level_ix + "\nf\tcamera_pos_z\t" + camera_z + "\nf\tplayer_health\t100\ni\ttutorial_views_cnt3\t1\n" + more;
	}

	// A new PlayerPrefs file holding these keys (lines "i|f|s TAB key TAB value").
	public static string NewPrefs(string seed = "")
	{
		string file = Path.Combine(Path.GetTempPath(), "playerprefs-" + Guid.NewGuid().ToString("N"));
		File.WriteAllText(file, seed);
		return file;
	}

	// On the given prefs file, kept for the next run; else on a new one holding seed, deleted after the run. The score
	// server stand-in keeps its rows in the scores file when one is given, else in memory.
	public static string Run(string script, string args = "", string prefs = null, string seed = "", string scores = "")
	{
		string file = prefs ?? NewPrefs(seed);
		ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Player.dll") + "\" " + args) {
			RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false
		};
		info.Environment["PLAYERPREFS"] = file;
		info.Environment["SCORESERVER"] = scores;
		using (Process p = Process.Start(info)) {
			Task<string> err = p.StandardError.ReadToEndAsync();
			p.StandardInput.Write(script + "\nquit\n");
			p.StandardInput.Close();
			string output = p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			Log = err.Result;
			Saved = File.Exists(file) ? File.ReadAllText(file) : "";
			if (prefs == null) File.Delete(file);
			return output;
		}
	}

	// The frames printed, one a command: the first starts "scene ", the others with the scene's index.
	public static string[] Frames(string output)
	{
		return output.Split("\nscene ");
	}

	// The last frame printed: from the last "scene" line on.
	public static string Last(string output)
	{
		return output.Substring(output.LastIndexOf("\nscene ", StringComparison.Ordinal) + 1);
	}

	// The value kept under an int or float key in a prefs file's text; "" when it is not there.
	public static string Pref(string saved, string key)
	{
		return Regex.Match(saved, "(?m)^[if]\t" + key + "\t(.*)$").Groups[1].Value;
	}
}
