/*
 * Fires one rockets volley: spends one charge, never going below zero, and starts the rockets
 * object's spread cannon fire coroutine.
 */
using UnityEngine;

[System.Serializable]
public class PlayerSpecialWeaponRockets : PlayerSpecialWeapon
{
	public weapons special_weapon_rockets;
	
	public override void ActivateWeapon ()
	{
		if (!special_weapon_rockets) return;

		PlatformUtils.LockFingerId ();
		PlatformUtils.ClearDoubleTapTimer ();
		upgrade = Mathf.Max (0, upgrade - 1);
		// The flag and the rockets object are on only during this call, and both are off again
		// before the weapon textures are refreshed.
		s_special_weapons_flags |= m_weapon_flag;
		special_weapon_rockets.gameObject.active = true;
		special_weapon_rockets.StartCoroutine (special_weapon_rockets.SpreadCannonFire ());
		special_weapon_rockets.gameObject.active = false;
		s_special_weapons_flags &= ~m_weapon_flag;
		player_controller.s_instance.UpdateSpecialWeaponTextures ();
	}
}
