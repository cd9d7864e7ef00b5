using UnityEngine;

/// <summary>
/// An enemy template's root. The enemy's scripts (destroyable, ai_controller_spline, SplineControllerEx, its
/// Animation) sit on child_obj, or on this object when child_obj is empty; this object's transform is the one
/// that is placed and moved.
/// </summary>
[System.Serializable]
public class EnemyInfo : MonoBehaviour
{
	public GameObject child_obj;
	public GameObject camera_collider_obj;

	int m_killed_cnt;

	GameObject m_target_obj { get { return child_obj ? child_obj : gameObject; } }

	// Looked up on use: templates stay inactive, so they never wake.
	public destroyable m_child_destroyable { get { return (destroyable)m_target_obj.GetComponent(typeof(destroyable)); } }
	public ai_controller_spline m_ai_controller_spline { get { return (ai_controller_spline)m_target_obj.GetComponent(typeof(ai_controller_spline)); } }
	public SplineControllerEx m_spline_controller { get { return (SplineControllerEx)m_target_obj.GetComponent(typeof(SplineControllerEx)); } }
	public Animation m_child_animation { get { return (Animation)m_target_obj.GetComponent(typeof(Animation)); } }
	public Transform m_root_transform { get { return transform; } }

	/// <summary>
	/// The EnemyInfo of the enemy that c belongs to: on its object or the nearest parent.
	/// </summary>
	public static EnemyInfo Of(Component c)
	{
		Transform tr = c.transform;
		while (tr && !tr.GetComponent(typeof(EnemyInfo)))
			tr = tr.parent;
		return tr ? (EnemyInfo)tr.GetComponent(typeof(EnemyInfo)) : null;
	}

	/// <summary>
	/// The transform that places the enemy c belongs to: its EnemyInfo's, or c's own without one.
	/// </summary>
	public static Transform RootOf(Component c)
	{
		EnemyInfo enemy_info = Of(c);
		return enemy_info ? enemy_info.transform : c.transform;
	}

	/// <summary>
	/// A live, active copy of this template (kept inactive in the scene) at the template's place.
	/// </summary>
	public EnemyInfo SpawnEnemy()
	{
		GameObject enemy = (GameObject)Instantiate(gameObject, transform.position, transform.rotation);
		enemy.SetActiveRecursively(true);

		if (!IsFriend())
			globals.s_spawned_enemies_count++;

		return (EnemyInfo)enemy.GetComponent(typeof(EnemyInfo));
	}

	public bool IsAirplane()
	{
		return m_child_destroyable && m_child_destroyable.is_plane;
	}

	// Friendly units are on the player's layer 10, as the player's weapons are.
	public bool IsFriend()
	{
		return m_target_obj.layer == 10;
	}

	public eEnemyType GetEnemyType()
	{
		return m_child_destroyable ? m_child_destroyable.enemy_type : eEnemyType.ET_NONE;
	}

	public void IncrementKilledCounter()
	{
		m_killed_cnt++;
	}
}
