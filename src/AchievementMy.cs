using UnityEngine;

/// <summary>
/// One achievement of a mission in a game mode: reached when the mission ends with at least
/// kill_percentage of its enemies destroyed. Done is kept in PlayerPrefs under its id.
/// </summary>
[System.Serializable]
public class AchievementMy
{
	public string id;
	public int mission_ix;
	public eGameMode game_mode;
	public int kill_percentage;
	public string short_name;
	// text_1 tells how to get it, text_2 that it is done.
	public string text_1, text_2, text_1_long, text_2_long;
	public Texture icon;

	public bool done
	{
		get { return PlayerPrefs.GetInt(id, 0) == 1; }
		set { PlayerPrefs.SetInt(id, value ? 1 : 0); }
	}
}
