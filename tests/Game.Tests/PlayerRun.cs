// Runs the built player (Player.dll beside the test assembly) as a child process, so that no static state leaks
// from one run to the next: the command script goes to its stdin, PLAYERPREFS names a fresh file unless a file
// is given (to test a restart on the same prefs); what it printed to stdout comes back.
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;

static class PlayerRun
{
	// The frames from scene 0 through the splash and the loading screen to the main menu.
	public const string Boot = "frames 90";

	// What the last run wrote to stderr: the game's prints and the engine's errors (stdout shows the errors too).
	public static string Log = "";

	public static string NewPrefs()
	{
		return Path.Combine(Path.GetTempPath(), "playerprefs-" + Guid.NewGuid().ToString("N"));
	}

	public static string Run(string script, string args = "", string prefs = null)
	{
		string file = prefs ?? NewPrefs();
		ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Player.dll") + "\" " + args) {
			RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false
		};
		info.Environment["PLAYERPREFS"] = file;
		using (Process p = Process.Start(info)) {
			Task<string> err = p.StandardError.ReadToEndAsync();
			p.StandardInput.Write(script + "\nquit\n");
			p.StandardInput.Close();
			string output = p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			Log = err.Result;
			if (prefs == null) File.Delete(file);
			return output;
		}
	}

	// The last frame printed: from the last "scene" line on.
	public static string Last(string output)
	{
		return output.Substring(output.LastIndexOf("\nscene ", StringComparison.Ordinal) + 1);
	}
}
