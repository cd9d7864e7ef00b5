/*
 * Slows game time for four real seconds. It spends a charge, sets the weapon flag, and eases
 * Time.timeScale down to 0.3 and back up again. Alongside it, a second coroutine fades the music
 * out, pauses it, and fades it back in. During the slowdown, bullet speed and fire rate are
 * divided by 0.3 and restored near the end. Both loops make no progress while timeScale is 0,
 * which also keeps them from dividing by it.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PlayerSpecialWeaponTimewarp : PlayerSpecialWeapon
{
	public AudioSource timewarp_sound;
	
	public override void ActivateWeapon ()
	{
		StartCoroutine( ActivateTimeWarp() );
	}
	
	public virtual IEnumerator ActivateTimeWarp()
	{
		PlatformUtils.LockFingerId ();
		PlatformUtils.ClearDoubleTapTimer ();
		upgrade = Mathf.Max (0, upgrade - 1);
		s_special_weapons_flags |= m_weapon_flag;
		player_controller.s_instance.UpdateSpecialWeaponTextures ();

		StartCoroutine(PlayTimeWarpSoundEffects());

		float special_weapon_len = 4.0f;
		float special_weapon_timer = special_weapon_len;
		float min_time_scale = 0.3f;
		weapons active_weapons = player_controller.s_instance.GetActiveWeapons();
		float normal_bullet_speed = active_weapons.bullet_particle.localVelocity.z;
		Vector3 bullet_velocity = active_weapons.bullet_particle.localVelocity;
		// For example, a forward bullet speed of 10 becomes about 33.3 while time is slowed.
		bullet_velocity.z = normal_bullet_speed/min_time_scale;
		active_weapons.bullet_particle.localVelocity = bullet_velocity;

		active_weapons.SetFirerate(active_weapons.cannon_firerate/min_time_scale);
		active_weapons.SetShootDelay(0.2f);
		
		weapons last_active_weapons = active_weapons;
		bool bullet_speed_set_back = false;

		while (special_weapon_timer>0) {
			if (Time.timeScale != 0)
			{
				// First half second: at timer 4.0 the lerp factor is 1 and the scale is 1.0; at
				// timer 3.5 the factor is 0 and the scale is 0.3.
				if (special_weapon_timer > special_weapon_len-0.5f)
					Time.timeScale = Mathf.Lerp (min_time_scale, 1.0f, 2.0f*(special_weapon_timer-special_weapon_len+0.5f));
				else if (special_weapon_timer < 0.5f) {
					// The last half second mirrors the start: at timer 0.5 the scale is 0.3, and
					// at timer 0 it is back to 1.0.
					Time.timeScale = Mathf.Lerp (min_time_scale, 1.0f, 2.0f*(0.5f-special_weapon_timer));

					// Bullet speed, fire rate and shoot delay are restored only once, on the first
					// frame of the ramp back up.
					if (!bullet_speed_set_back)
					{
						bullet_speed_set_back = true;
					
						Vector3 last_bullet_velocity = last_active_weapons.bullet_particle.localVelocity;
						last_bullet_velocity.z = normal_bullet_speed;
						last_active_weapons.bullet_particle.localVelocity = last_bullet_velocity;
						last_active_weapons.SetFirerate(active_weapons.cannon_firerate);
						last_active_weapons.SetShootDelay(active_weapons.first_shoot_delay);
					}
				}

				// Time.deltaTime is scaled, so dividing by timeScale counts real time; the effect
				// therefore lasts four real seconds however slow the game runs.
				special_weapon_timer -= Time.deltaTime / Time.timeScale;
			}

			yield return null;
		}

		// If timeScale is 0 when the effect ends, it is left at 0.
		if (Time.timeScale != 0)
			Time.timeScale = 1.0f;

		s_special_weapons_flags &= ~m_weapon_flag;
		player_controller.s_instance.UpdateSpecialWeaponTextures ();
	}

	public virtual IEnumerator PlayTimeWarpSoundEffects()
	{
		if (AudioListener.volume!=0)
			timewarp_sound.Play();

		float fade_time = 1.0f;
		float new_volume;
		while (fade_time>0) {
			if (Time.timeScale != 0)
			{
				// Over one real second, fade_time falls from 1 to 0, which takes the volume from
				// the stored setting down to 0.
				new_volume = Mathf.Lerp (0, gui_settings.GetMusicVolume (), fade_time);
				gui_settings.s_instance.SetMusicVolume (new_volume);

				fade_time -= Time.deltaTime / Time.timeScale;
			}

			yield return null;
		}
		
		gui_settings.GetMusic ().Pause ();
	
		// WaitForSeconds counts scaled time, so while the game is slowed this pause lasts longer
		// in real seconds.
		yield return new WaitForSeconds(1.0f);

		gui_settings.GetMusic().Play();
		fade_time = 0.5f;
		while (fade_time>0) {
			if (Time.timeScale != 0)
			{
				// Fades back in over half a real second as the factor 2*(0.5-fade_time) rises from
				// 0 to 1.
				new_volume = Mathf.Lerp (0, gui_settings.GetMusicVolume (), 2.0f*(0.5f-fade_time));
				gui_settings.s_instance.SetMusicVolume (new_volume);
				fade_time -= Time.deltaTime / Time.timeScale;
			}
			
			yield return null;
		}
	
		// Lands exactly on the stored setting, since the last loop step may stop short of a factor
		// of 1.
		gui_settings.s_instance.SetMusicVolume (gui_settings.GetMusicVolume ());
	}
}
