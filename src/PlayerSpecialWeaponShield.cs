/*
 * Runs a timed shield on the current plane model. InitWeapon must run first, because it looks up
 * that model's shield object and hides it. Each activation spends one charge and sets the weapon
 * flag. It then shows the shield for seven seconds and clears the flag at the end.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PlayerSpecialWeaponShield : PlayerSpecialWeapon
{
	public AudioSource shield_sound;
	
	private GameObject m_shield_go;

	public override void InitWeapon ()
	{
		m_shield_go = player_controller.s_instance.plane_models_list [player_controller.s_plane_model_ix].shield;
		if (m_shield_go) m_shield_go.active = false;
	}

	public override void ActivateWeapon ()
	{
		StartCoroutine(ActivateShield());
	}

	public virtual IEnumerator ActivateShield ()
	{
		// With no shield object, the coroutine ends before any charge is spent or flag is set.
		if (!m_shield_go) 
			yield break;

		PlatformUtils.LockFingerId ();
		PlatformUtils.ClearDoubleTapTimer ();
		upgrade = Mathf.Max (0, upgrade - 1);
		s_special_weapons_flags |= m_weapon_flag;
		player_controller.s_instance.UpdateSpecialWeaponTextures ();

		if (AudioListener.volume!=0)
			shield_sound.Play();
		m_shield_go.active = true;

		float special_weapon_len = 7.0f;
		float special_weapon_timer = special_weapon_len;
		float blik_delta_time = 0;
		// During the last 1.1 seconds, visibility flips each time more than 0.1 s has built up, so
		// the shield blinks before it goes away.
		while (special_weapon_timer>0) {
			special_weapon_timer -= Time.deltaTime;

			if (special_weapon_timer < 1.1f) {
				blik_delta_time += Time.deltaTime;
				if (blik_delta_time > 0.1f) {
					blik_delta_time = 0;
					m_shield_go.active = !m_shield_go.active;
				}
			}

			yield return null;
		}

		shield_sound.Stop();
		m_shield_go.active = false;

		s_special_weapons_flags &= ~m_weapon_flag;
		player_controller.s_instance.UpdateSpecialWeaponTextures ();
	}
}
