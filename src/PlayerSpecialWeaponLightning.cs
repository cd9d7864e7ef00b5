/*
 * Each activation spends one charge and fires a lightning beam for up to 7 seconds. Every frame it
 * raycasts 200 units along the player's horizontal forward direction and sends damage to every
 * collider it hits. It also points the emitter along that direction. The beam ends early if the
 * active bit is cleared elsewhere, for example by OnLevelWasLoaded. It then stops the sound, hides
 * the effect and clears the bit.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PlayerSpecialWeaponLightning : PlayerSpecialWeapon {
	
	public ParticleEmitter special_weapon_lighting;
	
	public AudioSource lighting_sound;
	
	[System.NonSerialized]
	public static int s_lighting_layer_mask = 4608;
	
	public override void InitWeapon() {
		if (special_weapon_lighting)
			special_weapon_lighting.gameObject.active = false;
	}
	
	public override void ActivateWeapon() {
		StartCoroutine(ActivateLightning());
	}
	
	public IEnumerator ActivateLightning() {
		
		if (!special_weapon_lighting)
			yield break;
		
		PlatformUtils.LockFingerId();
		PlatformUtils.ClearDoubleTapTimer();
		
		// Spends one charge but never goes below zero.
		upgrade = Mathf.Max(0, upgrade - 1);
		
		PlayerSpecialWeapon.s_special_weapons_flags |= m_weapon_flag;
		player_controller.s_instance.UpdateSpecialWeaponTextures();
		
		// The sound starts only when listener volume is nonzero; Stop runs at the end either way.
		if (AudioListener.volume != 0)
			lighting_sound.Play();
		
		Vector3 d;
		
		float timer = 7.0f;
		float timer_w = timer;
		
		special_weapon_lighting.gameObject.active = true;
		special_weapon_lighting.Emit(1);
		
		Transform tr = special_weapon_lighting.transform as Transform;
		
		RaycastHit[] rh_ray;
		int i;
		
		// Ends when the 7 s run out or when another path clears this weapon's bit.
		while (timer_w > 0 && (PlayerSpecialWeapon.s_special_weapons_flags & m_weapon_flag) != 0) {
			timer_w -= Time.deltaTime;
			
			d = player_controller.s_player_transform.forward;
			d.y = 0;
			
			rh_ray = Physics.RaycastAll(player_controller.s_player_transform.position, d.normalized, 200, s_lighting_layer_mask);
			if (rh_ray.Length != 0) {
				globals.s_weapon_type = eStatsWeaponType.SWT_LIGHTNING;
				// Damage is deltaTime × 5, so 5 per second for each collider hit: about 0.083 per
				// frame at 60 fps.
				for (i=0; i<rh_ray.Length; i++)
					rh_ray[i].collider.gameObject.SendMessage("OnDamage", Time.deltaTime * 5.0f, SendMessageOptions.DontRequireReceiver);
				globals.s_weapon_type = eStatsWeaponType.SWT_NONE;
			}
			
			tr.forward = d;
			
			yield return null;
		}
		
		lighting_sound.Stop();
		
		special_weapon_lighting.ClearParticles();
		special_weapon_lighting.gameObject.active = false;
		
		PlayerSpecialWeapon.s_special_weapons_flags &= ~m_weapon_flag;
		player_controller.s_instance.UpdateSpecialWeaponTextures();
	}
}
