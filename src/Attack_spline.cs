/*
 * Spawns a group of enemies from one template enemy and sends each one along a spline, through an
 * animation clip, or to a fixed spot given by the first child transform. Start caches the enemy
 * info and that child, and OnTriggerEnterMy checks the game mode before running the SpawnAll
 * coroutine. SpawnAll calls Respawn once per attacker, waiting spawn_delay between calls, and
 * Respawn spawns, places and arms a single enemy. SpawnedDestroyed is called back for each
 * destroyed spawn; it lowers the alive count and drops the bonus when the last one dies. Child
 * attack_splines are respawned inside each Respawn and pinned to the new parent enemy.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class attack_spline : MonoBehaviour
{
	public AnimationClip		anim_clip;
	public SplineControllerEx		attacker = null;
	public int			attacker_count = 1;
	public float		spawn_delay = 1.0f;
	public float		health = 0;
	public int			shoots_cnt = 1;
	public int			shoots_firerate = 1;
	public float		shoot_delay;
	public float		turret_delay;
	public EnemyWeaponType	weapon_type = EnemyWeaponType.EWT_DEFAULT;
	public float		shoot2_delay;
	public EnemyWeaponType	weapon2_type = EnemyWeaponType.EWT_DEFAULT;
	public float		anim_speed = 1.0f;
	public float		anim_start_delay = 0;
	public Vector3		pos_shift = Vector3.zero;
	public Vector3		rot_shift = Vector3.zero;
	public Vector3		wide_pos_offset = Vector3.zero;
	public bool		use_spline_pos = true;
	public bool		rotate_to_player = false;
	public bool		destroyable_path = false;
	public float		destroyable_time = 1.0f;
	public float		undestroyable_time = 0;
	public bool		use_camera_collider = true;
	public FollowCamera	follow_camera = null;
	public eAppearEffect	enter_effect = eAppearEffect.AE_NONE;
	public attack_spline[]	childs_attacks = null;
	public int		pin_index = -1;
	public Spline		SplineParent = null;
	public eBonusType		bonus_type = eBonusType.BONUS_COIN;
	public eDogFightType	dog_fight_type = eDogFightType.DFT_NONE;
	public float		dog_fight_time = 0;
	public int		survival_delay_cnt = 0;
	public bool		arcade = true;
	public bool		survival = true;
	public int		debug_enemy_ix = -1;
//
	float				time_offset = 0;

	EnemyInfo			m_enemy_info = null;

	Vector3				m_spline_offset = Vector3.zero;

	/// <summary>
	/// Spawns still left to make. SpawnAll counts it down to 0, and Respawn uses it both as a list
	/// slot index and to stagger shoot delays.
	/// </summary>
	int				m_attacker_cnt= 1;
	/// <summary>
	/// Spawns still alive. It is set in SpawnAll, or by the parent's SpawnAll for child attacks,
	/// and lowered in SpawnedDestroyed.
	/// </summary>
	int				m_alive_cnt;

	/// <summary>
	/// Holds one slot per attacker for path destruction. It is allocated only when destroyable_path
	/// is set, and every use checks that flag first.
	/// </summary>
	SplineControllerEx[]	m_attacker_list;

	Transform m_spline_pos_trans= null;
	/// <summary>
	/// World position for the next static or animated spawn. It starts at the child transform and
	/// moves by m_pos_shift_tr after each spawn.
	/// </summary>
	Vector3				m_pos_offset = Vector3.zero;
	Vector3				m_rot_offset = Vector3.zero;
	bool				m_path_destroyed = false;
	/// <summary>
	/// pos_shift turned into world space using the child's orientation, so a formation spreads
	/// along the child's own axes.
	/// </summary>
	Vector3				m_pos_shift_tr = Vector3.zero;

	EnemyInfo			m_parent_enemy_info = null;

	public void Start()
	{
		if (attacker)	m_enemy_info = attacker.GetEnemyInfo();

		m_attacker_cnt = attacker_count;
		// The difficulty bonus is added only when shooting is enabled, so a zero count stays zero.
		if (shoots_cnt > 0)
			shoots_cnt += globals.s_diff_enemy_bullets_cnt_add;

		m_spline_offset = Vector3.zero;
		if (use_spline_pos)
		{
		    // Only the first child transform counts; the break leaves the loop after it.
		    foreach (Transform a in transform)
		    {
				m_spline_pos_trans = a;
			
				m_pos_shift_tr= m_spline_pos_trans.TransformDirection( pos_shift);

				if (SplineParent)
				{
					// Offset of the child from the spline root. Passing it to StartSplineEx
					// replays the same path moved to the child's location.
					m_spline_offset = a.position-SplineParent.transform.position;
				}

				break;
			}
		}

		if (destroyable_path)
		{
			m_attacker_list = new SplineControllerEx [m_attacker_cnt];
			for (int i = 0; i < m_attacker_cnt; ++i)
				m_attacker_list [i] = null;
		}
	}

	public void OnDrawGizmos()
	{
		// Editor gizmo drawing mirrors Start's offset logic, so the drawn path matches where
		// spawns will fly.
		if (SplineParent && Spline.s_splines_visible)
		{
			m_spline_offset = Vector3.zero;
			if (use_spline_pos)
			{
			    foreach (Transform a in transform)
			    {
					m_spline_offset = a.position-SplineParent.transform.position;
					break;
				}
			}

			SplineParent.DrawGizmoInternal( m_spline_offset, false, null);
		}
	}

	public void OnDrawGizmosSelected()
	{
		if (SplineParent)
		{
			m_spline_offset = Vector3.zero;
			if (use_spline_pos)
			{
			    foreach (Transform a in transform)
			    {
					m_spline_offset = a.position-SplineParent.transform.position;
					break;
				}
			}

			// Draws the path twice, shifted in z: 0.5 first, then 0.5 - 1.0 = -0.5.
			m_spline_offset.z += 0.5f;
			SplineParent.DrawGizmoInternal( m_spline_offset, true, gameObject);

			m_spline_offset.z -= 1.0f;
			SplineParent.DrawGizmoInternal( m_spline_offset, true, gameObject);
		}
	}

	public void OnTriggerEnterMy()
	{
		if (!attacker)
			return;

		if (globals.s_game_mode == 1 && arcade)		// arcade mode
		{
			// Here the group spawns only if the enemy info exists and is an airplane or the
			// Hindenburg type; anything else is skipped when survival is set.
			if (survival && (!m_enemy_info || !m_enemy_info.IsAirplane() && m_enemy_info.GetEnemyType() != eEnemyType.ET_HINDENBURG))
			{
				return;
			}
		}
		if (globals.s_game_mode == 0 && !arcade)	// story mode
		{
			return;
		}

		StartCoroutine( SpawnAll());
	}

    public void Respawn()
	{
		EnemyInfo	enemy_info = null;
		if (m_enemy_info)
		{
			// If SpawnEnemy returns nothing, this spawn is skipped, but SpawnAll still counts it
			// as made.
			enemy_info = m_enemy_info.SpawnEnemy();
			if (!enemy_info)
				return;
		}
		else
			return;

		GameObject	target_obj = enemy_info.child_obj ? enemy_info.child_obj : enemy_info.gameObject;

		target_obj.SendMessage("OnSpawn", null, SendMessageOptions.DontRequireReceiver);

		if (enemy_info.m_child_destroyable)
		{
			enemy_info.m_child_destroyable.SetSpawner(this);

			if (enter_effect != eAppearEffect.AE_NONE)
				enemy_info.m_child_destroyable.PlayEnterEffect(enter_effect);
		}

		if (enemy_info.m_ai_controller_spline)
		{
			if (dog_fight_type != eDogFightType.DFT_NONE)
				enemy_info.m_ai_controller_spline.StartDogFight(dog_fight_type,dog_fight_time,anim_start_delay);

			if (shoots_cnt > 0 || shoot_delay != 0)
			{
				// Later spawns in a multi-attacker group shoot later. With attacker_count 3 and
				// shoot_delay 0.5, the delays are max(1,0.5) = 1.0, then 1.5, then 2.0, because
				// 0.5 s is added per attacker already spawned.
				if ((globals.s_game_mode == 1 && attacker_count > 1))
				{
					enemy_info.m_ai_controller_spline.SetShootsCount(1, shoots_firerate, Mathf.Max(1.0f, shoot_delay)+Mathf.Clamp(attacker_count-m_attacker_cnt,0,attacker_count)*0.5f,weapon_type);
				}
				else
				{
					enemy_info.m_ai_controller_spline.SetShootsCount(1, shoots_firerate, shoot_delay,weapon_type);
				}
			}
			if (turret_delay != 0)
				enemy_info.m_ai_controller_spline.SetTurretDelay(turret_delay);
			if (weapon2_type != EnemyWeaponType.EWT_DEFAULT)
				enemy_info.m_ai_controller_spline.SetShootsCount2(1, shoots_firerate, shoot2_delay, weapon2_type);
		}

		SplineControllerEx	spline_controller = enemy_info.m_spline_controller;
		Animation		animation = enemy_info.m_child_animation;
		Transform		root_transform=enemy_info.m_root_transform;

		// Children are respawned for every parent spawn and get this spawn's info first, so their
		// pin_index can attach them to it below.
		if (childs_attacks != null && childs_attacks.Length != 0)
		{
			for (int ii = 0; ii < childs_attacks.Length; ++ii)
			{
				childs_attacks [ii].SetParentEnemyInfo( enemy_info);
				childs_attacks [ii].Respawn();
			}
		}

		// Placement priority: a spline if one is set, otherwise an animation clip, otherwise the
		// static child position.
		if (SplineParent && spline_controller)
		{
			spline_controller.StartSplineEx( SplineParent, m_spline_offset, time_offset);

			if (follow_camera)
				spline_controller.SetFollowCamera( follow_camera);
		}
		else
		if (anim_clip && animation)
		{
			if (use_spline_pos && m_spline_pos_trans)
			{
				root_transform.position = m_pos_offset;
				// The enemy object is zeroed under its root so that only the root's pose decides
				// where it appears.
				target_obj.transform.localPosition = Vector3.zero;
				target_obj.transform.localRotation = Quaternion.identity;

				if (rotate_to_player)
					root_transform.rotation = Quaternion.LookRotation( player_controller.s_player_pos-m_pos_offset);
				else
				if (m_rot_offset == Vector3.zero)
					root_transform.rotation = m_spline_pos_trans.rotation;
				else	root_transform.rotation = m_spline_pos_trans.rotation * Quaternion.Euler( m_rot_offset);
			}
			else
			{
				// Without a spawn point, the root sits at the world origin, so the clip's own
				// motion sets the path.
				root_transform.position = Vector3.zero;
				root_transform.rotation = Quaternion.identity;
			}

			if (spline_controller)
			{
				spline_controller.StartAnimation();

				if (follow_camera)
					spline_controller.SetFollowCamera( follow_camera);
			}

			// Replaces any earlier clip stored under "anim_1" before adding this spawner's clip
			// under that name.
			if (animation.GetClipCount() != 0)
				animation.RemoveClip( "anim_1");

			animation.AddClip( anim_clip, "anim_1");
			animation["anim_1"].speed = anim_speed;

			// With a follow camera the clip loops. Otherwise it plays once, and WaitForAnimEnd
			// gets the real duration, for example a 4 s clip at speed 2 gives 2 s.
			animation.wrapMode = follow_camera ? WrapMode.Loop : WrapMode.Once;

			animation.Play( "anim_1");

			if (spline_controller && !follow_camera)
			{
				spline_controller.StartCoroutine( spline_controller.WaitForAnimEnd( anim_clip.length/anim_speed, anim_start_delay));
			}
		}
		else
		if (use_spline_pos && m_spline_pos_trans)
		{
			root_transform.position = m_pos_offset;
			target_obj.transform.localPosition = Vector3.zero;
			target_obj.transform.localRotation = Quaternion.identity;

			if (rotate_to_player)
				root_transform.rotation = Quaternion.LookRotation( player_controller.s_player_pos-m_pos_offset);
			else
			if (m_rot_offset == Vector3.zero)
				root_transform.rotation = m_spline_pos_trans.rotation;
			else
				root_transform.rotation = m_spline_pos_trans.rotation * Quaternion.Euler( m_rot_offset);

			// A static spawn with no dog fight is handed to WaitForAnimEnd with zero length and
			// zero delay.
			if (spline_controller && dog_fight_type == eDogFightType.DFT_NONE)
			{
				spline_controller.StartCoroutine( spline_controller.WaitForAnimEnd( 0,0));
			}
		}

		// Pinning needs a parent spawn, a set pin_index and a pin list long enough to hold that
		// index.
		if (m_parent_enemy_info && pin_index != -1 && m_parent_enemy_info.m_ai_controller_spline.pin_list !=null && m_parent_enemy_info.m_ai_controller_spline.pin_list.Length > pin_index)
		{
			root_transform.parent = m_parent_enemy_info.m_ai_controller_spline.pin_list[pin_index];
			root_transform.localPosition = Vector3.zero;
			root_transform.localRotation = Quaternion.identity;
		}

		if (spline_controller && destroyable_path)
		{
			// Slots fill from the end: with 3 attackers the first spawn takes slot 2 and the last
			// takes slot 0.
			m_attacker_list[m_attacker_cnt-1] = spline_controller;
			spline_controller.StartCoroutine( spline_controller.SetCheckDestroyedTime( destroyable_time));
			// A spawn made after the path was destroyed is marked at once.
			if (m_path_destroyed)
				spline_controller.SetPathDestroyed();
		}

		if (enemy_info.m_child_destroyable)
		{
			if (health != 0)
				enemy_info.m_child_destroyable.SetHealthMultiplyer( health);
			if (undestroyable_time != 0)
				enemy_info.m_child_destroyable.StartCoroutine(enemy_info.m_child_destroyable.SetUndestroyableTime( undestroyable_time));
		}

		if (enemy_info && enemy_info.camera_collider_obj)
			enemy_info.camera_collider_obj.SendMessage("OnPostSpawn", null, SendMessageOptions.DontRequireReceiver);

		// Each spawn uses up one shot count. With shoots_cnt 2, shoot_delay 0 and 3 attackers,
		// only the first two spawns get SetShootsCount.
		if (shoots_cnt > 0)
			shoots_cnt--;

		// Offsets grow with each spawn, so attackers line up step by step from the spawn point.
		m_pos_offset += m_pos_shift_tr;
		m_rot_offset += rot_shift;
	}

	public void PrepareChildsAttacksForSurvival()
	{
		if (childs_attacks != null && childs_attacks.Length != 0)
		{
			for (int i = 0; i < childs_attacks.Length; ++i)
				childs_attacks [i].shoots_cnt = 1;
		}
	}

	public IEnumerator SpawnAll()
	{
		if (childs_attacks != null && childs_attacks.Length != 0)
		{
			for (int i = 0; i < childs_attacks.Length; ++i)
			{
				// Children never run SpawnAll, so their alive counts are reset here from their own
				// spawn counts.
				childs_attacks [i].m_alive_cnt = childs_attacks [i].m_attacker_cnt;
			}
		}

		if (m_spline_pos_trans)
		{
			// The spawn position is read when spawning starts, and the landscape offset is applied
			// only then.
			m_pos_offset = m_spline_pos_trans.position;

			if (PlatformUtils.IsLandscape())
				m_pos_offset += wide_pos_offset;

			m_rot_offset = Vector3.zero;
		}

		m_alive_cnt = m_attacker_cnt;

		while (m_attacker_cnt > 0)
		{
			Respawn();

			m_attacker_cnt--;

			yield return new WaitForSeconds(spawn_delay);
		}
	}

	public void OnPathDestroy()
	{
		if (destroyable_path)
		{
			m_path_destroyed = true;
			// Live slots are told now; spawns made later pick up m_path_destroyed in Respawn.
			for (int i = 0; i < m_attacker_list .Length; ++i)
				if (m_attacker_list[i])
					m_attacker_list[i].SetPathDestroyed();
		}
	}

	public void SpawnedDestroyed( GameObject _sender)
	{
		if (destroyable_path)
		{
			for (int i = 0; i < m_attacker_list.Length; ++i)
			{
				if (m_attacker_list[i] && m_attacker_list[i].gameObject == _sender)
				{
					m_attacker_list[i] = null;
					break;
				}
			}
		}

		if (m_enemy_info && !(bool)m_enemy_info.IsFriend())
		{
			m_enemy_info.IncrementKilledCounter();
			globals.s_destroyed_enemies_count++;
		}

		// This decrement runs for friendly spawns too, so the bonus test below counts every spawn.
		m_alive_cnt--;

		if (m_alive_cnt == 0)
		{
			if ((!m_enemy_info || !(bool)m_enemy_info.IsFriend()))
				bonus.SpawnBonus( bonus_type, _sender.transform.position);

			if (attacker_count > 1 && m_enemy_info && m_enemy_info.IsAirplane())
				globals.StatsEnemyKilled( eEnemyType.ET_FORMATION);
		}

		// This fires on every destruction once two or fewer remain; with 5 spawns that means the
		// 3rd, 4th and 5th.
		if (globals.IsSurvival() && GameplaySurvival.s_instance && m_alive_cnt <= 2)
			GameplaySurvival.s_instance.AllAttackersDestroyed(this);
	}
	/// <summary>
	/// The fractional part is dropped, so 2.9 becomes 2.
	/// </summary>
	public void SetAttackerCount(float _attacker_cnt)
	{
		m_attacker_cnt = (int)_attacker_cnt;
	}
	/// <summary>
	/// Estimated length of the attack, built from the remaining spawn count. For a 3 s clip at
	/// speed 1 with a 0.5 s start delay, 4 attackers and spawn_delay 1, it gives 3 + 0.5 + 3 = 6.5.
	/// It returns 0 when no branch applies.
	/// </summary>
	public float GetTotalAttackTime()
	{
		float total_n = 0;
		if (follow_camera)	total_n = follow_camera.follow_camera_stay_time + follow_camera.follow_lerp_time*1.5f + spawn_delay*(m_attacker_cnt-1);
		else
		if (anim_clip && anim_speed != 0)	total_n = anim_clip.length/anim_speed + anim_start_delay + spawn_delay*(m_attacker_cnt-1);
		else
		if (dog_fight_type != eDogFightType.DFT_NONE && dog_fight_time != 0)
			total_n = dog_fight_time + spawn_delay*(m_attacker_cnt-1) - 5.0f;

		return total_n;
	}
	public void SetNextSurvivalWeapon()
	{
		if (!m_enemy_info || !m_enemy_info.m_ai_controller_spline) return;

		// Steps this spawner's first weapon to whatever the template's AI controller lists after
		// the current one.
		weapon_type = (EnemyWeaponType)m_enemy_info.m_ai_controller_spline.GetNextWeapon( (int)weapon_type);
	}
	public void SetParentEnemyInfo(EnemyInfo _enemy_info)
	{
		m_parent_enemy_info = _enemy_info;
	}
}
