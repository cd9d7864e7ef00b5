/*
 * Tracks health for a damageable scene object and plays hit, destruction, burn-out and spawn fade
 * effects on its renderers. OnDamage lowers health and, once it reaches zero within a distance
 * ahead of the camera, calls OnDestroyMy; that swaps materials and meshes, fires explosions,
 * bonuses and notifications, then hands off to MakePhysical, DoAlphaDecline or DoDestruct.
 * MakePhysical turns the object and chosen children into falling rigidbodies. OnSpawn restores the
 * state Awake set up, so a destroyed instance can be reused. Several flags, set and cleared by
 * coroutines, decide which damage and effects are accepted at a given moment.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class destroyable : MonoBehaviour
{
	public Material material_hit;
	public Material material_destroyed;
	public Material material_burned;
	public Material material_spawn;

	public static Color s_color_destroyed = new Color(0.1254902f, 0.1254902f, 0.1254902f, 1);

	/// <summary>
	/// Material the main renderer had at Awake; SetDefaultMaterial puts it back on the renderer and
	/// on every entry of mesh_renderer_list.
	/// </summary>
	private Material m_shared_material;

	public Renderer mesh_renderer;
	public Renderer[] mesh_renderer_list;
	public Mesh mesh_destroyed;

	public Renderer shadow_renderer;

	public float health = 100;
	public bool is_destroyable = true;
	public bool is_vulnerable = true;
	public bool is_plane;
	public bool physical_self;
	public bool physical_childs;
	public bool physic_use_speed;
	public float physic_speed_ratio = 1;
	public bool physic_forward_3ds;
	public float physic_fall_force;
	public float physic_torque_min;
	public float physic_torque_max;
	public float physic_explosion_force;
	public float physic_explosion_upwards;
	public float physic_mass = 1;
	public bool physic_detach_joint;

	public float take_player_health;
	public float collision_take_health;

	public bool explode_on_player_pos;
	public explosion explosion;
	public explosion explosion_damage;
	public eExplosionSetType explosion_type = eExplosionSetType.EXPLOSION_SET_NONE;
	public eExplosionSetType explosion_damage_type = eExplosionSetType.EXPLOSION_SET_NONE;

	public explosion explosion_spawn;

	public float alpha_decline_time;
	public bool alpha_decline_tree;
	public bool alpha_decline_tent;

	/// <summary>
	/// Set once by OnDestroyMy and cleared only by OnSpawn; while set, damage, player contact and
	/// repeated destruction are ignored.
	/// </summary>
	private bool m_destroyed;
	Transform m_transform;
	SplineControllerEx m_spline_controller_ex;
	ai_controller_spline m_ai_controller_spline;
	/// <summary>
	/// Stops MakePhysical from running its body twice per life, for example when DoAlphaDecline
	/// later starts DoDestruct, which calls MakePhysical again.
	/// </summary>
	bool m_is_physical;

	public eBonusType bonus_type = eBonusType.BONUS_NONE;

	attack_spline m_spawner;
	public bool on_spawned_destroyed;

	public bool deactivate_on_destroy;
	public bool deactivate_on_destroy_recursive;
	public GameObject[] reflect_damage_list;
	public GameObject[] on_path_destroy;
	public GameObject[] physical_child_list;
	public bool physical_childs_detach;

	/// <summary>
	/// Working copies of is_vulnerable and is_destroyable, changed at runtime by the OnSet*
	/// messages and SetUndestroyableTime while the public fields stay as configured.
	/// </summary>
	private bool m_vulnerable = true;
	private bool m_destroyable = true;

	public eEnemyType enemy_type = eEnemyType.ET_NONE;

	public destroyed_counter2 notify_destroyed_counter;

	/// <summary>
	/// Live health; can go below zero when the object is too far ahead of the camera to be
	/// destroyed yet.
	/// </summary>
	private float m_health;
	/// <summary>
	/// True during the 0.05 s hit flash, which also throttles damage explosions and hit sounds to
	/// one per flash.
	/// </summary>
	private bool m_inside_material_change;
	/// <summary>
	/// True during the spawn fade-in; OnDamage and OnPlayerTriggerEnter do nothing while it is set.
	/// </summary>
	private bool m_inside_spawn_material_change;

	/// <summary>
	/// Objects further than this past the camera's z take damage but cannot be destroyed; Start
	/// sets the real value.
	/// </summary>
	private float m_destroy_dist = 300;

	public float undestroyable_time;
	private bool m_inside_undestroyable_coroutine;

	private Material m_shared_shadow_material;

	public virtual void Awake()
	{
		if (mesh_renderer)
			m_shared_material = mesh_renderer.sharedMaterial;

		if (shadow_renderer)
			m_shared_shadow_material = shadow_renderer.sharedMaterial;

		m_destroyed = false;
		m_transform = this.transform;

		m_spline_controller_ex = (SplineControllerEx)GetComponent(typeof(SplineControllerEx));
		m_ai_controller_spline = (ai_controller_spline)GetComponent(typeof(ai_controller_spline));

		m_is_physical = false;

		// Objects on layer 10 keep their configured health, all others are scaled by the
		// difficulty ratio: health 100 with ratio 1.5 gives 150.
		m_health = health * ((gameObject.layer != 10) ? globals.s_diff_enemy_health_ratio : 1.0f);

		m_vulnerable = is_vulnerable;
		m_destroyable = is_destroyable;

		if (!explosion)
			explosion = (explosion)GetComponent("explosion");

		// A set type replaces any explosion found above with the ground explosion of that set.
		if (explosion_type != eExplosionSetType.EXPLOSION_SET_NONE)
			explosion = ExplosionSetList.GetExplosionSet(explosion_type).explosion_ground;

		if (explosion_damage_type != eExplosionSetType.EXPLOSION_SET_NONE)
			explosion_damage = ExplosionSetList.GetExplosionSet(explosion_damage_type).explosion_ground;
	}


	// Use this for initialization
	public virtual void Start() {
		if (PlatformUtils.IsLandscape())
			m_destroy_dist = (!is_plane) ? (300 + camera_movement.s_landscape_z_offset) : (150 + camera_movement.s_landscape_z_offset);
		else
			m_destroy_dist = (!is_plane) ? 300 : 150;

		if (undestroyable_time != 0)
			StartCoroutine(SetUndestroyableTime(undestroyable_time));
	}
	
	public virtual void OnDamage(float damage) {
		// Damage is ignored after destruction, while invulnerable and during the spawn fade-in.
		if (m_destroyed || !m_vulnerable || m_inside_spawn_material_change)
			return;

		m_health -= damage;

		// Example: camera z 50 and range 300 means only objects with z below 350 can be destroyed;
		// one further out goes through the hit branch instead and dies on a later hit once in
		// range.
		if (m_health <= 0 && m_destroyable && camera_movement.s_camera_pos.z + m_destroy_dist > m_transform.position.z)
		{
			m_health = 0;
			OnDestroyMy();

			// Sends OnDestroyMy to every component on this object and its children; this component
			// receives it again but returns early because m_destroyed is already set.
			BroadcastMessage("OnDestroyMy", null, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			if (explosion_damage)
			{
				// An inactive damage explosion is replaced by a new instance and the field keeps
				// that instance, so later hits reuse it instead of instantiating again.
				if (!explosion_damage.gameObject.active) {
					explosion_damage = (explosion)Instantiate(explosion_damage,
						(!explode_on_player_pos) ? m_transform.position : player_controller.s_player_pos, Quaternion.identity);
				}

				if (!m_inside_material_change)
					explosion_damage.OnExplosion((!explode_on_player_pos) ? m_transform.position : player_controller.s_player_pos);
			}

			// The hit flash only starts when no flash is running, so a rapid burst of hits gives
			// one flash and one sound per 0.05 s.
			if (material_hit != null && mesh_renderer != null && !m_inside_material_change) {
				StartCoroutine(ChangeHitMaterial());

				if (gui_settings.s_graphic_quality != eGraphicQuality.Q_LOW) {
					ExplosionSetList.s_instance.PlayHitSound();
					ExplosionSetList.s_instance.PlayHitParticle(m_transform);
				}
			}
		}

		// Every listed object gets the same damage amount, including on the hit that destroyed
		// this object.
		if (reflect_damage_list.Length != 0) {
			foreach(GameObject reflection_object in reflect_damage_list)
				reflection_object.SendMessage("OnDamage", damage, SendMessageOptions.DontRequireReceiver);

		}
	}

	public virtual void OnSpawn()
	{
		// Resets everything Awake and earlier destruction changed, including material flags that
		// may have been left set by an interrupted flash or fade.
		m_vulnerable = is_vulnerable;
		m_destroyable = is_destroyable;

		m_health = health * ((gameObject.layer != 10) ? globals.s_diff_enemy_health_ratio : 1.0f);
		m_destroyed = false;
		m_is_physical = false;

		m_inside_material_change = false;
		m_inside_spawn_material_change = false;

		SetDefaultMaterial();
		SetDefaultShadowMaterial();

		if (undestroyable_time != 0)
			StartCoroutine(SetUndestroyableTime(undestroyable_time));

		if (explosion_spawn)
			explosion_spawn.gameObject.SetActiveRecursively(false);
	}

	public virtual void PlayEnterEffect(eAppearEffect _enter_effect) {
		// Only the alpha fade has an effect, and only when a spawn material is assigned; it lasts
		// 3 seconds.
		switch (_enter_effect) {
			case eAppearEffect.AE_ALPHA_FADE:
				if (material_spawn)
					StartCoroutine(DoAlphaFadeIn(3));
				break;
		}
	}

	public virtual void SetSpawner(attack_spline _spawner) {
		m_spawner = _spawner;
	}
	
	/// <summary>
	/// Shows the hit material for 0.05 s; if the object was destroyed in the meantime the destroyed
	/// material is left in place and m_inside_material_change stays set until OnSpawn.
	/// </summary>
	public virtual IEnumerator ChangeHitMaterial()
	{
		m_inside_material_change = true;
		mesh_renderer.sharedMaterial = material_hit;
		if (mesh_renderer_list.Length != 0) {
			foreach(Renderer rnd in mesh_renderer_list) {
				rnd.sharedMaterial = material_hit;
			}
		}

		yield return new WaitForSeconds(0.05f);
		
		if (!m_destroyed)
			SetDefaultMaterial();
	}

	public virtual void ResetChangedDefaultMaterial() {
		if (m_inside_material_change)
			SetDefaultMaterial();
	}

	public virtual void SetDefaultMaterial()
	{
		// Without a main renderer nothing changes and the flag stays as it was; OnDamage never
		// starts a flash in that case.
		if (mesh_renderer)
		{
			mesh_renderer.sharedMaterial = m_shared_material;
			if (mesh_renderer_list.Length != 0) {
				foreach(Renderer rnd in mesh_renderer_list) {
					rnd.sharedMaterial = m_shared_material;
				}
			}

			m_inside_material_change = false;
		}
	}

	public virtual void SetDefaultShadowMaterial() {
		if (shadow_renderer)
			shadow_renderer.sharedMaterial = m_shared_shadow_material;
	}

	/// <summary>
	/// The player loses half of take_player_health, while this object damages itself by the full
	/// collision_take_health through OnDamage.
	/// </summary>
	public virtual void OnPlayerTriggerEnter() {
		if (m_destroyed || m_inside_spawn_material_change)
			return;

		if (take_player_health != 0)
			player_controller.s_instance.OnDamage(take_player_health * 0.5f);

		if (collision_take_health != 0) {
			OnDamage(collision_take_health);
		}
	}

	/// <summary>
	/// Sends OnPathDestroy on to the listed objects, then drops this one into physics.
	/// </summary>
	public virtual void OnPathDestroy()
	{
		foreach(GameObject obj in on_path_destroy)
			obj.SendMessage("OnPathDestroy");

		StartCoroutine(MakePhysical());
	}

	public virtual IEnumerator MakePhysical()
	{
		// Everything happens inside this guard, so a plane that exits early below still counts as
		// physical and will not retry.
		if (!m_is_physical) {
			m_is_physical = true;

			Rigidbody rigid = null;
			bool started_by_player_physical = false;
			if (physical_self)
			{
				// A shared counter lets only every Nth plane fall: with frequency 3 and counter 3,
				// the first two planes bring it to 2 and 1 and stop here, and the third reaches 0,
				// refills to 2 or 3 (integer Random.Range excludes its upper bound) and falls.
				// fall_always refills the counter and always falls.
				if (is_plane) {
					if (m_ai_controller_spline && m_ai_controller_spline.fall_always)
						globals.s_plane_fall_down_cnt = globals.s_plane_fall_down_freq;
					else {
						globals.s_plane_fall_down_cnt--;
						if (globals.s_plane_fall_down_cnt == 0) {
							if (globals.s_plane_fall_down_freq > 1)
								globals.s_plane_fall_down_cnt = globals.s_plane_fall_down_freq + UnityEngine.Random.Range(-1, 1);
							else
								globals.s_plane_fall_down_cnt = globals.s_plane_fall_down_freq;

							if (m_ai_controller_spline)
								m_ai_controller_spline.SetDelayedDestroy();

						} else {
							yield break;
						}
					}
				}

				if (physic_use_speed && m_spline_controller_ex) {
					// Waits for the spline controller's destruct coroutine before detaching; the
					// flag stops the child section below from running it a second time.
					yield return m_spline_controller_ex.StartCoroutine(m_spline_controller_ex.DoDestructPhysical());
					started_by_player_physical = true;
				}

				if (physical_childs_detach)
					m_transform.parent = null;

				if (physic_detach_joint) {
					Joint joint = (Joint)m_transform.GetComponent(typeof(Joint));
					if (joint) {
						// A break force and torque of zero make the joint give way on the next
						// physics step, so the body can fall freely.
						joint.breakForce = 0;
						joint.breakTorque = 0;
					}
				}

				if (physic_use_speed && m_spline_controller_ex)
					m_transform.position += m_spline_controller_ex.GetSpeedVector() * 0.9f * physic_speed_ratio * Time.deltaTime;

				rigid = this.rigidbody;
				if (!rigid)
					rigid = this.gameObject.AddComponent(typeof(UnityEngine.Rigidbody)) as Rigidbody;
					
				rigid.isKinematic = false;
				rigid.useGravity = true;
				rigid.interpolation = RigidbodyInterpolation.Interpolate;

				// Axis used for both torque and velocity projection; physic_forward_3ds switches
				// it to minus the up vector.
				Vector3 torque_vector = (!physic_forward_3ds) ? m_transform.forward : -m_transform.up;
				if (physic_torque_max != 0 && !is_plane)
					rigid.AddTorque(torque_vector * UnityEngine.Random.Range(physic_torque_min, physic_torque_max), ForceMode.Acceleration);

				if (physic_use_speed && m_spline_controller_ex) {
					if (is_plane) {
						// Keeps only the part of the spline speed along the axis; planes subtract
						// the shared fall vector, other objects subtract physic_fall_force
						// straight down.
						rigid.velocity = Vector3.Project(m_spline_controller_ex.GetSpeedVector(), torque_vector) * (0.8f * physic_speed_ratio) - globals.s_plane_fall_down_force_vector;
					} else {
						rigid.velocity = Vector3.Project(m_spline_controller_ex.GetSpeedVector(), torque_vector) * physic_speed_ratio - Vector3.up * physic_fall_force;
					}
				}

				if (physic_explosion_force != 0)
					rigid.AddExplosionForce(physic_explosion_force, m_transform.position, 0, physic_explosion_upwards);

			}

			if (physical_childs) {
				// Covers direct children only, one per frame; their torque uses this object's
				// forward axis.
				foreach (Transform child_transform in m_transform) {
					rigid = child_transform.rigidbody;
					if (!rigid) {
						rigid = child_transform.gameObject.AddComponent(typeof(UnityEngine.Rigidbody)) as Rigidbody;
					}
	
					rigid.isKinematic = false;
					rigid.useGravity = true;
					rigid.interpolation = RigidbodyInterpolation.Interpolate;

					if (physic_torque_max != 0)
						rigid.AddTorque(m_transform.forward * UnityEngine.Random.Range(physic_torque_min, physic_torque_max), ForceMode.Acceleration);

					if (physic_explosion_force != 0)
						rigid.AddExplosionForce(physic_explosion_force, m_transform.position, 0, physic_explosion_upwards);

					yield return 0;
				}
			}

			Vector3 child_velocity = Vector3.zero;
			if (physic_use_speed && m_spline_controller_ex && physical_child_list.Length != 0) {
				if (!started_by_player_physical) {
					yield return m_spline_controller_ex.StartCoroutine(m_spline_controller_ex.DoDestructPhysical());
				}

				// Example: speed magnitude 20, ratio 1, fall force 5 and forward along +z give (0,
				// -5, 20), added to each listed child as an instant velocity change.
				child_velocity = m_spline_controller_ex.GetSpeedVector().magnitude * m_transform.forward * physic_speed_ratio - Vector3.up * physic_fall_force;
			}

			int z = 0;
			while (z < physical_child_list.Length) {
				if (physical_childs_detach)
					physical_child_list[z].transform.parent = null;

				if (physic_detach_joint) {
					Joint joint = (Joint)physical_child_list[z].GetComponent(typeof(Joint));
					if (joint) {
						joint.breakForce = 0;
						joint.breakTorque = 0;
					}
				}

				rigid = physical_child_list[z].rigidbody;
				if (!rigid) {
					rigid = physical_child_list[z].AddComponent(typeof(UnityEngine.Rigidbody)) as Rigidbody;
				}

				rigid.isKinematic = false;
				rigid.useGravity = true;
				rigid.interpolation = RigidbodyInterpolation.Interpolate;
				
				if (physic_torque_max != 0)
					rigid.AddTorque(m_transform.forward * UnityEngine.Random.Range(physic_torque_min, physic_torque_max), ForceMode.Acceleration);
				
				if (physic_use_speed)
					rigid.AddForce(child_velocity, ForceMode.VelocityChange);
				
				if (physic_explosion_force != 0)
					rigid.AddExplosionForce(physic_explosion_force, m_transform.position, 0, physic_explosion_upwards);
				

				// Handles one listed child per frame, spreading rigidbody setup over several
				// frames.
				yield return 0;
				z++;
			}
		}
	}

	public virtual void OnForcedDestroy()
	{
		// Forcing these flags lets OnDestroyMy pass its guard, skipping the camera distance check
		// and any invulnerable or undestroyable state.
		m_health = 0;
		m_vulnerable = true;
		m_destroyable = true;
		OnDestroyMy();
		BroadcastMessage("OnDestroyMy", null, SendMessageOptions.DontRequireReceiver);
	}
	
	public virtual void OnDestroyMy()
	{
		if (m_destroyed || !m_vulnerable || !m_destroyable)
			return;
		
		m_destroyed = true;
		// Clearing this lets a later OnSpawn start a new undestroyable window even while an
		// earlier wait has not finished.
		m_inside_undestroyable_coroutine = false;

		if (enemy_type != eEnemyType.ET_NONE) {
			globals.StatsEnemyKilled(enemy_type);
			// Turrets also add 10 to the player's score.
			if (enemy_type == eEnemyType.ET_TURRET)
				player_controller.s_instance.OnAddScore(10);
		}

		if (on_path_destroy.Length != 0)
		{
			foreach(GameObject obj in on_path_destroy)
				obj.SendMessage("OnPathDestroy");
		}

		if (notify_destroyed_counter)
			notify_destroyed_counter.OnObjectDestroyed();

		if (mesh_renderer)
		{
			if (material_destroyed)
			{
				mesh_renderer.sharedMaterial =  material_destroyed;
				if (mesh_renderer_list.Length != 0) {
					foreach(Renderer rnd in mesh_renderer_list) {
						rnd.sharedMaterial = material_destroyed;
					}
				}
			}
			
			if (mesh_destroyed) {
				MeshFilter mesh_filter = (MeshFilter)mesh_renderer.gameObject.GetComponent(typeof(MeshFilter));
				if (mesh_filter)
					mesh_filter.mesh = mesh_destroyed;
			}

			// When a burn-out time is set, DoAlphaDecline handles deactivation afterwards, so the
			// branch below just starts physics.
			if (alpha_decline_time != 0)
				StartCoroutine(DoAlphaDecline());
		}
		
		if (explosion)
			explosion.OnExplosion((!explode_on_player_pos) ? m_transform.position : player_controller.s_player_pos);

		if (bonus_type != eBonusType.BONUS_NONE)
			bonus.SpawnBonus(bonus_type, m_transform.position);
		
		if (on_spawned_destroyed && m_spawner)
			m_spawner.SpawnedDestroyed(this.gameObject);

		// Deactivation waits for MakePhysical here; with a burn-out time it is deferred until
		// DoAlphaDecline ends.
		if ((deactivate_on_destroy || deactivate_on_destroy_recursive) && alpha_decline_time == 0) {
			StartCoroutine(DoDestruct());
		}
		else
			StartCoroutine(MakePhysical());
	}

	public virtual IEnumerator DoDestruct() {
		// When MakePhysical already ran for this life it returns immediately and deactivation
		// follows at once.
		yield return StartCoroutine(MakePhysical());

		if (deactivate_on_destroy)
			this.gameObject.active = false;
		else if (deactivate_on_destroy_recursive)
			this.gameObject.SetActiveRecursively(false);
	}

	public virtual IEnumerator DoAlphaDecline() {
		float alpha_dec = alpha_decline_time;
		// Trees run for 70% of the time, and because progress is still divided by the full time
		// they start partly faded: time 2 gives 1.4 s remaining and a first value of about 0.3.
		if (alpha_decline_tree)
			alpha_dec *= 0.7f;
		
		float alpha_value = 0;
		while(alpha_dec != 0f) {
			alpha_dec = Mathf.Max(0, alpha_dec - Time.deltaTime);
			alpha_value = 1f - alpha_dec / alpha_decline_time;
			// Reading .material gives this renderer its own material copy, so the cutoff changes
			// do not affect other objects using the shared material.
			mesh_renderer.material.SetFloat( "_Cutoff", alpha_value);

			if (alpha_decline_tree) {
				// The fire cutoff trails the main cutoff; trees and the default case offset and
				// stretch it, tents only offset it.
				mesh_renderer.material.SetFloat("_Fire_Cutoff", Mathf.Clamp((alpha_value - 0.2f) * 1.1f, 0, 1));
			} else if (alpha_decline_tent) {
				mesh_renderer.material.SetFloat("_Fire_Cutoff", Mathf.Clamp((alpha_value - 0.05f),0,1));
			} else {

				mesh_renderer.material.SetFloat("_Fire_Cutoff", Mathf.Clamp((alpha_value - 0.1f) * 1.1f, 0, 1));
				// The lerp clamps, so the tint reaches the dark destroyed colour at half progress
				// and stays there.
				mesh_renderer.material.color = Color.Lerp(Color.white, s_color_destroyed, alpha_value * 2);
			}

			if (mesh_renderer_list.Length != 0) {
				foreach(Renderer rnd in mesh_renderer_list) {
					// The listed renderers share the main renderer's per-object copy, so they fade
					// together.
					rnd.sharedMaterial = mesh_renderer.material;
				}
			}

			yield return 0;
		}

		if (material_burned)
		{
			mesh_renderer.sharedMaterial = material_burned;
			if (mesh_renderer_list.Length != 0) {
				foreach(Renderer rnd in mesh_renderer_list) {
					rnd.sharedMaterial = material_burned;
				}
			}
		}

		if (deactivate_on_destroy || deactivate_on_destroy_recursive)
			StartCoroutine(DoDestruct());
	}

	public virtual IEnumerator DoAlphaFadeIn(float _fadein_time) {
		if (!material_spawn)
			yield break;

		float alpha_dec = _fadein_time;

		m_inside_spawn_material_change = true;
		// The spawn material is shown while _Cutoff falls from 1 to 0, the reverse of
		// DoAlphaDecline.
		mesh_renderer.sharedMaterial = material_spawn;
		if (mesh_renderer_list.Length != 0) {
			foreach(Renderer rnd in mesh_renderer_list) {
				rnd.sharedMaterial = material_spawn;
			}
		}

		if (explosion_spawn) {
		   explosion_spawn.gameObject.SetActiveRecursively(true);
		   explosion_spawn.OnExplosionSelf();
		}

		float alpha_value = 0;
		while(alpha_dec != 0f) {
			alpha_dec = Mathf.Max(0, alpha_dec - Time.deltaTime);
			alpha_value = (alpha_dec / _fadein_time);
			mesh_renderer.material.SetFloat("_Cutoff", alpha_value);
			mesh_renderer.material.SetFloat("_Fire_Cutoff", Mathf.Clamp((alpha_value - 0.1f) * 1.1f, 0, 1));

			if (mesh_renderer_list.Length != 0) {
				foreach(Renderer rnd in mesh_renderer_list) {
					rnd.sharedMaterial = mesh_renderer.material;
				}
			}

			if (shadow_renderer) {
				// The shadow fades in as the object appears: with 3 s and 1.5 s remaining the
				// shadow has half the alpha of its original material.
				float alpha = (1f - alpha_value) * m_shared_shadow_material.color.a;
				Color color = shadow_renderer.material.color;
				color.a = alpha;
				shadow_renderer.material.color = color;
			}

			 yield return 0;
		}

		// Restores the shared materials, replacing the per-object copies used during the fade.
		SetDefaultMaterial();
		SetDefaultShadowMaterial();

		if (explosion_spawn)
			explosion_spawn.gameObject.SetActiveRecursively(false);

		// Cleared last, so damage and player contact stay blocked until the fade has fully
		// finished.
		m_inside_spawn_material_change = false;
	}

	public virtual void SetHealth(float _health) {
		// Applies the same layer-10 exemption from difficulty scaling as Awake, to the given value
		// instead of the configured health.
		m_health = _health * ((gameObject.layer != 10) ? globals.s_diff_enemy_health_ratio : 1.0f);
	}

	public virtual void SetHealthMultiplyer(float _health_mp) {
		// Multiplies the configured health: health 100 with multiplier 2 and ratio 1.5 gives 300.
		m_health = health * _health_mp * ((gameObject.layer != 10) ? globals.s_diff_enemy_health_ratio : 1.0f);
	}

	public virtual void OnSetVulnerable() {
		m_vulnerable = true;
	}

	public virtual void OnSetInvulnerable() {
		m_vulnerable = false;
	}

	public virtual void OnSetDestroyable() {
		m_destroyable = true;
	}

	public virtual void OnSetUndestroyable() {
		m_destroyable = false;
	}

	public virtual IEnumerator SetUndestroyableTime(float _undestroyable_time) {
		// A second call while a window is running is ignored rather than extending it.
		if (m_inside_undestroyable_coroutine)
			yield break;

		m_inside_undestroyable_coroutine = true;
		m_destroyable = false;

		yield return new WaitForSeconds(_undestroyable_time);

		m_destroyable = true;
		m_inside_undestroyable_coroutine = false;
	}

	public virtual bool IsDestroyed() {
		return m_destroyed;
	}

	public virtual void Main()
	{
	}
}
