/*
 * Toggles a special weapon made of several game objects and does not spend a charge. Each
 * activation flips this weapon's bit in the shared flags, refreshes the weapon textures, and calls
 * OnWeaponUpgrade. Index 0 is always switched to match the bit. The other objects are switched
 * only while weapon_upgrade_side_planes is not -1, and the side-plane callbacks hide or show
 * indices 1 and up.
 */
using UnityEngine;

[System.Serializable]
public class PlayerSpecialWeaponTrail : PlayerSpecialWeapon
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
		// Shows every side object, whatever the weapon flag is at the time.
		for (int ix=1; ix<special_weapon_gos.Length; ix++)
			special_weapon_gos [ix].SetActiveRecursively (true);
	}

	public override void ActivateWeapon ()
	{
		PlatformUtils.LockFingerId ();
		PlatformUtils.ClearDoubleTapTimer ();
		
		s_special_weapons_flags = ((s_special_weapons_flags & m_weapon_flag) == 0) ? s_special_weapons_flags | m_weapon_flag : s_special_weapons_flags & ~m_weapon_flag;
		player_controller.s_instance.UpdateSpecialWeaponTextures ();
		player_controller.s_instance.OnWeaponUpgrade ();

		for (int ix = 0; ix < special_weapon_gos.Length; ix++)
			if (ix == 0 || player_controller.s_instance.weapon_upgrade_side_planes != -1)
				special_weapon_gos [ix].SetActiveRecursively (((s_special_weapons_flags & m_weapon_flag) == 0) ? false : true);
	}
}
