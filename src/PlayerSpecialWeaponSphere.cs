/*
 * Toggles a special weapon made of several game objects, and does not spend a charge. Each
 * activation flips the weapon's bit in the shared flags, and the objects are then switched to
 * match. Index 0 is always switched. Indices 1 and up are switched only while
 * weapon_upgrade_side_planes is not -1, and the side-plane callbacks hide or show them. Shown side
 * objects copy index 0's local rotation so they stay lined up with it.
 */
using UnityEngine;

[System.Serializable]
public class PlayerSpecialWeaponSphere : PlayerSpecialWeapon
{
	public GameObject[] special_weapon_gos;
	
	public override void InitWeapon ()
	{
		for (int ix=0; ix<special_weapon_gos.Length; ix++)
			special_weapon_gos [ix].SetActiveRecursively (false);
	}
	
	public override void SidePlanesDestroyed ()
	{
		for (int ix=1; ix<special_weapon_gos.Length; ix++)
			special_weapon_gos [ix].SetActiveRecursively (false);
	}

	public override void SidePlanesActivated ()
	{
		for (int ix=1; ix<special_weapon_gos.Length; ix++)
		{
			special_weapon_gos [ix].SetActiveRecursively (true);
			// Copies the main object's local rotation so the side objects start aligned with it.
			special_weapon_gos [ix].transform.localRotation = special_weapon_gos [0].transform.localRotation;
		}
	}

	public override void ActivateWeapon ()
	{
		PlatformUtils.LockFingerId ();
		PlatformUtils.ClearDoubleTapTimer ();
		
		// Flips only this weapon's bit. For example, flags 0b0101 with bit 0b0100 become 0b0001,
		// and the next call brings them back to 0b0101.
		s_special_weapons_flags = ((s_special_weapons_flags & m_weapon_flag) == 0) ? s_special_weapons_flags | m_weapon_flag : s_special_weapons_flags & ~m_weapon_flag;
		player_controller.s_instance.UpdateSpecialWeaponTextures ();
		player_controller.s_instance.OnWeaponUpgrade ();

		for (int ix = 0; ix < special_weapon_gos.Length; ix++)
			if (ix == 0 || player_controller.s_instance.weapon_upgrade_side_planes != -1) {
				special_weapon_gos [ix].SetActiveRecursively (((s_special_weapons_flags & m_weapon_flag) == 0) ? false : true);
				if (ix != 0) special_weapon_gos [ix].transform.localRotation = special_weapon_gos [0].transform.localRotation;
			}
	}
}
