/*
 * Runs survival mode by spawning the child attack_spline templates in turn on a timer, with each
 * wave harder than the last. Start collects the active children, sorts them with the name
 * comparer, and links neighbours into groups by a "_#N" name suffix. Update counts down the timer,
 * picks a template (one random retry, then a scan, and use counts decay once all are used), moves
 * it to the camera's z, scales it by the wave count and spawns it. Checkpoints store the wave
 * count and per-template state in PlayerPrefs under keys ending in the array index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class GameplaySurvival : MonoBehaviour
{
	/// <summary>
	/// Waves spawned so far; it sets shots per attack, the attacker cap and the shrinking delay,
	/// and is saved with checkpoints.
	/// </summary>
	private int m_waves_cnt;
	[System.NonSerialized]
	public static GameplaySurvival s_instance;
	/// <summary>
	/// The array index is the PlayerPrefs key suffix, so saved data matches only when the same
	/// children sort into the same order.
	/// </summary>
	private SurvivalAttackInfo[] m_attack_templates;
	private bool m_level_win;
	private bool m_spawning_enabled = true;
	/// <summary>
	/// Seconds until the next spawn; Update counts it down and AllAttackersDestroyed can zero it.
	/// </summary>
	private float m_next_attack_time = 3.0f;
	private attack_spline m_attack;
	/// <summary>
	/// Stays non-null while a group chain continues, so Update spawns it without a new pick.
	/// </summary>
	private SurvivalAttackInfo m_attack_info;
	/// <summary>
	/// Index of the last spawned template, -1 before the first; used to avoid repeats.
	/// </summary>
	private int m_last_attack_ix = -1;
	
	public virtual void  OnLevelWasLoaded ( int level  ){
		s_instance = null;
	}
	
	public virtual void  Start (){
		
		if(globals.s_game_mode != 1)
		{
			s_instance = null;
			// Disabling the object stops Update from running.
			this.gameObject.active = false;
		}
		else{
			s_instance = this;
			SurvivalAttackInfo attack_info = null;
			ArrayList attacks_list = new ArrayList();
			foreach(Transform tr in  transform  ){
				if(tr.gameObject.active && tr.GetComponent(typeof(attack_spline)) != null) {
					attack_info = new SurvivalAttackInfo();
					attack_info.attack_template = tr.GetComponent(typeof(attack_spline)) as attack_spline;
					attacks_list.Add(attack_info);
				}
			}
			if(attacks_list.Count > 0)
			{
				ArrayList sorted_list = attacks_list;
				IComparer scomp = new SurvivalAttackNameComparer();
				sorted_list.Sort(scomp);
				// Sort works in place, since sorted_list is the same list as attacks_list.
				SurvivalAttackInfo[] templates = (SurvivalAttackInfo[])new UnityScript.Lang.Array(attacks_list).ToBuiltin(typeof(SurvivalAttackInfo));
				m_attack_templates = templates;
			}
			else
			{
				attacks_list = null;
				s_instance = null;
				this.gameObject.active = false;
				return;
			}
			attack_spline att = null;
			for(int index = 0; index < m_attack_templates.Length; index++)
			{
				att = m_attack_templates[index].attack_template;
				// Keeps attackers undestroyable at least 0.25 s past the shoot delay: shoot_delay
				// 1.0 with undestroyable_time 0.8 becomes 1.25.
				if(att.shoot_delay + 0.250f > att.undestroyable_time)
					att.undestroyable_time = att.shoot_delay + 0.250f;
				// A nonzero start count keeps the template out of the first pick tests until
				// counts decay.
				m_attack_templates[index].used_cnt = ((int)att.survival_delay_cnt);
				int colon_to_sharp_ix = 0;
				// The number after "_#" is a group size; index 0 is skipped because it has no
				// predecessor to link.
				colon_to_sharp_ix = ((int)att.gameObject.name.IndexOf("_#"));
				if(colon_to_sharp_ix != -1 && index != 0){
					int group_cnt = (int)System.Int32.Parse(att.gameObject.name.Substring(2 + colon_to_sharp_ix));
					if(group_cnt > 1){
						m_attack_templates[index - 1].use_next_attack = true;
						// Delay is z distance over camera speed, floored at 0: predecessor at z
						// 100, this at z 160, speed 20 gives 3 s.
						m_attack_templates[index - 1].next_attack_delay = Mathf.Max(0, ((float)(att.transform.position.z -m_attack_templates[index - 1].attack_template.transform.position.z) / camera_movement.s_speed));
						// The group is taken as the N templates ending here, so N=3 at index 7
						// gives start index 5.
						m_attack_templates[index].group_attack_start_ix = index - group_cnt + 1;
					}
				}
			}
			// Waves count from 0, so the first wave gets 1 shot and an attacker cap of 2; both grow
			// with each wave.
			m_waves_cnt = 0;
			
			
			// Otherwise, once the main menu is set up, the saved wave key is deleted so a later
			// load restores nothing stale.
			if(globals.s_load_check_point)
				OnLoadCheckPoint();
			else if(gui_main_menu.s_initialized)
				OnClearCheckPoint();
			
		}
		
	}
	
	public virtual void  OnLoadCheckPoint (){
		// Per-template keys are read only when the wave key exists; any missing key keeps the
		// current value.
		if(PlayerPrefs.HasKey("swavescnt")){
			m_waves_cnt = ((int)PlayerPrefs.GetInt("swavescnt", m_waves_cnt));
			for(int index = 0; index < m_attack_templates.Length; index++){
				if(PlayerPrefs.HasKey("sattucnt" + index))
					m_attack_templates[index].used_cnt = ((int)PlayerPrefs.GetInt("sattucnt" + index, m_attack_templates[index].used_cnt));
				if(PlayerPrefs.HasKey("sattaswt" + index))
					m_attack_templates[index].attack_template.weapon_type = (EnemyWeaponType)PlayerPrefs.GetInt("sattaswt" + index, (int)m_attack_templates[index].attack_template.weapon_type);
				if(PlayerPrefs.HasKey("sattwu" + index))
					m_attack_templates[index].was_used = ((int)PlayerPrefs.GetInt("sattwu" + index, m_attack_templates[index].was_used));
			}
		}
	}
	
	public virtual void  OnSaveCheckPoint (){
		PlayerPrefs.SetInt("swavescnt", m_waves_cnt);
		for(int index = 0; index < m_attack_templates.Length; index++){
			PlayerPrefs.SetInt("sattucnt" + index, m_attack_templates[index].used_cnt);
			PlayerPrefs.SetInt("sattaswt" + index, (int)m_attack_templates[index].attack_template.weapon_type);
			PlayerPrefs.SetInt("sattwu" + index, m_attack_templates[index].was_used);
		}
	}
	
	public static void  OnClearCheckPoint (){
		PlayerPrefs.DeleteKey("swavescnt");
	}
	
	/// <summary>
	/// True when the template is a group member whose first member has been used.
	/// </summary>
	private bool  IsGroupAttackUsed ( int _attack_ix  ){
		{var is_used = m_attack_templates[_attack_ix].group_attack_start_ix != -1;
			if(is_used){
				is_used = m_attack_templates[ m_attack_templates[_attack_ix].group_attack_start_ix ].used_cnt > 0;
			}
			return is_used;
		}
	}
	
	public virtual void  Update (){
		if(player_controller.s_paused || m_level_win || !m_spawning_enabled)
			return;
		m_next_attack_time -= Time.deltaTime;
		if(m_next_attack_time  <=  0 ){
			if(m_attack_info == null)
			{
				// Int Random.Range excludes the upper bound, so every index can come up; a used,
				// repeated or group-blocked pick gets one retry.
				int attack_used_ix = Random.Range(0, m_attack_templates.Length);
				if(m_attack_templates[attack_used_ix].used_cnt != 0 || attack_used_ix == m_last_attack_ix ||
					IsGroupAttackUsed(attack_used_ix) ||
					m_last_attack_ix != -1 && m_attack_templates[m_last_attack_ix].group_attack_start_ix == attack_used_ix)
					attack_used_ix = Random.Range(0, m_attack_templates.Length);
				if(m_attack_templates[attack_used_ix].used_cnt != 0 ||  attack_used_ix == m_last_attack_ix ||
					IsGroupAttackUsed(attack_used_ix) ||
					m_last_attack_ix != -1 && m_attack_templates[m_last_attack_ix].group_attack_start_ix == attack_used_ix
					)
				{
					// After two misses, take the first unused template with no group start index.
					int att_counter = 0;
					for(att_counter = 0;att_counter < m_attack_templates.Length;att_counter++)
						if(m_attack_templates[att_counter].used_cnt == 0 && m_attack_templates[att_counter].group_attack_start_ix == -1)
					{
						attack_used_ix = att_counter;
						break;
					}
					
					// Nothing unused: every count drops by 1, then the first index that is neither
					// the last one nor its group start is taken, even if its count is still above
					// 0.
					if(att_counter == m_attack_templates.Length)
					{
						for(att_counter = 0;att_counter < m_attack_templates.Length;att_counter++)
							m_attack_templates[att_counter].used_cnt = Mathf.Max(0, m_attack_templates[att_counter].used_cnt - 1);
						for(att_counter = 0;att_counter < m_attack_templates.Length;att_counter++)
							if(att_counter != m_last_attack_ix)
								if(m_last_attack_ix == -1 || m_attack_templates[m_last_attack_ix].group_attack_start_ix != att_counter)
						{
							attack_used_ix = att_counter;
							break;
						}
						
						
					}
				}
				
				// A group member is redirected to its first member, so a group plays from its
				// start.
				if(m_attack_templates[attack_used_ix].group_attack_start_ix != -1)
					attack_used_ix = m_attack_templates[attack_used_ix].group_attack_start_ix;
				m_attack_info = m_attack_templates[attack_used_ix];
				m_last_attack_ix = attack_used_ix;
			}
			// Counts every spawn, chained group steps included.
			m_attack_info.used_cnt = m_attack_info.used_cnt + 1;
			m_attack = m_attack_info.attack_template;
			float camera_z = camera_movement.s_camera_pos.z + ((!PlatformUtils.IsLandscape()) ? 0 : camera_movement.s_landscape_z_offset);
			Vector3 attack_pos = m_attack.transform.position;
			float pos_z;
			attack_pos.z = pos_z = camera_z;
			m_attack.transform.position = attack_pos;
			// Shots grow by one every 10 waves: waves 0–9 give 1, wave 25 gives 3.
			m_attack.shoots_cnt = ((int)(1 + m_waves_cnt * 0.1f));
			if(m_attack_info.was_used != 0)
				m_attack.SetNextSurvivalWeapon();
			else
			{
				// First use raises the weapon by difficulty; each later use advances it once.
				m_attack_info.was_used = 1;
				if(globals.s_difficulty > 0)
				{
					// Only weapons before Turret are raised: once at difficulty 1, twice above.
					if(m_attack.weapon_type < EnemyWeaponType.Turret)
					{
						m_attack.SetNextSurvivalWeapon();
						if(globals.s_difficulty > 1)
							m_attack.SetNextSurvivalWeapon();
					}
				}
			}
			// Cap is 2 + waves/4, never above the template's own count: wave 8 gives 4.
			m_attack.SetAttackerCount(Mathf.Min(m_attack.attacker_count, 2.0f + m_waves_cnt * 0.250f));
			m_attack.PrepareChildsAttacksForSurvival();
			m_attack.StartCoroutine_Auto(m_attack.SpawnAll());
			m_waves_cnt += 1;
			// Chains only if the next template is unused; m_attack_info stays set, so the next
			// spawn comes after next_attack_delay.
			if(m_attack_info.use_next_attack && m_attack_templates[m_last_attack_ix + 1].used_cnt == 0)
			{
				m_next_attack_time = m_attack_info.next_attack_delay;
				m_last_attack_ix++;
				m_attack_info = m_attack_templates[m_last_attack_ix];
			}
			else
			{
				// The wait shrinks by up to 3 s as waves grow, with a floor of 2 s. From wave 12
				// on, a 10 s attack waits 10 − 3 = 7 s.
				m_next_attack_time = Mathf.Max(2.0f, m_attack.GetTotalAttackTime() - Mathf.Min(3.0f, m_waves_cnt * 0.250f));
				// Cleared so the next spawn picks anew and AllAttackersDestroyed may cut the wait.
				m_attack_info = null;
			}
		}
	}
	
	public virtual void  AllAttackersDestroyed ( attack_spline _attack  ){
		// Only a non-chained current attack may cut the wait; the next spawn then happens in the
		// next Update.
		if(m_attack == _attack && m_attack_info == null) {
			m_next_attack_time = 0;
			m_attack = null;
		}
	}
	
	/// <summary>
	/// Stops spawning, then shows the text after 2 s, checks achievements 3 s later, drops the boss
	/// bonus 2 s later and hands the win to the player 5 s after that.
	/// </summary>
	public virtual IEnumerator  OnLevelWin (){
		m_level_win = true;
		yield return new WaitForSeconds(2.0f);
		player_controller.s_instance.StartCoroutine_Auto(player_controller.s_instance.ShowInfoText("Mission Completed", false, null));
		yield return new WaitForSeconds(3.0f);
		globals.s_instance.StartCoroutine_Auto(globals.s_instance.CheckAchievementsInGame());
		yield return new WaitForSeconds(2.0f);
		if(BonusManager.s_instance)
			BonusManager.s_instance.StartCoroutine_Auto(BonusManager.s_instance.SpawnMultiBonus(eBonusType.BONUS_BOSS_10, camera_movement.s_camera_pos + camera_movement.s_camera_transform.forward * ((!PlatformUtils.IsLandscape()) ? 100 : 100.0f + camera_movement.s_landscape_z_offset)));
		
		yield return new WaitForSeconds(5.0f);
		if(player_controller.s_instance)
			player_controller.s_instance.StartCoroutine_Auto(player_controller.s_instance.OnLevelWin());
	}
	
	/// <summary>
	/// While disabled, Update returns before the countdown, so the timer pauses rather than runs
	/// out.
	/// </summary>
	public virtual void  SetSpawningEnabled ( bool _spawning_enabled  ){
		m_spawning_enabled = _spawning_enabled;
	}
	
	public virtual void  OnSpawningEnable (){
		SetSpawningEnabled(true);
	}
	
	public virtual void  OnSpawningDisable (){
		SetSpawningEnabled(false);
	}
	
	public virtual void  Main (){}
}
