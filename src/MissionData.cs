/*
 * Serializable record of one mission's two name lines, texture, object name, scene index and
 * fixed-size score, kill-percentage and achievement tables.
 */
using UnityEngine;

[System.Serializable]
public class MissionData
{
	public string	mission_name;
	public string	mission_name_2;
	public Texture 	mission_texture;
	
	public string	object_name;
	
	public int		level_ix;

	public int[,] 	score = new int[2,3];
	public int[,]	kill_percentage = new int[2,3];
	public AchievementMy[,] achievements = new AchievementMy[2,5];
	public int[]	achievements_cnt = new int[2];
}
