/*
 * Base class for the player's special weapons. Each instance owns one bit, 1 << weapon_type, and
 * records it in static masks: the active weapons, the exclusive weapons and the weapons that
 * disable cannons. Subclasses override InitWeapon and ActivateWeapon and set or clear their bit in
 * s_special_weapons_flags. IsActivable, IsCannonEnabled and UpdateGui all read these masks
 * together with upgrade, which counts charges or levels.
 */
using UnityEngine;

[System.Serializable]
public class PlayerSpecialWeapon : MonoBehaviour {
	
	public GUIQuadObj gui_quad_icon;
	public GUIQuadObj gui_quad_counter;
	public GUIQuadObj gui_quad_active_icon;
	public GUIQuadObj gui_quad_xperia_icon;
	public GUIQuadObj gui_quad_xbox_icon;
	public GUITexture gui_mac_icon;
	public GUITexture gui_mac_active_icon;
	
	/// <summary>
	/// A value of -1 marks a weapon not held: CanUpgrade is false and the icon is hidden, except on
	/// standalone for non-toggle weapons. A value of 0 means held but empty.
	/// </summary>
	public int upgrade = -1;
	public int max_upgrade = 5;
	
	public eSpecialWeaponType weapon_type = eSpecialWeaponType.SW_TIMEWARP;
	public eSpecialWeaponType weapon_slot = eSpecialWeaponType.SW_TIMEWARP;
	
	public bool exclusive = true;
	public bool toggle;
	
	public string input_name, game_state_name;
	public bool cannons_enabled = true;
	
	[System.NonSerialized]
	public int m_weapon_flag;
	
	[System.NonSerialized]
	public static int SW_FLAG_TIMEWARP = 1;
	[System.NonSerialized]
	public static int SW_FLAG_ROCKETS = 2;
	[System.NonSerialized]
	public static int SW_FLAG_LIGHTING = 4;
	[System.NonSerialized]
	public static int SW_FLAG_SHIELD = 8;
	[System.NonSerialized]
	public static int SW_FLAG_FLAMETHROWER = 16;
	
	[System.NonSerialized]
	public static int s_special_weapons_flags;
	
	[System.NonSerialized]
	public static int s_cannons_disabled_flags;
	
	[System.NonSerialized]
	public static int s_exclusive_weapons_flags;

	/// <summary>
	/// The active flags persist across scene loads, so each load clears them. The exclusive and
	/// cannon masks stay: each weapon's Awake, which runs before this, has set its bits in them.
	/// </summary>
	new void OnLevelWasLoaded(int level) {
		s_special_weapons_flags = 0;
	}
	
	void Awake() {
		int w = (int)weapon_type;
		// A weapon_type with value 2 gives flag 4.
		m_weapon_flag = 1 << w;
		
		// Awake only ever adds bits to these two static masks.
		if (exclusive)
			s_exclusive_weapons_flags |= m_weapon_flag;
		
		if (!cannons_enabled)
			s_cannons_disabled_flags |= m_weapon_flag;
		
		if (globals.s_max_weapons_upgrade)
			upgrade = max_upgrade;
	}
	
	public virtual void InitWeapon() {
	}
	
	public virtual void ActivateWeapon() {
	}
	
	public virtual void SidePlanesDestroyed() {
	}
	
	public virtual void SidePlanesActivated() {
	}
	
	public bool IsWeaponActive() {
		return (s_special_weapons_flags & m_weapon_flag) != 0;
	}
	
	/// <summary>
	/// True when three things hold: this weapon's bit is clear or it is a toggle, no exclusive
	/// weapon is active or this one is not exclusive, and at least one upgrade remains. For
	/// example, an exclusive weapon cannot start while another exclusive one runs.
	/// </summary>
	public bool IsActivable() {
		// toggle(Plane activators) always activable
		return (((s_special_weapons_flags & m_weapon_flag) == 0 || toggle) 
		&& ((s_special_weapons_flags & s_exclusive_weapons_flags) == 0 || !exclusive) && upgrade > 0) ? true : false;
	}
	
	public void UpdateGui() {
		// Standalone builds dim unavailable icons less than other builds.
		var dim_alpha = PlatformUtils.IsStandalone() ? 0.5f : 0.3f;
		
		// icon and active_icon
		gui_quad_icon.Visible = this.gameObject.active && upgrade != -1;
		
		if (gui_quad_active_icon)
			gui_quad_active_icon.Visible = false;
		
		if (upgrade != -1) {
			// An active toggle weapon swaps to its active icon when one is assigned.
			if ((s_special_weapons_flags & m_weapon_flag) != 0 && toggle && upgrade > 0) {
				if (gui_quad_active_icon) {
					gui_quad_active_icon.Visible = true;
					gui_quad_icon.Visible = false;
				}
			} else {
				// The icon is dimmed when an exclusive weapon runs and this one is exclusive, or
				// when no charge remains.
				gui_quad_icon.Alpha = (s_special_weapons_flags & s_exclusive_weapons_flags) != 0 && exclusive || upgrade < 1 ? dim_alpha : 1.0f;
			}
		} else if (PlatformUtils.IsStandalone() && !toggle) {
			// On standalone, a non-toggle weapon that is not held still shows, dimmed.
			gui_quad_icon.Visible = this.gameObject.active;
			gui_quad_icon.Alpha = dim_alpha;
		}
		
		// counter
		gui_quad_counter.Visible = upgrade > 0 && max_upgrade > 1;
		if (upgrade > 0) {
			// The counter's UV moves 40 units per level: upgrade 3 gives x = 248.
			gui_quad_counter.UV = new Vector2(128 + upgrade * 40.0f, 288.0f);
			gui_quad_counter.Alpha = (s_special_weapons_flags & s_exclusive_weapons_flags) != 0 && exclusive ? dim_alpha : 1.0f;
		}
		
		// The controller button icon follows whichever weapon icon is showing and copies the main
		// icon's alpha.
		if (InputMy.s_controller_type == ControllerType.CT_XPERIA || InputMy.s_controller_type == ControllerType.CT_PS3) {
			if (gui_quad_xperia_icon) {
				gui_quad_xperia_icon.Visible = false;
				
				if (gui_quad_icon.Visible)
					gui_quad_xperia_icon.Visible = true;
				else if (gui_quad_active_icon && gui_quad_active_icon.Visible)
					gui_quad_xperia_icon.Visible = true;
				
				gui_quad_xperia_icon.Alpha = gui_quad_icon.Alpha;
			}
		}
		
		if (InputMy.HasXBoxIcons()) {
			if (gui_quad_xbox_icon) {
				gui_quad_xbox_icon.Visible = false;
				
				if (gui_quad_icon.Visible)
					gui_quad_xbox_icon.Visible = true;
				else if (gui_quad_active_icon && gui_quad_active_icon.Visible)
					gui_quad_xbox_icon.Visible = true;
				
				gui_quad_xbox_icon.Alpha = gui_quad_icon.Alpha;
			}
		}
	}
	
	public void HideGui() {
		gui_quad_icon.Visible = false;
		gui_quad_counter.Visible = false;
		
		if (gui_quad_xperia_icon)
			gui_quad_xperia_icon.Visible = false;
		
		if (gui_quad_xbox_icon)
			gui_quad_xbox_icon.Visible = false;
	}
	
	public void UpgradeWeapon() {
		// Capped at max_upgrade; textures are refreshed only when the value changes.
		if (upgrade < max_upgrade) {
			upgrade++;
			player_controller.s_instance.UpdateSpecialWeaponTextures();
		}
	}
	
	public bool CanUpgrade() {
		return upgrade != -1 && upgrade < max_upgrade;
	}
	
	/// <summary>
	/// Cannons are off while any active weapon has its bit in the cannons-disabled mask.
	/// </summary>
	public static bool IsCannonEnabled() {
		return (PlayerSpecialWeapon.s_special_weapons_flags & PlayerSpecialWeapon.s_cannons_disabled_flags) == 0;
	}
}
