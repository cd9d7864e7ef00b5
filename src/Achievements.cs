using UnityEngine;
using System.Collections;

/// <summary>
/// The achievements of every mission and game mode, and their reports to the platform's sign-in
/// service. The service is a stand-in here: a signed-in local player at once, and the list of what
/// was reported to it.
/// </summary>
[System.Serializable]
public class Achievements
{
	[System.NonSerialized]
	public static AchievementMy[] s_achievements = Build();

	[System.NonSerialized]
	static bool s_authenticated;
	[System.NonSerialized]
	public static ArrayList s_reported = new ArrayList();

	// Per mission and mode: finishing it, and finishing it with 75% of its enemies killed.
	static AchievementMy[] Build()
	{
		ArrayList list = new ArrayList();
		for (int m = 0; m < 10; m++)
			for (int gm = 0; gm < 2; gm++)
				foreach (int kill in new int[] { 0, 75 })
				{
					AchievementMy ach = new AchievementMy();
					ach.id = "ach_" + m + "_" + gm + "_" + kill;
					ach.mission_ix = m;
					ach.game_mode = (eGameMode)gm;
					ach.kill_percentage = kill;
					string mode = gm == 0 ? "Arcade" : "Survival";
					ach.short_name = (kill == 0 ? (gm == 0 ? "Victor " : "Survivor ") : "Sharpshooter ") + (m + 1);
					ach.text_1 = kill == 0 ? "Complete the mission" : "Kill " + kill + "% of the enemies";
					ach.text_2 = kill == 0 ? "Mission completed" : kill + "% of the enemies killed";
					ach.text_1_long = ach.text_1 + " in " + mode + " mode, mission " + (m + 1);
					ach.text_2_long = ach.text_2 + " in " + mode + " mode, mission " + (m + 1);
					ach.icon = Resources.Load("Achievements/" + ach.id, typeof(Texture)) as Texture;
					list.Add(ach);
				}
		return (AchievementMy[])list.ToArray(typeof(AchievementMy));
	}

	public static void AuthenticateLocalPlayer() { s_authenticated = true; }

	static void Report(string what)
	{
		s_reported.Add(what);
		PlayerPrefs.SetInt("reported_" + what, 1);
	}

	/// <summary>
	/// Reports every achievement done and not reported yet.
	/// </summary>
	public static void ReportAchievementsCached()
	{
		if (!s_authenticated)
			return;
		foreach (AchievementMy ach in s_achievements)
			if (ach.done && !PlayerPrefs.HasKey("reported_" + ach.id))
				Report(ach.id);
	}

	/// <summary>
	/// Reports each mode's and difficulty's total score that grew since its last report.
	/// </summary>
	public static void ReportScoresCached()
	{
		if (!s_authenticated)
			return;
		for (int gm = 0; gm < 2; gm++)
			for (int d = 0; d < 3; d++)
			{
				string key = globals.GetTotalScoreID(gm, d);
				int score = PlayerPrefs.GetInt(key, 0);
				if (score > PlayerPrefs.GetInt("reported_" + key, 0))
				{
					s_reported.Add(key + "=" + score);
					PlayerPrefs.SetInt("reported_" + key, score);
				}
			}
	}

	public static void ReportTestScores()
	{
		for (int gm = 0; gm < 2; gm++)
			for (int d = 0; d < 3; d++)
				s_reported.Add(globals.GetTotalScoreID(gm, d) + "=" + (1 + gm * 3 + d));
	}

	public static void ClearAllAchievements()
	{
		foreach (AchievementMy ach in s_achievements)
		{
			ach.done = false;
			PlayerPrefs.DeleteKey("reported_" + ach.id);
		}
	}

	public static void CompleteAllAchievements()
	{
		foreach (AchievementMy ach in s_achievements)
			ach.done = true;
		ReportAchievementsCached();
	}
}
