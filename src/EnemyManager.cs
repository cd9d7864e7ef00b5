using UnityEngine;
using System.Collections;

/// <summary>
/// Moves the spawned enemies (their SplineControllerEx) once a frame; player_controller calls UpdateInternalAll
/// from its LateUpdate while the game runs.
/// </summary>
[System.Serializable]
public class EnemyManager
{
	[System.NonSerialized]
	static ArrayList s_enemies = new ArrayList();

	public static void Add(SplineControllerEx enemy)
	{
		if (!s_enemies.Contains(enemy))
			s_enemies.Add(enemy);
	}

	public static void UpdateInternalAll()
	{
		for (int i = 0; i < s_enemies.Count; )
		{
			SplineControllerEx enemy = (SplineControllerEx)s_enemies[i];
			// Destroyed or deactivated enemies and those with nothing left to move drop out.
			if (enemy && enemy.gameObject.active && enemy.UpdateInternal())
				++i;
			else
				s_enemies.RemoveAt(i);
		}
	}
}
