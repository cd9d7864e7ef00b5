using UnityEngine;
using System.Collections;

/// <summary>
/// Game-wide state kept across scenes: the build's flags, the scene indexes, game mode and
/// difficulty, the PlayerPrefs keys of scores and checkpoints, level loading, statistics and the
/// shadowed text helpers. Keys of the Survival mode carry GetGMSufix(); Arcade keys have none.
/// </summary>
[System.Serializable]
public class globals : MonoBehaviour
{
	[System.NonSerialized]
	public static globals s_instance;

	// The build: full version, no debug, no device specials until DetectDevices finds them.
	[System.NonSerialized]
	public static bool s_demo = false, s_debug = false, s_debug_show_plane_select_always = false, s_chinese_version = false;
	[System.NonSerialized]
	public static bool s_all_missions_unlocked = false, s_max_weapons_upgrade = false, s_android_part_2 = false;
	[System.NonSerialized]
	public static bool s_sony_xperia = false, s_nvidia_shield = false;
	[System.NonSerialized]
	public static bool s_use_achievements = true, s_use_survival = true, s_credits_in_mainmenu = true, s_endless_score_visible = true;
	[System.NonSerialized]
	public static bool s_endless_score_table_visible, s_ads_enabled, s_piracy_check, s_load_check_point;
	[System.NonSerialized]
	public static string s_gizmo_dir = string.Empty;

	// Scenes: 5 + 2i is the loading screen of mission i and 6 + 2i the mission itself.
	[System.NonSerialized]
	public static int s_first_mission_level_ix = 5, s_last_mission_level_ix = 24, s_last_missions_ix = 9;
	[System.NonSerialized]
	public static int s_gameover_level_ix = 25, s_victory_level_ix = 26, s_last_mission_ix_ver_1_0 = 7;
	[System.NonSerialized]
	static int s_empty_level_ix = 4;

	[System.NonSerialized]
	public static int s_game_mode, s_difficulty, s_mission_ix, s_mission_score, s_total_highest_score;

	// Planes that fall down physically: one in s_plane_fall_down_freq, pushed down by the vector.
	[System.NonSerialized]
	public static int s_plane_fall_down_freq = 3, s_plane_fall_down_cnt = 3;
	[System.NonSerialized]
	public static Vector3 s_plane_fall_down_force_vector = new Vector3(0, 10, 0);

	// Statistics of the mission being played, and kills per enemy type over all games.
	[System.NonSerialized]
	public static int s_spawned_enemies_count, s_destroyed_enemies_count, s_stats_dropped_bombs_cnt;
	[System.NonSerialized]
	public static int[] s_stats_killing_weapon = new int[7];
	[System.NonSerialized]
	static int[] s_stats_enemies_killed = new int[4];
	[System.NonSerialized]
	public static eStatsWeaponType s_weapon_type = eStatsWeaponType.SWT_NONE;

	[System.NonSerialized]
	public static GameModeSaveData s_game_mode_save_data = new GameModeSaveData();

	[System.NonSerialized]
	public static MissionData[] s_mission_info_list = {
		MissionInfo("Mission 1", "Green Valley"), MissionInfo("Mission 2", "River Crossing"),
		MissionInfo("Mission 3", "Siberian Taiga"), MissionInfo("Mission 4", "Frozen Lake"),
		MissionInfo("Mission 5", "Desert Oasis"), MissionInfo("Mission 6", "Valley of Kings"),
		MissionInfo("Mission 7", "Coastline"), MissionInfo("Mission 8", "Open Sea"),
		MissionInfo("Mission 9", "Island Fortress"), MissionInfo("Mission 10", "Final Fleet")
	};

	[System.NonSerialized]
	static string[] s_difficulty_names = { "Easy", "Medium", "Hard" };

	[System.NonSerialized]
	static float[] s_enemy_health_ratios = { 0.7f, 1.0f, 1.4f }, s_player_damage_ratios = { 0.5f, 1.0f, 1.5f };

	// Difficulty 3 to 5 is a replay of 0 to 2 after the last mission, one tier harder.
	public static float s_diff_enemy_health_ratio { get { return s_enemy_health_ratios[s_difficulty % 3] + 0.3f * (s_difficulty / 3); } }
	public static float s_diff_player_damage_ratio { get { return s_player_damage_ratios[s_difficulty % 3] + 0.25f * (s_difficulty / 3); } }
	public static int s_diff_enemy_bullets_cnt_add { get { return s_difficulty % 3 + s_difficulty / 3; } }

	static MissionData MissionInfo(string name, string name_2)
	{
		MissionData data = new MissionData();
		data.mission_name = name;
		data.mission_name_2 = name_2;
		return data;
	}

	public virtual void Awake()
	{
		s_instance = this;
		DontDestroyOnLoad(gameObject);
		DetectDevices();
	}

	// ---- devices ----

	public static void DetectDevices()
	{
		CheckSonyXperiaPlay();
		s_nvidia_shield = PlatformUtils.IsAndroid() && SystemInfo.deviceModel.ToUpper().IndexOf("SHIELD") != -1;
	}

	public static bool IsSonyXperiaPlay()
	{
		return PlatformUtils.IsAndroid() && SystemInfo.deviceModel.ToUpper().StartsWith("R800");
	}

	public static void CheckSonyXperiaPlay() { s_sony_xperia = IsSonyXperiaPlay(); }

	// Devices played with a game pad have nothing to set but the volume.
	public static bool HasOnlyVolumeSettings()
	{
		return s_nvidia_shield || InputMy.s_controller_type == ControllerType.CT_MOGA;
	}

	// ---- game mode, difficulty, missions ----

	public static bool IsArcade() { return s_game_mode == (int)eGameMode.GM_ARCADE; }

	public static bool IsSurvival() { return s_game_mode == (int)eGameMode.GM_SURVIVE; }

	public static string GetGMSufix() { return GetGMSufix(s_game_mode); }

	static string GetGMSufix(int game_mode) { return game_mode == (int)eGameMode.GM_SURVIVE ? "_survival" : string.Empty; }

	public static string GetDifficultyText()
	{
		string text = TextsLibrary.LocalizeText(s_difficulty_names[s_difficulty % 3]);
		return s_difficulty < 3 ? text : text + " " + (s_difficulty / 3 + 1);
	}

	public static string GetMissionName(int mission_ix)
	{
		return s_mission_info_list[mission_ix].mission_name + " - " + s_mission_info_list[mission_ix].mission_name_2;
	}

	// ---- keys ----

	public static string GetScoreID(int mission_ix, int game_mode, int difficulty)
	{
		return "score_" + mission_ix + "_" + difficulty + GetGMSufix(game_mode);
	}

	public static string GetKillPercentageID(int mission_ix, int game_mode, int difficulty)
	{
		return "kill_percentage_" + mission_ix + "_" + difficulty + GetGMSufix(game_mode);
	}

	public static string GetTotalScoreID(int game_mode, int difficulty)
	{
		return "total_score_" + difficulty + GetGMSufix(game_mode);
	}

	public static string GetOnlineScoreLink() { return "https://scores.example.net/"; }

	public static int GetOnlineTotalScoreID(int game_mode, int difficulty) { return 1 + game_mode * 3 + difficulty % 3; }

	// ---- levels and checkpoints ----

	/// <summary>
	/// Loads a scene, by default through the empty scene that shows "Loading..." first. Loading a
	/// mission starts its statistics; leaving the missions forgets a pending checkpoint load.
	/// </summary>
	public static void LoadLevelMy(int level_ix, bool through_empty_scene = true)
	{
		if (level_ix >= s_first_mission_level_ix && level_ix <= s_last_mission_level_ix)
			StartMission((level_ix - s_first_mission_level_ix) / 2);
		else
			s_load_check_point = false;
		if (through_empty_scene)
		{
			gui_empty_scene.s_load_level_ix = level_ix;
			Application.LoadLevel(s_empty_level_ix);
		}
		else
			Application.LoadLevel(level_ix);
	}

	static void StartMission(int mission_ix)
	{
		s_mission_ix = mission_ix;
		PlayerPrefs.SetInt("last_game_mode", s_game_mode);
		s_spawned_enemies_count = s_destroyed_enemies_count = s_stats_dropped_bombs_cnt = s_mission_score = 0;
		s_stats_killing_weapon = new int[s_stats_killing_weapon.Length];
		s_weapon_type = eStatsWeaponType.SWT_NONE;
		s_plane_fall_down_cnt = s_plane_fall_down_freq;
		LoadGameModeSaveData();
	}

	static void LoadGameModeSaveData()
	{
		s_game_mode_save_data.score_high = PlayerPrefs.GetInt(GetScoreID(s_mission_ix, s_game_mode, s_difficulty % 3), 0);
		s_game_mode_save_data.kill_percentage_high = PlayerPrefs.GetInt(GetKillPercentageID(s_mission_ix, s_game_mode, s_difficulty % 3), 0);
	}

	/// <summary>
	/// The scene index of the current mode's checkpoint, -1 without one.
	/// </summary>
	public static int LoadCheckpointLevelIndex(eGameMode game_mode)
	{
		return PlayerPrefs.GetInt("level_ix" + GetGMSufix((int)game_mode), -1);
	}

	/// <summary>
	/// Goes to the loading screen of the checkpoint's mission, which then restores the checkpoint.
	/// </summary>
	public static void LoadCheckpointAndLevel()
	{
		int level_ix = Mathf.Max(LoadCheckpointLevelIndex((eGameMode)s_game_mode), s_first_mission_level_ix);
		s_load_check_point = true;
		LoadLevelMy(s_first_mission_level_ix + (level_ix - s_first_mission_level_ix) / 2 * 2);
	}

	public static int LoadLastPlayedGameMode() { return PlayerPrefs.GetInt("last_game_mode", (int)eGameMode.GM_ARCADE); }

	public static void ClearCheckpoint(eGameMode game_mode)
	{
		string sufix = GetGMSufix((int)game_mode);
		foreach (string key in new string[] { "level_ix", "difficulty", "player_health", "camera_pos_z" })
			PlayerPrefs.DeleteKey(key + sufix);
	}

	// ---- statistics and scores ----

	public static int GetKillPercentage()
	{
		return s_spawned_enemies_count == 0 ? 0 : Mathf.Min(100, 100 * s_destroyed_enemies_count / s_spawned_enemies_count);
	}

	public static void StatsEnemyKilled(eEnemyType enemy_type)
	{
		s_stats_enemies_killed[(int)enemy_type]++;
		s_stats_killing_weapon[(int)s_weapon_type]++;
	}

	public static void SaveStats() { StoreStats(true); }

	public static void LoadStats() { StoreStats(false); }

	// The mission's statistics at a checkpoint, saved or read back.
	static void StoreStats(bool save)
	{
		string sufix = GetGMSufix();
		s_spawned_enemies_count = Stat("stats_spawned" + sufix, s_spawned_enemies_count, save);
		s_destroyed_enemies_count = Stat("stats_destroyed" + sufix, s_destroyed_enemies_count, save);
		s_stats_dropped_bombs_cnt = Stat("stats_bombs" + sufix, s_stats_dropped_bombs_cnt, save);
		s_mission_score = Stat("stats_mission_score" + sufix, s_mission_score, save);
		for (int i = 0; i < s_stats_killing_weapon.Length; i++)
			s_stats_killing_weapon[i] = Stat("stats_weapon_" + i + sufix, s_stats_killing_weapon[i], save);
	}

	public static void SaveStatsOverall() { StoreStatsOverall(true); }

	public static void LoadStatsOverall() { StoreStatsOverall(false); }

	static void StoreStatsOverall(bool save)
	{
		for (int i = 0; i < s_stats_enemies_killed.Length; i++)
			s_stats_enemies_killed[i] = Stat("stats_killed_" + (eEnemyType)i, s_stats_enemies_killed[i], save);
	}

	static int Stat(string key, int value, bool save)
	{
		if (save)
			PlayerPrefs.SetInt(key, value);
		return PlayerPrefs.GetInt(key, value);
	}

	public static void ClearStatistics()
	{
		s_spawned_enemies_count = s_destroyed_enemies_count = s_stats_dropped_bombs_cnt = s_mission_score = 0;
		s_stats_killing_weapon = new int[s_stats_killing_weapon.Length];
		s_stats_enemies_killed = new int[s_stats_enemies_killed.Length];
		SaveStats();
		SaveStatsOverall();
	}

	/// <summary>
	/// At a mission's end: keeps its best score and kill percentage, sums the mode's total and
	/// checks the mission's achievements.
	/// </summary>
	public static void SaveHighScores()
	{
		int difficulty = s_difficulty % 3;
		KeepHigher(GetScoreID(s_mission_ix, s_game_mode, difficulty), s_mission_score);
		KeepHigher(GetKillPercentageID(s_mission_ix, s_game_mode, difficulty), GetKillPercentage());
		int total = 0;
		for (int i = 0; i <= s_last_missions_ix; i++)
			total += PlayerPrefs.GetInt(GetScoreID(i, s_game_mode, difficulty), 0);
		PlayerPrefs.SetInt(GetTotalScoreID(s_game_mode, difficulty), total);
		LoadGameModeSaveData();
		s_instance.StartCoroutine(s_instance.CheckAchievementsInGame());
	}

	static void KeepHigher(string key, int value)
	{
		if (value > PlayerPrefs.GetInt(key, 0))
			PlayerPrefs.SetInt(key, value);
	}

	/// <summary>
	/// Completes the current mission's achievements of this mode whose kill percentage was reached.
	/// </summary>
	public virtual IEnumerator CheckAchievementsInGame()
	{
		yield return null;
		foreach (AchievementMy ach in Achievements.s_achievements)
			if (ach.mission_ix == s_mission_ix && (int)ach.game_mode == s_game_mode && GetKillPercentage() >= ach.kill_percentage)
				ach.done = true;
		Achievements.ReportAchievementsCached();
	}

	// ---- text ----

	public static void ShadowText(Rect r, string text, Color c) { ShadowText(r, text, c, true); }

	public static void ShadowText(Rect r, string text, Color c, bool center) { DrawText(r, text, c, center ? "text" : "text_left", false); }

	public static void ShadowText2(Rect r, string text, Color c, eTextAlign a) { DrawText(r, text, c, "text_2" + Align(a), false); }

	public static void ShadowTextSmall(Rect r, string text, Color c) { ShadowTextSmall(r, text, c, eTextAlign.TA_LEFT); }

	public static void ShadowTextSmall(Rect r, string text, Color c, eTextAlign a) { DrawText(r, text, c, "text_small" + Align(a), false); }

	public static void ShadowTextSmall2(Rect r, string text, Color c) { ShadowTextSmall2(r, text, c, eTextAlign.TA_LEFT); }

	public static void ShadowTextSmall2(Rect r, string text, Color c, eTextAlign a) { DrawText(r, text, c, "text_small_2" + Align(a), false); }

	public static void EmbosedText(Rect r, string text, Color c, bool center) { DrawText(r, text, c, center ? "text" : "text_left", true); }

	static string Align(eTextAlign a) { return a == eTextAlign.TA_LEFT ? "_left" : string.Empty; }

	/// <summary>
	/// The label over a dark shadow down-right, or over a light edge up-left when embossed.
	/// </summary>
	static void DrawText(Rect r, string text, Color c, string style, bool emboss)
	{
		Color orig = GUI.color;
		float off = (emboss ? -1 : 1) * Mathf.Max(1, Screen.height / 480f);
		GUI.color = emboss ? new Color(1, 1, 1, 0.5f * c.a) : new Color(0, 0, 0, c.a);
		GUI.Label(new Rect(r.x + off, r.y + off, r.width, r.height), text, style);
		GUI.color = c;
		GUI.Label(r, text, style);
		GUI.color = orig;
	}
}
