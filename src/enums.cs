// Enums shared by several scripts. Where a value is stored in PlayerPrefs, used as an array index
// or as a bit index, its number is fixed here and must not change.

public enum eGameMode { GM_ARCADE = 0, GM_SURVIVE = 1 }

/// <summary>
/// Index into player_controller.special_weapons (7 slots); PlayerSpecialWeapon's flag is 1 << value.
/// </summary>
public enum eSpecialWeaponType { SW_TIMEWARP = 0, SW_ROCKETS = 1, SW_LIGHTING = 2, SW_SHIELD = 3, SW_FLAMETHROWER = 4, SW_SPHERE = 5, SW_TRAIL = 6 }

/// <summary>
/// Index into globals.s_stats_killing_weapon: the special weapon's slot number, 0 being the cannons.
/// </summary>
public enum eStatsWeaponType { SWT_NONE = 0, SWT_ROCKETS = 1, SWT_LIGHTNING = 2, SWT_SHIELD = 3, SWT_FLAMETHROWER = 4, SWT_SPHERE = 5, SWT_TRAIL = 6 }

/// <summary>
/// Index into InputMy.s_special_weapon_input_name and the special weapon slots.
/// </summary>
public enum eWeaponSlotInput { WSI_TIMEWARP = 0, WSI_ROCKET = 1, WSI_WEAPON_1_2 = 2, WSI_SHIELD = 3 }

public enum eBonusType {
	BONUS_NONE, BONUS_COIN, BONUS_HEALTH, BONUS_LIFE, BONUS_WEAPON, BONUS_BOMB, BONUS_RANDOM,
	BONUS_COIN_10, BONUS_COIN_50, BONUS_COIN_100, BONUS_COIN_200, BONUS_POINTS,
	BONUS_SW_ROCKETS, BONUS_SW_TIMEWARP, BONUS_SW_SHIELD, BONUS_SW_LIGHTING, BONUS_BOSS_5, BONUS_BOSS_10
}

/// <summary>
/// gui_settings.s_buttons_layout, stored as "buttons_layout" / "buttons_layout_landscape".
/// </summary>
public enum eButtonLayout { BL_MID = 0, BL_LEFT = 1, BL_LEFT_DOWN = 2, BL_RIGHT = 3, BL_RIGHT_DOWN = 4, BL_LANDSCAPE = 5 }

/// <summary>
/// player_controller.s_controlls_type, stored as "controlls_type"; 0 to 3 are the settings grid,
/// standalone builds start with 4.
/// </summary>
public enum eControllsType { CTRL_TOUCH = 0, CTRL_TILT = 1, CTRL_RELATIVE = 2, CTRL_JOYPAD = 3, CTRL_MOUSE = 4, CTRL_KEYBOARD_OR_JOYSTICK = 5 }

/// <summary>
/// gui_settings.s_quality, stored as "graphic_quality_new".
/// </summary>
public enum eQuality { QUALITY_LOW = 0, QUALITY_NORMAL = 1 }

/// <summary>
/// The values of gui_settings.s_graphic_quality, which is a plain int.
/// </summary>
public static class eGraphicQuality { public const int Q_LOW = 0; }

/// <summary>
/// Bit index of a placement in AdsUtils.s_ads_interstirial_places_flags.
/// </summary>
public enum AdPlaceType { APT_MAIN_MENU = 0, APT_PAUSE_MENU = 1, APT_GAME_OVER = 2, APT_VICTORY = 3 }

/// <summary>
/// Stored by GameplaySurvival as a number; the weapons that are not turrets come before Turret.
/// </summary>
public enum EnemyWeaponType { EWT_DEFAULT = 0, EWT_DOUBLE = 1, EWT_TRIPLE = 2, Turret = 3 }

public enum ControllerType { CT_NONE, CT_GENERIC, CT_XBOX360, CT_PS3, CT_XPERIA, CT_MOGA }

public enum AxisType { AT_HORIZONTAL, AT_VERTICAL }

public enum eEnemyType { ET_NONE, ET_FORMATION, ET_HINDENBURG, ET_TURRET }

public enum eExplosionSetType { EXPLOSION_SET_NONE, EXPLOSION_SET_SMALL, EXPLOSION_SET_MEDIUM, EXPLOSION_SET_BIG }

public enum eAppearEffect { AE_NONE, AE_ALPHA_FADE }

public enum eDogFightType { DFT_NONE }

public enum eBulletType { BULLET_NONE }

public enum eTextAlign { TA_LEFT, TA_CENTER }

public enum eMenuType {
	MENU_MAINMENU, MENU_CONTINUE, MENU_MISSION_SELECT, MENU_SCORE, MENU_ACHIEVEMENTS, MENU_SETTINGS, MENU_ENTER_SCORE,
	MENU_HELP, MENU_FULL_VERSION_INFO, MENU_ONLINE_SCORE, MENU_CHANGE_NAME_ONLINE, MENU_DEBUG, MENU_TUTORIAL
}

public enum eSettingsMenuType { SMT_MAIN, SMT_CALIBRATION, SMT_BUTTON_LAYOUT, SMT_QUALITY }
