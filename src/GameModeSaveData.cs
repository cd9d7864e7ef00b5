using UnityEngine;

/// <summary>
/// The best results kept for the mission, game mode and difficulty being played.
/// </summary>
[System.Serializable]
public class GameModeSaveData
{
	public int score_high;
	public int kill_percentage_high;
}
