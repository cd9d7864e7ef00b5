/*
 * Drives the player's aircraft as a Unity MonoBehaviour: it reads one of several control schemes,
 * moves the plane relative to the scrolling camera, and manages weapons, damage, lives, the HUD
 * and saved checkpoints. Awake collects weapon tiers from three child hierarchies and special
 * weapons into arrays indexed by type and by slot, and sets screen-dependent bounds. Start
 * attaches the camera, loads or starts a checkpoint and lays out the HUD; UpdateGuiPositions must
 * run before the button layout because it sets m_gui_shift_x. Each Update turns input into a
 * screen-space target m_screen_pos, raycasts it onto the player's height plane to get a clamped
 * velocity, and places the plane relative to the camera. Many static fields expose player state to
 * other code through s_instance, and HUD changes only set m_gui_need_update so the GUI mesh is
 * rebuilt at most once per frame.
 */
using Boo.Lang.Runtime;
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class player_controller : MonoBehaviour
{
	/// <summary>
	/// Starts as Application.loadedLevel in Awake. At level end SaveCheckpointStatic increments it
	/// and wraps it back to globals.s_first_mission_level_ix once it passes the last mission.
	/// </summary>
	[NonSerialized]
	public static int s_level_ix;

	/// <summary>
	/// Index into plane_models_list used by UpdatePlaneModel and StartPositionLerp. Neither checks
	/// its range, so it must be a valid index of that list.
	/// </summary>
	[NonSerialized]
	public static int s_plane_model_ix;

	[NonSerialized]
	public static GameObject s_gui_pause_menu;

	/// <summary>
	/// The player's world y. Update writes it every frame and also copies it into
	/// s_player_plane.distance.
	/// </summary>
	[NonSerialized]
	public static float s_player_height;

	/// <summary>
	/// Its normal is -up and its distance is the player height h, so it holds the points where -y +
	/// h = 0, which is the horizontal plane y = h through the player.
	/// </summary>
	[NonSerialized]
	public static Plane s_player_plane;

	[NonSerialized]
	public static int s_player_score;

	[NonSerialized]
	public static int s_player_coins;

	/// <summary>
	/// Set together with Time.timeScale by Awake, WorldPause, OnGameOver and OnLevelWin. While it
	/// is true, Update skips all gameplay and LateUpdate skips enemy updates.
	/// </summary>
	[NonSerialized]
	public static bool s_paused;

	[NonSerialized]
	public static Transform s_player_transform;

	[NonSerialized]
	public static Collider s_player_collider;

	[NonSerialized]
	public static GameObject s_player;

	/// <summary>
	/// Vertical offset added to the camera y to place the player. It starts as start y minus camera
	/// start y, and the lerp block in Update blends it between the s_lerp_*_player_cam_offset_y
	/// values.
	/// </summary>
	[NonSerialized]
	public static float s_player_cam_offset_y;

	[NonSerialized]
	public static float s_start_player_cam_offset_y;

	/// <summary>
	/// Lateral camera pan in world units. It is added to the camera x each frame and is limited to
	/// plus or minus camera_out_death_zone. The player's own x does not include it in the
	/// non-spline case.
	/// </summary>
	[NonSerialized]
	public static float s_cam_rel_pos_x;

	/// <summary>
	/// A blend in Update runs only while both this and s_lerp_timer are non-zero. Awake sets both
	/// to 0, so no blend runs until a length and a timer are assigned.
	/// </summary>
	[NonSerialized]
	public static float s_lerp_len;

	/// <summary>
	/// Counted down by Time.deltaTime in Update and floored at 0. When it reaches 0 the roll
	/// accumulators are reset and normal banking resumes.
	/// </summary>
	[NonSerialized]
	public static float s_lerp_timer;

	[NonSerialized]
	public static Vector3 s_lerp_start_player_pos;

	[NonSerialized]
	public static Quaternion s_lerp_start_player_rot;

	/// <summary>
	/// Camera pose the blend starts from. Update lerps toward it with a weight that falls from 1 to
	/// 0, so the camera begins at this pose and eases back to its normal path.
	/// </summary>
	[NonSerialized]
	public static Vector3 s_lerp_start_cam_pos;

	[NonSerialized]
	public static Quaternion s_lerp_start_cam_rot;

	[NonSerialized]
	public static float s_lerp_start_player_cam_offset_y;

	/// <summary>
	/// Offset value reached when s_lerp_timer hits 0. The start value is the one used at full
	/// weight.
	/// </summary>
	[NonSerialized]
	public static float s_lerp_end_player_cam_offset_y;

	/// <summary>
	/// Set in Awake to the most recent instance. The static methods SaveCheckpointStatic and
	/// WorldPause dereference it, so they need an instance to exist.
	/// </summary>
	[NonSerialized]
	public static player_controller s_instance;

	[NonSerialized]
	public static bool s_fps_visible;

	[NonSerialized]
	public static float s_min_touch_pos_y;

	[NonSerialized]
	private static Vector3 s_shadow_pos;

	/// <summary>
	/// Cap on lives used by the life bonus and by the shop's lives slot.
	/// </summary>
	[NonSerialized]
	public static int s_max_lifes_cnt = 4;

	[NonSerialized]
	public static int s_max_sw_upgrade = 5;

	/// <summary>
	/// Captured from the camera in Start. Play-time readouts measure the distance travelled along z
	/// from this point, and one blend branch returns the camera to this x and y.
	/// </summary>
	[NonSerialized]
	public static Vector3 cam_start_position = Vector3.zero;

	[NonSerialized]
	public static Quaternion cam_start_rotation = Quaternion.identity;

	/// <summary>
	/// The control scheme chosen in the settings, stored as an int cast of eControllsType.
	/// m_use_controlls_type can switch away from it automatically and returns to it when a touch is
	/// active.
	/// </summary>
	[NonSerialized]
	public static int s_controlls_type = 0;

	/// <summary>
	/// Accelerometer y reading treated as neutral tilt. Forward tilt input is measured as
	/// acceleration.y minus this value.
	/// </summary>
	[NonSerialized]
	private static float s_controlls_zero_pos = -0.5f;

	[NonSerialized]
	private static float s_controlls_sensitivity = 0.35f;

	/// <summary>
	/// Static initialisers run in textual order, so these gains must stay below
	/// s_controlls_zero_pos and s_controlls_sensitivity. With the defaults -0.5 and 0.35 this gives
	/// 1 / min(0.35, 0.5) ≈ 2.857.
	/// </summary>
	[NonSerialized]
	private static float s_acc_sens_min_y = 1f / Mathf.Min(s_controlls_sensitivity, 1f + s_controlls_zero_pos);

	/// <summary>
	/// With the defaults, 1 / min(0.35, 0.3 + 0.5) ≈ 2.857. The 0.3 bound limits the gain for
	/// tilting toward the positive side.
	/// </summary>
	[NonSerialized]
	private static float s_acc_sens_max_y = 1f / Mathf.Min(s_controlls_sensitivity, 0.3f - s_controlls_zero_pos);

	/// <summary>
	/// Horizontal gain applied after the dead zone is removed. With 0.35 it is ≈2.857, so about
	/// 0.35 of tilt beyond the dead zone gives full input.
	/// </summary>
	[NonSerialized]
	private static float s_acc_sens_x = 1f / s_controlls_sensitivity;

	/// <summary>
	/// Accelerometer readings smaller than this are ignored. Larger readings have it subtracted, so
	/// input starts from zero just past the dead zone rather than jumping.
	/// </summary>
	[NonSerialized]
	public static float s_acc_death_zone_x = 0.028f;

	[NonSerialized]
	public static float s_acc_death_zone_y = 0.028f;

	/// <summary>
	/// Player world position computed at the end of each Update from the camera position,
	/// s_player_cam_offset_y and m_rel_pos.
	/// </summary>
	[NonSerialized]
	public static Vector3 s_player_pos = Vector3.zero;

	[NonSerialized]
	public static float s_lerp_start_fov = 60f;

	[NonSerialized]
	public static float s_lerp_end_fov = 60f;

	/// <summary>
	/// Rotation added to the plane's local Euler angles for loops: x eases toward -180 under strong
	/// backward speed and back to 0 otherwise. z is wrapped into -180..180.
	/// </summary>
	[NonSerialized]
	public static Vector3 s_local_roll = Vector3.zero;

	/// <summary>
	/// Roll target set to plus or minus 360 on a hard sideways move. It is reset to 0 once the
	/// current roll is within 180 of it.
	/// </summary>
	[NonSerialized]
	public static Vector3 s_local_roll_dest = Vector3.zero;

	/// <summary>
	/// Banking accumulator driven by velocity, clamped to plus or minus tiltAngle on z and plus or
	/// minus a quarter of it on x. It is added to s_local_roll to give the plane's local angles.
	/// </summary>
	[NonSerialized]
	public static Vector3 s_local_roll_2 = Vector3.zero;

	/// <summary>
	/// Screen-pixel bounds for m_screen_pos. Awake overwrites these from the actual screen size and
	/// orientation.
	/// </summary>
	[NonSerialized]
	public static float s_max_touch_pos_x = 310f;

	[NonSerialized]
	public static float s_max_touch_pos_y = 390f;

	[NonSerialized]
	public static float s_min_touch_pos_x = 10f;

	/// <summary>
	/// While m_screen_pos.x is above this value or below s_screen_camera_zone_min, the camera pans
	/// sideways. Awake sets both from the screen size.
	/// </summary>
	[NonSerialized]
	public static float s_screen_camera_zone_max = 250f;

	[NonSerialized]
	public static float s_screen_camera_zone_min = 70f;

	[NonSerialized]
	public static float s_player_hit_radius = 6f;

	[NonSerialized]
	public static float s_player_hit_radius_small = 4.4f;

	/// <summary>
	/// Squared hit radius, 6 × 6 = 36 by default. OnSetSmallCollider and OnSetNormalCollider switch
	/// it between 4.4² and 6².
	/// </summary>
	[NonSerialized]
	public static float s_player_hit_radius_sq = s_player_hit_radius * s_player_hit_radius;

	/// <summary>
	/// Scheme actually used this frame. It is static, so SetControllsType and WorldPause can reach
	/// it without an instance.
	/// </summary>
	[NonSerialized]
	private static eControllsType m_use_controlls_type = eControllsType.CTRL_TOUCH;

	public float smooth;

	/// <summary>
	/// Largest bank angle in degrees, reached at full sideways speed. Forward pitch uses half of
	/// it.
	/// </summary>
	public float tiltAngle;

	public float delta_x;

	public float delta_z;

	/// <summary>
	/// Ranges 0..100. Reaching 0 costs a life and resets it to 100 unless the player is dead.
	/// </summary>
	public float health;

	public GameObject particle_explosion;

	public eExplosionSetType explosion_type;

	public GUIQuadObj gui_health_bar;

	public GUIQuadObj gui_bomb_reload_bar;

	public GUIQuadObj gui_bomb_reload_bar_dark;

	public GUIQuadObj gui_bomb_btn;

	public GUIQuadObj gui_background_1;

	public GUIQuadObj gui_background_2;

	public GUIQuadObj gui_background_3;

	public GUIQuadObj gui_background_4;

	public GUIQuadObj gui_background_5;

	public GUITexture gui_background_wide_left;

	public GUITexture gui_background_wide_right;

	public GUIText gui_score;

	public GUIText gui_coins;

	public GUIText gui_fps;

	public GUITexture gui_cursor;

	public GUITexture gui_sw_selection_bg;

	public GUIQuadObj gui_lifes;

	public GUIText gui_info_text;

	public GUITexture gui_info_texture;

	public GUITexture gui_info_icon;

	public GUITexture gui_pause_texture;

	public GameObject gui_pause_menu;

	public GUIQuadMgr gui_manager;

	/// <summary>
	/// Per-axis velocity limit applied after the target offset is turned into a velocity.
	/// </summary>
	public float max_speed;

	/// <summary>
	/// Screen pixels per second at full tilt or keyboard input. Awake scales it by screen height /
	/// 480, so 800 becomes 1600 on a 960-pixel-high screen.
	/// </summary>
	public float acceleration_tilt;

	public float acceleration_joypad;

	public float camera_speed_touch;

	public float camera_speed_relative;

	public float camera_speed_tilt;

	public float camera_speed_joypad;

	public float camera_death_zone;

	/// <summary>
	/// Largest lateral camera pan. Panning softens once it passes half of this value and stops at
	/// the full value.
	/// </summary>
	public float camera_out_death_zone;

	public PlayerPlaneModel[] plane_models_list;

	private Material m_material_hit;

	/// <summary>
	/// Index into weapons_list for the main gun. It is lowered by one on each lost life, but not
	/// below 0.
	/// </summary>
	public int weapon_upgrade;

	/// <summary>
	/// Index into weapons_2_list for the bomb weapon. It never goes below 0 through damage.
	/// </summary>
	public int weapon_upgrade_2;

	/// <summary>
	/// Index into weapons_3_list, where -1 means no third weapon. The turret and side plane levels
	/// below use -1 for "off" the same way.
	/// </summary>
	public int weapon_upgrade_3;

	public int weapon_upgrade_turret;

	public int weapon_upgrade_side_planes;

	public int lifes_cnt;

	public int start_coins;

	public int start_coins_survival;

	public Joystick_2 joystick_scr;

	/// <summary>
	/// Its x and z offset the shadow from the player, while its y is used as the shadow's absolute
	/// height.
	/// </summary>
	public Vector3 shadow_offset;

	public SidePlane side_plane_left;

	public SidePlane side_plane_right;

	public GameObject turret_player;

	/// <summary>
	/// Width in pixels of the screen margin that drives camera panning. For some portrait screens
	/// Awake rescales it.
	/// </summary>
	public float screen_pos_camera_zone;

	/// <summary>
	/// Each child of these three objects must carry a weapons component. Child order becomes the
	/// tier order, so child index equals the upgrade level.
	/// </summary>
	public GameObject player_weapons1;

	public GameObject player_weapons2;

	public GameObject player_weapons3;

	public PlayerSpecialWeapon[] special_weapons_list;

	[NonSerialized]
	public PlayerSpecialWeapon[] special_weapons;

	[NonSerialized]
	public PlayerSpecialWeapon[] special_weapons_slots;

	private Camera m_camera;

	private Vector3 moveDirection;

	private Vector3 input_dir;

	private Vector3 move_speed;

	private bool grounded;

	private float roll;

	private Vector3 start_position;

	private bool alive;

	private float death_timer;

	private float frames_time;

	private int frames_cnt;

	private weapons[] weapons_list;

	private weapons[] weapons_2_list;

	private weapons[] weapons_3_list;

	private weapons active_weapons;

	private weapons active_weapons_2;

	private weapons active_weapons_3;

	private float cam_roll;

	private float cam_side_speed;

	private float tiltAroundZ;

	/// <summary>
	/// Player offset from the camera, measured in the camera's yaw frame. The velocity from the
	/// raycast integrates into it each frame.
	/// </summary>
	private Vector3 m_rel_pos;

	private Transform m_transform;

	private Transform m_cam_transform;

	private Renderer m_plane_renderer;

	private bool m_inside_material_change;

	private Material m_shared_material;

	private bool m_invulnerable;

	/// <summary>
	/// Gain from the world distance to the target into a velocity. At 10, a target 1 unit away
	/// gives a speed of 10 before clamping. It is 0 right after a respawn and ramps back to 10 in
	/// ProcessAfterDeath.
	/// </summary>
	private float m_move_speed_ratio;

	/// <summary>
	/// Target point in screen pixels. Every control scheme writes it, and the plane is steered
	/// toward the world point under it.
	/// </summary>
	private Vector3 m_screen_pos;

	/// <summary>
	/// Anchor for relative touch control: target = anchor + sensitivity × finger position.
	/// </summary>
	private Vector3 m_rel_screen_start_pos;

	/// <summary>
	/// Set by HUD changes. Update and the paused path call gui_manager.DoMeshUpdate once and then
	/// clear it.
	/// </summary>
	private bool m_gui_need_update;

	private bool m_controls_enabled;

	private float m_controlls_camera_speed;

	private explosion m_explosion_killed;

	private Transform m_plane_transform;

	private Transform plane_shadow;

	/// <summary>
	/// Horizontal HUD shift computed in UpdateGuiPositions from the screen aspect. It is added to
	/// or subtracted from many HUD positions.
	/// </summary>
	private int m_gui_shift_x;

	/// <summary>
	/// Pixels added above the finger so the plane is not hidden under it. It is chosen per device
	/// in Awake and scaled by gui_settings.s_touch_offset_ratio.
	/// </summary>
	private float m_finger_touch_offset_y;

	private Vector2 m_cursor_pos;

	private bool m_sw_selection_visible;

	/// <summary>
	/// Slot chosen in the special-weapon selection wheel, where -1 means none.
	/// </summary>
	private int m_sw_selected_weapon_ix;

	/// <summary>
	/// Mouse position used to detect real mouse movement. It is refreshed whenever touch or key
	/// input is in use, so a stale reference does not switch the scheme to mouse.
	/// </summary>
	private Vector2 m_prev_mouse_pos;

	[NonSerialized]
	public static int s_stats_weapon_upgrade;

	[NonSerialized]
	public static int s_stats_weapon_upgrade_2;

	[NonSerialized]
	public static int s_stats_weapon_upgrade_3;

	[NonSerialized]
	public static int s_stats_weapon_upgrade_turret;

	[NonSerialized]
	public static int s_stats_weapon_upgrade_side_planes;

	[NonSerialized]
	public static int s_stats_lifes;

	[NonSerialized]
	public static int s_stats_weapon_upgrade_TIMEWARP;

	[NonSerialized]
	public static int s_stats_weapon_upgrade_SHIELD;

	[NonSerialized]
	public static int s_stats_weapon_upgrade_LIGHTING;

	[NonSerialized]
	public static int s_stats_weapon_upgrade_ROCKETS;

	[NonSerialized]
	public static int s_stats_coins;

	/// <summary>
	/// Set while ShowBombReloadBar's flash is pending. A later call clears it, which cancels the
	/// remaining steps of the earlier flash.
	/// </summary>
	private bool m_inside_bomb_reload_cr;

	/// <summary>
	/// Sets default values. Unity then overwrites serialized public fields with the values saved in
	/// the scene. The two special weapon arrays have 7 entries each, so every weapon_type and
	/// weapon_slot value must be below 7.
	/// </summary>
	public player_controller()
	{
		this.smooth = 2f;
		this.tiltAngle = 30f;
		this.delta_x = 20f;
		this.delta_z = 30f;
		this.health = 100f;
		this.explosion_type = eExplosionSetType.EXPLOSION_SET_NONE;
		this.max_speed = 20f;
		this.acceleration_tilt = 800f;
		this.acceleration_joypad = 400f;
		this.camera_speed_touch = 150f;
		this.camera_speed_relative = 150f;
		this.camera_speed_tilt = 75f;
		this.camera_speed_joypad = 75f;
		this.camera_death_zone = 10f;
		this.camera_out_death_zone = 100f;
		this.weapon_upgrade_3 = -1;
		this.weapon_upgrade_turret = -1;
		this.weapon_upgrade_side_planes = -1;
		this.lifes_cnt = 3;
		this.start_coins_survival = 1000;
		this.shadow_offset = Vector3.zero;
		this.screen_pos_camera_zone = 100f;
		this.special_weapons = new PlayerSpecialWeapon[7];
		this.special_weapons_slots = new PlayerSpecialWeapon[7];
		this.moveDirection = Vector3.zero;
		this.input_dir = Vector3.zero;
		this.move_speed = Vector3.zero;
		this.grounded = true;
		this.start_position = Vector3.zero;
		this.alive = true;
		this.m_rel_pos = Vector3.zero;
		this.m_move_speed_ratio = 10f;
		this.m_screen_pos = Vector3.zero;
		this.m_rel_screen_start_pos = Vector3.zero;
		this.m_controls_enabled = true;
		this.m_controlls_camera_speed = 50f;
		this.m_finger_touch_offset_y = 56f;
		this.m_cursor_pos = Vector2.zero;
		this.m_sw_selected_weapon_ix = -1;
		this.m_prev_mouse_pos = Vector2.zero;
	}

	public virtual void Awake()
	{
		// Outside debug builds the FPS label is disabled and dropped, and later code checks
		// gui_fps for null before using it.
		if (!globals.s_debug && gui_fps != null)
		{
			gui_fps.enabled = false;
			gui_fps = null;
		}
		s_instance = this;
		// The game starts frozen, with timeScale 0, when the main menu is initialised or the debug
		// flag is set, and runs at normal speed otherwise.
		if (gui_main_menu.s_initialized || globals.s_debug_show_plane_select_always)
		{
			s_paused = true;
			Time.timeScale = 0f;
		}
		else
		{
			s_paused = false;
			Time.timeScale = 1f;
		}
		m_transform = base.transform;
		start_position = m_transform.position;
		s_player_height = start_position.y;
		s_player_plane.distance = s_player_height;
		s_player_plane.normal = -Vector3.up;
		s_player_transform = m_transform;
		// First collider found on this object or its children, published for other code through
		// the static field.
		s_player_collider = (Collider)GetComponentInChildren(typeof(Collider));
		s_cam_rel_pos_x = 0f;
		s_lerp_len = 0f;
		s_lerp_timer = 0f;
		s_player = base.gameObject;
		s_gui_pause_menu = gui_pause_menu;
		// Builds the tier arrays in child order. The runtime enumerator coerces each item to
		// Transform. A child without a weapons component leaves a null entry, which
		// OnWeaponUpgrade would then use.
		weapons_list = new weapons[player_weapons1.transform.childCount];
		int child_ix = 0;
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(player_weapons1.transform);
		while (enumerator.MoveNext())
		{
			object item = enumerator.Current;
			if (!(item is Transform))
			{
				item = RuntimeServices.Coerce(item, typeof(Transform));
			}
			Transform child = (Transform)item;
			weapons_list[child_ix] = (weapons)child.gameObject.GetComponent(typeof(weapons));
			UnityRuntimeServices.Update(enumerator, child);
			child_ix++;
		}
		weapons_2_list = new weapons[player_weapons2.transform.childCount];
		child_ix = 0;
		IEnumerator enumerator2 = UnityRuntimeServices.GetEnumerator(player_weapons2.transform);
		while (enumerator2.MoveNext())
		{
			object item = enumerator2.Current;
			if (!(item is Transform))
			{
				item = RuntimeServices.Coerce(item, typeof(Transform));
			}
			Transform child = (Transform)item;
			weapons_2_list[child_ix] = (weapons)child.gameObject.GetComponent(typeof(weapons));
			UnityRuntimeServices.Update(enumerator2, child);
			child_ix++;
		}
		weapons_3_list = new weapons[player_weapons3.transform.childCount];
		child_ix = 0;
		IEnumerator enumerator3 = UnityRuntimeServices.GetEnumerator(player_weapons3.transform);
		while (enumerator3.MoveNext())
		{
			object item = enumerator3.Current;
			if (!(item is Transform))
			{
				item = RuntimeServices.Coerce(item, typeof(Transform));
			}
			Transform child = (Transform)item;
			weapons_3_list[child_ix] = (weapons)child.gameObject.GetComponent(typeof(weapons));
			UnityRuntimeServices.Update(enumerator3, child);
			child_ix++;
		}
		s_level_ix = Application.loadedLevel;
		s_player_score = 0;
		// Arcade mode uses start_coins. Other modes use start_coins_survival (default 1000) for
		// level index 6 and above, and 1200 below it. OnLoadCheckpoint may replace this
		// afterwards.
		s_player_coins = ((!globals.IsArcade()) ? ((s_level_ix >= 6) ? start_coins_survival : 1200) : start_coins);
		// With the debug full-upgrade flag the player gets at least 1000 coins and side plane
		// level 1.
		if (globals.s_max_weapons_upgrade)
		{
			if (s_player_coins < 1000)
			{
				s_player_coins = 1000;
			}
			weapon_upgrade_side_planes = 1;
		}
		// Landscape keeps the target inside 3..97% of the width and below 95% of the height. For
		// 1024×768 that is x from 30.72 to 993.28 and y up to 729.6.
		if (PlatformUtils.IsLandscape())
		{
			s_max_touch_pos_x = PlatformUtils.GetScreenWidth() * 0.97f;
			s_min_touch_pos_x = PlatformUtils.GetScreenWidth() * 0.03f;
			s_max_touch_pos_y = PlatformUtils.GetScreenHeight() * 0.95f;
		}
		else
		{
			s_min_touch_pos_x = 10f;
			s_max_touch_pos_x = (float)PlatformUtils.GetScreenWidth() - 10f;
			// Portrait uses a 10-pixel side margin and a top margin of 70 pixels scaled by height
			// / 480. For 320×480 that gives x from 10 to 310 and y up to 410.
			s_max_touch_pos_y = (float)PlatformUtils.GetScreenHeight() - 70f * (float)PlatformUtils.GetScreenHeight() / 480f;
		}
		this.acceleration_tilt *= (float)PlatformUtils.GetScreenHeight() / 480f;
		this.acceleration_joypad *= (float)PlatformUtils.GetScreenHeight() / 480f;
		// On iPad or in landscape the zone spans the full width. Since the target is clamped
		// inside the touch bounds set above, which lie within 0..width, the panning branches in
		// Update do not fire there.
		if (PlatformUtils.IsiPad() || PlatformUtils.IsLandscape())
		{
			s_screen_camera_zone_max = (float)PlatformUtils.GetScreenWidth();
			s_screen_camera_zone_min = 0f;
		}
		else
		{
			// Tall portrait screens get a wider pan margin. For 640×1136, h / w = 1.775, so the
			// ratio is 1 + 1.8 × 0.275 ≈ 1.495 and the zone is 1.495 × 640 × 100 / 320 ≈ 299
			// pixels. That gives zone max ≈ 341 and min ≈ 299. For 320×480 the ratio is 1 and the
			// zone is 100.
			float camera_zone_ratio = 1f + 1.8f * Mathf.Max((float)PlatformUtils.GetScreenHeight() * 1f / (float)PlatformUtils.GetScreenWidth() - 1.5f, 0f);
			screen_pos_camera_zone = camera_zone_ratio * (float)PlatformUtils.GetScreenWidth() * screen_pos_camera_zone / 320f;
			s_screen_camera_zone_max = (float)PlatformUtils.GetScreenWidth() - screen_pos_camera_zone;
			s_screen_camera_zone_min = screen_pos_camera_zone;
			camera_out_death_zone *= camera_zone_ratio;
		}
		// Finger offset per device: 56 pixels scaled by height / 1024 or height / 480, 10% of the
		// height, or nothing on other platforms.
		if (PlatformUtils.IsiPad())
		{
			m_finger_touch_offset_y = 56f * (float)PlatformUtils.GetScreenHeight() / 1024f;
		}
		else if (PlatformUtils.IsIPhone())
		{
			m_finger_touch_offset_y = 56f * (float)PlatformUtils.GetScreenHeight() / 480f;
		}
		else if (PlatformUtils.IsAndroid())
		{
			m_finger_touch_offset_y = (float)PlatformUtils.GetScreenHeight() * 0.1f;
		}
		else
		{
			m_finger_touch_offset_y = 0f;
		}
		if (explosion_type != eExplosionSetType.EXPLOSION_SET_NONE)
		{
			m_explosion_killed = ExplosionSetList.GetExplosionSet(explosion_type).explosion_air;
		}
		// Each configured special weapon is stored by its type. Only the first one listed for a
		// given slot takes that slot.
		for (int i = 0; i < this.special_weapons_list.Length; i++)
		{
			PlayerSpecialWeapon playerSpecialWeapon = this.special_weapons_list[i];
			this.special_weapons[(int)playerSpecialWeapon.weapon_type] = playerSpecialWeapon;
			if (this.special_weapons_slots[(int)playerSpecialWeapon.weapon_slot] == null)
			{
				this.special_weapons_slots[(int)playerSpecialWeapon.weapon_slot] = playerSpecialWeapon;
			}
		}
		// Plane-specific special weapons replace the type entry. Their slot is assigned only in
		// UpdatePlaneModel, and only for the selected plane.
		for (int i = 0; i < this.plane_models_list.Length; i++)
		{
			if (this.plane_models_list[i].player_special_weapon != null)
			{
				this.special_weapons[(int)this.plane_models_list[i].player_special_weapon.weapon_type] = this.plane_models_list[i].player_special_weapon;
			}
		}
	}

	public virtual void Start()
	{
		// camera_movement must have set s_camera_transform before this Start runs. Start also
		// needs Awake's start_position for the offset below.
		m_camera = camera_movement.s_camera_transform.camera;
		m_cam_transform = camera_movement.s_camera_transform;
		cam_start_position = m_cam_transform.position;
		cam_start_rotation = m_cam_transform.rotation;
		// The player sits this far above or below the camera. Update adds the offset back to the
		// camera y every frame.
		s_player_cam_offset_y = start_position.y - cam_start_position.y;
		s_start_player_cam_offset_y = s_player_cam_offset_y;
		OnSetNormalCollider();
		if (gui_pause_texture != null)
		{
			gui_pause_texture.gameObject.active = false;
		}
		if (gui_info_text != null)
		{
			gui_info_text.gameObject.active = false;
		}
		if (gui_info_texture != null)
		{
			gui_info_texture.gameObject.active = false;
		}
		if (gui_info_icon != null)
		{
			gui_info_icon.gameObject.active = false;
		}
		// Either restores a saved checkpoint or records a fresh start, which deletes the health
		// key so no stale checkpoint loads later. OnLoadCheckpoint needs m_cam_transform, which is
		// set above.
		if (globals.s_load_check_point)
		{
			OnLoadCheckpoint();
		}
		else if (gui_main_menu.s_initialized)
		{
			OnSaveStartCheckpoint();
		}
		globals.LoadStatsOverall();
		Analytics.PostMissionEvent("StartCoins", s_player_coins);
		Analytics.PostScreen(RuntimeServices.op_Addition("Mission_", (globals.s_mission_ix + 1).ToString()));
		camera_movement.s_prev_cam_pos = m_cam_transform.position;
		// UpdatePlaneModel calls OnWeaponUpgrade, so upgrade levels loaded from a checkpoint take
		// effect here.
		UpdatePlaneModel();
		// Must run before RecalcAllSpecialWeaponTextures and the bars, which place themselves
		// using m_gui_shift_x computed here. It adds offsets to current positions, so it is run
		// once.
		UpdateGuiPositions();
		joystick_scr.InitJoystick();
		UpdateJoystickGui();
		RecalcAllSpecialWeaponTextures((eButtonLayout)gui_settings.s_buttons_layout);
		UpdateLivesCnt();
		UpdateHealthBar();
		UpdateScoreAndCoins();
		UpdateSpecialWeaponTextures();
		PlatformUtils.InitTouch();
		InputMy.ClearState();
		// Initial target: horizontal centre of the screen, 20 pixels above the bottom.
		m_screen_pos = new Vector3((float)PlatformUtils.GetScreenWidth() * 0.5f, 20f, 0f);
		m_prev_mouse_pos = (Vector2)Input.mousePosition;
		if (WorldClipper.s_instance != null)
		{
			WorldClipper.s_instance.OnPlayerInitialized();
		}
		GUIManager.s_instance.gui_camera.depth = ((!PlatformUtils.IsLandscape()) ? 1.5f : 3f);
		if (globals.s_sony_xperia)
		{
			StartCoroutine(PlatformUtils.CheckSecondaryTouchPad());
		}
		// Standalone builds force scheme value 4 in place of the saved setting.
		if (PlatformUtils.IsStandalone())
		{
			s_controlls_type = 4;
			m_use_controlls_type = (eControllsType)s_controlls_type;
		}
	}

	/// <summary>
	/// Unity calls this when the application is paused. If the game is not already paused, it
	/// clears input and opens the pause menu unless that menu is showing. It puts the camera back
	/// to camera_movement.s_prev_cam_pos, as Update does whenever it pauses. It then waits one
	/// frame and mutes all sound.
	/// </summary>
	public virtual IEnumerator OnApplicationPause(bool _pause)
	{
		if (_pause && !s_paused)
		{
			PlatformUtils.TouchInternalReset();
			InputMy.ClearState();
			if (!s_gui_pause_menu.gameObject.active)
			{
				WorldPause(true);
				m_cam_transform.position = camera_movement.s_prev_cam_pos;
			}
			yield return null;
			PauseMusicAndSounds();
		}
	}

	/// <summary>
	/// Switches to the plane at s_plane_model_ix: it caches that model's transform, shadow,
	/// renderer and hit material, and activates only that model. Each model's own special weapon is
	/// initialised, but only the selected one is enabled and placed into its slot. It then
	/// reapplies the weapon tiers and HUD icons.
	/// </summary>
	public virtual void UpdatePlaneModel()
	{
		m_plane_transform = plane_models_list[s_plane_model_ix].gameObject.transform;
		plane_shadow = plane_models_list[s_plane_model_ix].shadow;
		m_plane_renderer = plane_models_list[s_plane_model_ix].plane_renderer;
		m_material_hit = plane_models_list[s_plane_model_ix].material_hit;
		if (m_plane_renderer != null)
		{
			// The material saved here is what SetDefaultMaterial restores after a hit flash.
			m_shared_material = m_plane_renderer.sharedMaterial;
		}
		for (int i = 0; i < plane_models_list.Length; i++)
		{
			plane_models_list[i].gameObject.SetActiveRecursively(i == s_plane_model_ix);
			PlayerSpecialWeapon playerSpecialWeapon = plane_models_list[i].player_special_weapon;
			if (playerSpecialWeapon != null)
			{
				playerSpecialWeapon.InitWeapon();
				if (i == s_plane_model_ix)
				{
					special_weapons_slots[(int)playerSpecialWeapon.weapon_slot] = playerSpecialWeapon;
					playerSpecialWeapon.gameObject.active = true;
				}
				else
				{
					playerSpecialWeapon.gameObject.active = false;
				}
			}
		}
		// Type index 3 is the entry the shield bonus and the shop also use. It is initialised on
		// every model change.
		special_weapons[3].InitWeapon();
		plane_models_list[s_plane_model_ix].InitPlaneModel();
		OnWeaponUpgrade();
		UpdateSpecialWeaponTextures();
	}

	public virtual void UpdateGuiPositions()
	{
		GUIMy.UpdateByScreenResolution();
		// The integer division 1024 × w / h happens before the 0.5f factor. For 640×960, 655360 /
		// 960 = 682, so the shift is (768 − 682) × 0.5 = 43. For 768×1024 it is 0. For 1024×768 it
		// is (768 − 1365) × 0.5, truncated to −298.
		m_gui_shift_x = (int)((768 - 1024 * PlatformUtils.GetScreenWidth() / PlatformUtils.GetScreenHeight()) * 0.5f);
		// The five background strips shift by different fractions of the shift, and two of them
		// are widened, so the strip spreads to fill the screen width. These are added to the
		// current values.
		gui_background_1.Location = new Vector2(gui_background_1.Location.x + (float)m_gui_shift_x, gui_background_1.Location.y);
		gui_background_2.Location = new Vector2(gui_background_2.Location.x + (float)m_gui_shift_x * 0.25f, gui_background_2.Location.y);
		gui_background_2.Scale = new Vector2(1f - 1.5f * (float)m_gui_shift_x / gui_background_2.Width, 1f);
		gui_background_3.Location = new Vector2(gui_background_3.Location.x - (float)m_gui_shift_x * 0.5f, gui_background_3.Location.y);
		gui_background_4.Location = new Vector2(gui_background_4.Location.x - (float)m_gui_shift_x * 0.75f, gui_background_4.Location.y);
		gui_background_4.Scale = new Vector2(1f - 0.5f * (float)m_gui_shift_x / gui_background_4.Width, 1f);
		gui_background_5.Location = new Vector2(gui_background_5.Location.x - (float)m_gui_shift_x, gui_background_5.Location.y);
		gui_lifes.Location = new Vector2(gui_lifes.Location.x - (float)m_gui_shift_x, gui_lifes.Location.y);
		gui_bomb_reload_bar_dark.Location = new Vector2(gui_bomb_reload_bar_dark.Location.x - (float)m_gui_shift_x * 0.75f, gui_bomb_reload_bar_dark.Location.y);
		gui_bomb_reload_bar_dark.Scale = new Vector2(1f - 0.5f * (float)m_gui_shift_x / gui_bomb_reload_bar_dark.Width, 1f);
		gui_background_wide_left.gameObject.active = PlatformUtils.IsLandscape();
		gui_background_wide_right.gameObject.active = PlatformUtils.IsLandscape();
		gui_background_1.Visible = !PlatformUtils.IsLandscape();
		gui_background_2.Visible = !PlatformUtils.IsLandscape();
		gui_background_3.Visible = !PlatformUtils.IsLandscape();
		gui_background_4.Visible = !PlatformUtils.IsLandscape();
		gui_background_5.Visible = !PlatformUtils.IsLandscape();
		gui_manager.DoMeshUpdate();
		gui_cursor.gameObject.active = false;
		// Cursor is square, 32 pixels at a screen height of 700 and scaled linearly with height.
		float cursor_size = 32f * (float)PlatformUtils.GetScreenHeight() / 700f;
		Rect inset = gui_cursor.pixelInset;
		inset.width = cursor_size;
		gui_cursor.pixelInset = inset;
		inset = gui_cursor.pixelInset;
		inset.height = gui_cursor.pixelInset.width;
		gui_cursor.pixelInset = inset;
		gui_sw_selection_bg.gameObject.active = false;
		Vector3 scale;
		Vector3 local_position;
		float icon_size;
		// Landscape places score and coins at fixed viewport positions scaled by
		// GUIMy.s_wide_scale. The two wide corner textures are anchored to the top-left and
		// top-right, with pixel sizes scaled by height / 480 × wide scale.
		if (PlatformUtils.IsLandscape())
		{
			scale = gui_score.transform.localScale;
			scale.x = 0.4f;
			gui_score.transform.localScale = scale;
			scale = gui_score.transform.localScale;
			scale.y = 0.4f * GUIMy.s_aspect_ratio;
			gui_score.transform.localScale = scale;
			gui_score.transform.position = new Vector3(0.133f, 1f - GUIMy.s_wide_scale * 0.029f, gui_score.transform.position.z);
			scale = gui_coins.transform.localScale;
			scale.x = 0.4f;
			gui_coins.transform.localScale = scale;
			scale = gui_coins.transform.localScale;
			scale.y = 0.4f * GUIMy.s_aspect_ratio;
			gui_coins.transform.localScale = scale;
			gui_coins.transform.position = new Vector3(0.08f, 1f - GUIMy.s_wide_scale * 0.162f, gui_coins.transform.position.z);
			gui_lifes.Location = new Vector2(GUIMy.s_wide_scale * 48f + (float)m_gui_shift_x, GUIMy.s_wide_scale * 325f);
			gui_lifes.Scale = new Vector2(GUIMy.s_wide_scale, GUIMy.s_wide_scale);
			gui_health_bar.Scale = new Vector2(1f, GUIMy.s_wide_scale * 1.1f);
			gui_bomb_reload_bar_dark.Location = new Vector2(GUIMy.s_wide_scale * 80f + (float)m_gui_shift_x, GUIMy.s_wide_scale * 253f);
			gui_bomb_reload_bar_dark.Scale = new Vector2(GUIMy.s_wide_scale * 0.55f, GUIMy.s_wide_scale * 1.1f);
			float screen_ratio = (float)PlatformUtils.GetScreenHeight() / 480f;
			screen_ratio *= GUIMy.s_wide_scale;
			inset = gui_background_wide_left.pixelInset;
			inset.x = 0f;
			gui_background_wide_left.pixelInset = inset;
			inset = gui_background_wide_left.pixelInset;
			// The pixel inset y is measured from the bottom, so height minus the texture height
			// (plus 1) puts its top edge at the top of the screen.
			inset.y = (float)PlatformUtils.GetScreenHeight() - 237f * screen_ratio + 1f;
			gui_background_wide_left.pixelInset = inset;
			inset = gui_background_wide_left.pixelInset;
			inset.width = 156f * screen_ratio;
			gui_background_wide_left.pixelInset = inset;
			inset = gui_background_wide_left.pixelInset;
			inset.height = 237f * screen_ratio;
			gui_background_wide_left.pixelInset = inset;
			inset = gui_background_wide_right.pixelInset;
			inset.x = (float)PlatformUtils.GetScreenWidth() - 139f * screen_ratio;
			gui_background_wide_right.pixelInset = inset;
			inset = gui_background_wide_right.pixelInset;
			inset.y = (float)PlatformUtils.GetScreenHeight() - 208f * screen_ratio + 1f;
			gui_background_wide_right.pixelInset = inset;
			inset = gui_background_wide_right.pixelInset;
			inset.width = 139f * screen_ratio;
			gui_background_wide_right.pixelInset = inset;
			inset = gui_background_wide_right.pixelInset;
			inset.height = 208f * screen_ratio;
			gui_background_wide_right.pixelInset = inset;
			local_position = gui_info_icon.transform.localPosition;
			local_position.y = 0.8f;
			gui_info_icon.transform.localPosition = local_position;
			icon_size = 64f * (float)PlatformUtils.GetScreenHeight() / 768f;
			inset = gui_info_icon.pixelInset;
			inset.x = -icon_size * 0.5f;
			gui_info_icon.pixelInset = inset;
			inset = gui_info_icon.pixelInset;
			inset.width = icon_size;
			gui_info_icon.pixelInset = inset;
			inset = gui_info_icon.pixelInset;
			inset.height = icon_size;
			gui_info_icon.pixelInset = inset;
			local_position = gui_info_text.transform.localPosition;
			local_position.y = 0.96f;
			gui_info_text.transform.localPosition = local_position;
			local_position = gui_info_texture.transform.localPosition;
			local_position.y = 0.93f;
			gui_info_texture.transform.localPosition = local_position;
			scale = gui_info_texture.transform.localScale;
			scale.x = 0.6f;
			gui_info_texture.transform.localScale = scale;
		}
		else
		{
			scale = gui_score.transform.localScale;
			scale.y = 1f * (float)PlatformUtils.GetScreenWidth() / (float)PlatformUtils.GetScreenHeight();
			gui_score.transform.localScale = scale;
			Rect screenRectMy = gui_background_3.GetScreenRectMy();
			gui_score.transform.localPosition = new Vector3(screenRectMy.xMin / (float)PlatformUtils.GetScreenWidth(), 1f - 8f * (float)PlatformUtils.GetScreenHeight() / (1024f * (float)PlatformUtils.GetScreenWidth()), 0f);
			scale = gui_coins.transform.localScale;
			scale.y = 1f * (float)PlatformUtils.GetScreenWidth() / (float)PlatformUtils.GetScreenHeight();
			gui_coins.transform.localScale = scale;
			screenRectMy = gui_background_5.GetScreenRectMy();
			gui_coins.transform.localPosition = new Vector3(screenRectMy.xMin / (float)PlatformUtils.GetScreenWidth(), 1f - 8f * (float)PlatformUtils.GetScreenHeight() / (1024f * (float)PlatformUtils.GetScreenWidth()), 0f);
			local_position = gui_info_icon.transform.localPosition;
			local_position.y = 0.74f;
			gui_info_icon.transform.localPosition = local_position;
			local_position = gui_info_text.transform.localPosition;
			local_position.y = 0.858f;
			gui_info_text.transform.localPosition = local_position;
			local_position = gui_info_texture.transform.localPosition;
			local_position.y = 0.83f;
			gui_info_texture.transform.localPosition = local_position;
			scale = gui_info_texture.transform.localScale;
			scale.x = 1.25f;
			gui_info_texture.transform.localScale = scale;
			icon_size = 64f * (float)PlatformUtils.GetScreenWidth() / 768f;
			inset = gui_info_icon.pixelInset;
			inset.x = -icon_size * 0.5f;
			gui_info_icon.pixelInset = inset;
			inset = gui_info_icon.pixelInset;
			inset.width = icon_size;
			gui_info_icon.pixelInset = inset;
			inset = gui_info_icon.pixelInset;
			inset.height = icon_size;
			gui_info_icon.pixelInset = inset;
		}
		// Special weapon mouse icons are scaled by 1.75 × height / 960 from their current size.
		// The active icon copies the base icon's new size, so both match.
		float icon_scale = 1.75f * (float)PlatformUtils.GetScreenHeight() / 960f;
		for (int i = 0; i < special_weapons.Length; i++)
		{
			if (!(special_weapons[i] != null))
			{
				continue;
			}
			special_weapons[i].gui_mac_icon.gameObject.active = false;
			inset = special_weapons[i].gui_mac_icon.pixelInset;
			inset.width = special_weapons[i].gui_mac_icon.pixelInset.width * icon_scale;
			special_weapons[i].gui_mac_icon.pixelInset = inset;
			inset = special_weapons[i].gui_mac_icon.pixelInset;
			inset.height = special_weapons[i].gui_mac_icon.pixelInset.height * icon_scale;
			special_weapons[i].gui_mac_icon.pixelInset = inset;
			if (special_weapons[i].gui_mac_active_icon != null)
			{
				special_weapons[i].gui_mac_active_icon.gameObject.active = false;
				inset = special_weapons[i].gui_mac_active_icon.pixelInset;
				inset.width = special_weapons[i].gui_mac_icon.pixelInset.width;
				special_weapons[i].gui_mac_active_icon.pixelInset = inset;
				inset = special_weapons[i].gui_mac_active_icon.pixelInset;
				inset.height = special_weapons[i].gui_mac_icon.pixelInset.height;
				special_weapons[i].gui_mac_active_icon.pixelInset = inset;
			}
		}
		inset = gui_sw_selection_bg.pixelInset;
		inset.width = gui_sw_selection_bg.pixelInset.width * icon_scale;
		gui_sw_selection_bg.pixelInset = inset;
		inset = gui_sw_selection_bg.pixelInset;
		inset.height = gui_sw_selection_bg.pixelInset.height * icon_scale;
		gui_sw_selection_bg.pixelInset = inset;
	}

	/// <summary>
	/// Runs one game frame: it checks pause input, then handles the paused or dead cases, then the
	/// lerp, weapon activation, the choice of control scheme, the steering raycast, camera panning,
	/// rolls, final placement, bombs, bullets and the shadow. The order matters: the camera
	/// position is captured before the pan is applied, so the final x can be rebuilt without adding
	/// the pan twice.
	/// </summary>
	public virtual void Update()
	{
		// The camera advances first, even when paused. The paused and dead paths below put it back
		// to s_prev_cam_pos.
		camera_movement.s_instance.UpdateInternal();
		if (Time.deltaTime != 0f)
		{
			PlatformUtils.UpdateTouches();
			InputMy.UpdateState();
		}
		// Pause is triggered by a new touch on background strip 1, Escape (except with the
		// secondary-touchpad flag), a forced pause, the Menu or Pause key, a controller pause
		// button, or Return when that flag is set. The frame ends after the pause is applied.
		if (Time.deltaTime != 0f && !s_paused && ((!PlatformUtils.IsStandalone() && PlatformUtils.GetTouchBegan() && this.gui_background_1 != null && this.gui_background_1.HitTest(GUIManager.s_instance.gui_camera.ScreenToWorldPoint(new Vector3(PlatformUtils.GetBeganTouchPos().x * 1.5f, PlatformUtils.GetBeganTouchPos().y, 1f)))) || (!globals.s_sony_xperia && Input.GetKeyDown(KeyCode.Escape)) || InputMy.s_forced_game_pause || Input.GetKeyDown(KeyCode.Menu) || Input.GetKeyDown(KeyCode.Pause) || InputMy.GetPauseControllerButton() || (globals.s_sony_xperia && Input.GetKeyDown(KeyCode.Return))))
		{
			PlatformUtils.TouchInternalReset();
			InputMy.ClearState();
			if (!s_gui_pause_menu.active)
			{
				WorldPause(true);
				m_cam_transform.position = camera_movement.s_prev_cam_pos;
			}
			return;
		}
		if (s_paused || Time.deltaTime == 0f)
		{
			if (this.gui_fps != null)
			{
				// Elapsed time is camera distance / speed. Because play_time / 60 is integer
				// division, 125 seconds shows as "2:05".
				int play_time = (int)((!(camera_movement.s_speed > 0.1f)) ? 0f : ((camera_movement.s_camera_transform.position.z - cam_start_position.z) / camera_movement.s_speed));
				this.gui_fps.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("FPS: 30       Time: ", Mathf.Ceil((float)(play_time / 60)).ToString()), ":"), (play_time % 60).ToString("d2"));
			}
			m_cam_transform.position = camera_movement.s_prev_cam_pos;
			if (m_gui_need_update)
			{
				m_gui_need_update = false;
				gui_manager.DoMeshUpdate();
			}
			return;
		}
		// timeScale cannot be 0 here, because deltaTime would then be 0 and the method has already
		// returned. Dividing out the time scale keeps steering at real-time speed when time is
		// slowed.
		float dt = Time.deltaTime / Time.timeScale;
		if (this.gui_fps != null)
		{
			if (s_fps_visible)
			{
				frames_time += Time.deltaTime;
				frames_cnt++;
				if (frames_cnt > 5)
				{
					// Averaged over 6 frames. For example, 6 frames in 0.2 seconds shows 30.
					int fps = (int)((float)frames_cnt / frames_time);
					int play_time = (int)((!(camera_movement.s_speed > 0.1f)) ? 0f : ((camera_movement.s_camera_transform.position.z - cam_start_position.z) / camera_movement.s_speed));
					// The SwKill figure uses kill statistic index 5 when slot 2 holds SW_SPHERE
					// and index 2 otherwise, as a percentage of spawned enemies. The slot-2 check
					// requires slot 2 to be filled.
					this.gui_fps.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("FPS: ", fps.ToString()), "       Time: "), Mathf.Ceil((float)(play_time / 60)).ToString()), ":"), (play_time % 60).ToString("d2")), "     Diff: "), globals.s_difficulty.ToString()), "    Kill: "), globals.GetKillPercentage().ToString()), " %"), " D:"), globals.s_destroyed_enemies_count.ToString()), " S:"), globals.s_spawned_enemies_count.ToString()), " KPH:"), globals.s_game_mode_save_data.kill_percentage_high.ToString()), " SCH:"), globals.s_game_mode_save_data.score_high.ToString()), " SwKill:"), ((globals.s_spawned_enemies_count == 0) ? 0 : (100 * globals.s_stats_killing_weapon[(special_weapons_slots[2].weapon_type == eSpecialWeaponType.SW_SPHERE) ? 5 : 2] / globals.s_spawned_enemies_count)).ToString()), " %");
					frames_cnt = 0;
					frames_time = 0f;
				}
			}
			else
			{
				this.gui_fps.text = string.Empty;
			}
		}
		// While dead, bullets still move and a 3-second timer runs. When it expires, OnGameOver
		// pauses the game, so the next frames leave through the paused path above.
		if (!alive)
		{
			BulletsManager.UpdateInternalAll();
			death_timer -= dt;
			if (!(death_timer >= 0f))
			{
				OnGameOver();
			}
			if (!camera_movement.s_spline_cam)
			{
				m_cam_transform.position = camera_movement.s_prev_cam_pos;
			}
			if (!m_gui_need_update)
			{
				return;
			}
			m_gui_need_update = false;
			gui_manager.DoMeshUpdate();
			return;
		}
		// Velocity is rebuilt each frame from the current target. If the raycast below misses, it
		// stays at zero apart from the disabled-controls values.
		move_speed = Vector3.zero;
		Ray ray = default(Ray);
		Plane plane = default(Plane);
		float enter = default(float);
		Vector3 hit_point = default(Vector3);
		Matrix4x4 rotation_matrix = default(Matrix4x4);
		// The weight is SmoothStep(timer / length), which falls from 1 to 0. With length 2 and
		// timer 1 it is 0.5. The offset moves from the start value to the end value, and the
		// camera is pulled toward the start pose with that weight.
		if (s_lerp_timer != 0f && s_lerp_len != 0f)
		{
			s_lerp_timer = Mathf.Max(0f, s_lerp_timer - Time.deltaTime);
			float lerp_ratio = Mathf.SmoothStep(0f, 1f, s_lerp_timer / s_lerp_len);
			s_player_cam_offset_y = Mathf.Lerp(s_lerp_end_player_cam_offset_y, s_lerp_start_player_cam_offset_y, lerp_ratio);
			if (camera_movement.s_spline_cam)
			{
				m_cam_transform.position = Vector3.Lerp(m_cam_transform.position, s_lerp_start_cam_pos, lerp_ratio);
				m_camera.fieldOfView = Mathf.Lerp(s_lerp_end_fov, s_lerp_start_fov, lerp_ratio);
			}
			else if (camera_movement.s_spline_end_to_default)
			{
				// The target is the starting camera position but keeps the current z, so only x
				// and y return to the default.
				Vector3 default_cam_pos = cam_start_position;
				default_cam_pos.z = m_cam_transform.position.z;
				m_cam_transform.position = Vector3.Lerp(default_cam_pos, s_lerp_start_cam_pos, lerp_ratio);
				m_camera.fieldOfView = Mathf.Lerp(s_lerp_end_fov, s_lerp_start_fov, lerp_ratio);
			}
			else
			{
				// Here only x and y blend, because the target takes the camera's own z.
				s_lerp_start_cam_pos.z = m_cam_transform.position.z;
				m_cam_transform.position = Vector3.Lerp(m_cam_transform.position, s_lerp_start_cam_pos, lerp_ratio);
			}
			m_cam_transform.rotation = Quaternion.Lerp(m_cam_transform.rotation, s_lerp_start_cam_rot, lerp_ratio);
			// The plane spins 720 × weight degrees around z. It starts at two full turns and
			// unwinds to 0 as the blend ends.
			float roll_z = Mathf.Lerp(0f, 720f, lerp_ratio);
			Vector3 local_euler = m_plane_transform.localEulerAngles;
			local_euler.z = roll_z;
			m_plane_transform.localEulerAngles = local_euler;
			if (s_lerp_timer == 0f)
			{
				s_local_roll = Vector3.zero;
				s_local_roll_2 = Vector3.zero;
			}
		}
		// Camera position before any lateral pan this frame. It is used later as the base for both
		// the camera's final x and the player's x.
		Vector3 position = m_cam_transform.position;
		bool bomb_btn_pressed = false;
		if (PlatformUtils.GetTouchBegan() && !PlatformUtils.IsStandalone())
		{
			// A new touch first checks the special weapon icons; the first activable icon hit
			// fires and the loop stops. A hit on the bomb button locks the finger, clears the
			// double-tap timer and fires a bomb further down this frame.
			Vector3 touch_world_pos = GUIManager.s_instance.gui_camera.ScreenToWorldPoint(new Vector3(PlatformUtils.GetBeganTouchPos().x, PlatformUtils.GetBeganTouchPos().y, 1f));
			for (int i = 0; i < special_weapons_slots.Length; i++)
			{
				if (special_weapons_slots[i] != null && special_weapons_slots[i].IsActivable() && special_weapons_slots[i].gui_quad_icon.HitTest(touch_world_pos))
				{
					special_weapons_slots[i].ActivateWeapon();
					break;
				}
			}
			if (gui_settings.s_bomb_btn_visible && !globals.s_sony_xperia && gui_bomb_btn.HitTest(touch_world_pos))
			{
				PlatformUtils.LockFingerId();
				PlatformUtils.ClearDoubleTapTimer();
				bomb_btn_pressed = true;
			}
		}
		if (!PlatformUtils.IsIPhoneOrIPad())
		{
			// Outside iOS, each slot also has a key, and only the first activable slot whose key
			// is held fires this frame.
			for (int j = 0; j < special_weapons_slots.Length; j++)
			{
				if (special_weapons_slots[j] != null && special_weapons_slots[j].IsActivable() && InputMy.GetSpecialWeaponKey((eWeaponSlotInput)j))
				{
					special_weapons_slots[j].ActivateWeapon();
					break;
				}
			}
		}
		if (!globals.s_sony_xperia)
		{
			// While the selection wheel is open, the cursor follows the system mouse when the
			// system mouse is used or the game is windowed. Otherwise it accumulates raw mouse
			// axes scaled by height / 480.
			if (m_sw_selection_visible)
			{
				if (gui_settings.s_mouse_use_system || !Screen.fullScreen)
				{
					m_cursor_pos = (Vector2)Input.mousePosition;
				}
				else
				{
					m_cursor_pos.x += gui_settings.s_mouse_sensitivity * (float)PlatformUtils.GetScreenHeight() / 480f * Input.GetAxisRaw("Mouse X");
					m_cursor_pos.y += gui_settings.s_mouse_sensitivity * (float)PlatformUtils.GetScreenHeight() / 480f * Input.GetAxisRaw("Mouse Y");
				}
				// While selection is held, direction keys pick a slot (up 0, left 1, down 2, right
				// 3), and the mouse picks the icon under the cursor. This key path indexes the
				// slot array directly, so slots 0 to 3 must be filled.
				if (m_use_controlls_type == eControllsType.CTRL_MOUSE && InputMy.GetSelectWeaponMouse() || InputMy.GetSelectWeaponKey())
				{
					bool mouse_select = m_use_controlls_type == eControllsType.CTRL_MOUSE && InputMy.GetSelectWeaponMouse();
					if (mouse_select)
					{
						m_sw_selected_weapon_ix = -1;
					}
					else
					{
						if (InputMy.GetRightKey())
						{
							m_sw_selected_weapon_ix = 3;
						}
						else if (InputMy.GetLeftKey())
						{
							m_sw_selected_weapon_ix = 1;
						}
						else if (InputMy.GetUpKey())
						{
							m_sw_selected_weapon_ix = 0;
						}
						else if (InputMy.GetDownKey())
						{
							m_sw_selected_weapon_ix = 2;
						}
						if (m_sw_selected_weapon_ix != -1 && !special_weapons_slots[m_sw_selected_weapon_ix].IsActivable())
						{
							m_sw_selected_weapon_ix = -1;
						}
					}
					for (int k = 0; k < special_weapons_slots.Length; k++)
					{
						if (special_weapons_slots[k] != null)
						{
							if (special_weapons_slots[k].IsActivable())
							{
								Color icon_color = special_weapons_slots[k].gui_mac_icon.color;
								icon_color.a = 0.5f;
								special_weapons_slots[k].gui_mac_icon.color = icon_color;
								// Mouse selection takes the first activable icon under the cursor
								// and ignores later ones.
								if (mouse_select && m_sw_selected_weapon_ix == -1 && special_weapons_slots[k].gui_mac_icon.HitTest((Vector3)m_cursor_pos))
								{
									m_sw_selected_weapon_ix = k;
								}
								if (m_sw_selected_weapon_ix == k)
								{
									special_weapons_slots[k].gui_mac_icon.color = new Color(0.75f, 0.25f, 0.25f, 0.75f);
								}
								else
								{
									special_weapons_slots[k].gui_mac_icon.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
								}
							}
							else
							{
								Color icon_color = special_weapons_slots[k].gui_mac_icon.color;
								icon_color.a = 0.1f;
								special_weapons_slots[k].gui_mac_icon.color = icon_color;
							}
							if (special_weapons_slots[k].gui_mac_active_icon != null)
							{
								special_weapons_slots[k].gui_mac_active_icon.color = special_weapons_slots[k].gui_mac_icon.color;
							}
						}
					}
				}
				// When neither the selection mouse button nor the key is held, the chosen slot
				// fires, if any, and the wheel, cursor and background are hidden.
				if (m_use_controlls_type != eControllsType.CTRL_MOUSE || !InputMy.GetSelectWeaponMouse())
				{
					if (!InputMy.GetSelectWeaponKey())
					{
						if (m_sw_selected_weapon_ix != -1)
						{
							special_weapons_slots[m_sw_selected_weapon_ix].ActivateWeapon();
						}
						for (int l = 0; l < special_weapons_slots.Length; l++)
						{
							if (special_weapons_slots[l] != null)
							{
								special_weapons_slots[l].gui_mac_icon.gameObject.active = false;
								if (special_weapons_slots[l].gui_mac_active_icon != null)
								{
									special_weapons_slots[l].gui_mac_active_icon.gameObject.active = false;
								}
							}
						}
						m_sw_selection_visible = false;
						gui_cursor.gameObject.active = false;
						gui_sw_selection_bg.gameObject.active = false;
					}
				}
				Rect cursor_inset = gui_cursor.pixelInset;
				cursor_inset.x = m_cursor_pos.x;
				gui_cursor.pixelInset = cursor_inset;
				// Pixel insets are anchored at their bottom-left, so subtracting the height puts
				// the cursor image's top at the pointer.
				float cursor_y = m_cursor_pos.y - gui_cursor.pixelInset.height;
				cursor_inset = gui_cursor.pixelInset;
				cursor_inset.y = cursor_y;
				gui_cursor.pixelInset = cursor_inset;
			}
			else if (m_use_controlls_type == eControllsType.CTRL_MOUSE && InputMy.GetSelectWeaponMouseDown() || InputMy.GetSelectWeaponKeyDown())
			{
				m_sw_selected_weapon_ix = -1;
				int icon_size = (int)special_weapons_slots[0].gui_mac_icon.pixelInset.width;
				Vector2 selection_pos = default(Vector2);
				if (m_use_controlls_type == eControllsType.CTRL_MOUSE && InputMy.GetSelectWeaponMouseDown())
				{
					if (gui_settings.s_mouse_use_system || !Screen.fullScreen)
					{
						selection_pos = (Vector2)Input.mousePosition;
					}
					else
					{
						selection_pos = (Vector2)m_screen_pos;
					}
				}
				else
				{
					selection_pos = (Vector2)m_screen_pos;
				}
				selection_pos.x = Mathf.Clamp(selection_pos.x, (float)icon_size * 1.5f, (float)Screen.width - (float)icon_size * 1.5f);
				selection_pos.y = Mathf.Clamp(selection_pos.y, (float)icon_size * 1.5f, (float)Screen.height - (float)icon_size * 1.5f);
				m_cursor_pos = selection_pos;
				for (int m = 0; m < special_weapons_slots.Length; m++)
				{
					if (!(special_weapons_slots[m] != null))
					{
						continue;
					}
					if (special_weapons_slots[m].gui_mac_active_icon != null && special_weapons_slots[m].IsWeaponActive())
					{
						special_weapons_slots[m].gui_mac_active_icon.gameObject.active = true;
					}
					else
					{
						special_weapons_slots[m].gui_mac_icon.gameObject.active = true;
					}
					// Icons sit 0.8 icon widths from the centre: slot 0 above, 1 left, 2 below, 3
					// right. For a 64-pixel icon at (500, 300), slot 0's inset starts at (468,
					// 319.2). This matches the direction keys above.
					float icon_x = selection_pos.x - (float)icon_size * 0.5f + 0.8f * (float)((m == 0 || m == 2) ? 0 : ((m != 1) ? icon_size : (-icon_size)));
					Rect icon_inset = special_weapons_slots[m].gui_mac_icon.pixelInset;
					icon_inset.x = icon_x;
					special_weapons_slots[m].gui_mac_icon.pixelInset = icon_inset;
					float icon_y = selection_pos.y - (float)icon_size * 0.5f + 0.8f * (float)((m != 2) ? ((m == 1 || m == 3) ? 0 : icon_size) : (-icon_size));
					icon_inset = special_weapons_slots[m].gui_mac_icon.pixelInset;
					icon_inset.y = icon_y;
					special_weapons_slots[m].gui_mac_icon.pixelInset = icon_inset;
					Color icon_color = special_weapons_slots[m].gui_mac_icon.color;
					// Icons that cannot be activated are drawn at alpha 0.1, the others at 0.5.
					icon_color.a = (!special_weapons_slots[m].IsActivable()) ? 0.1f : 0.5f;
					special_weapons_slots[m].gui_mac_icon.color = icon_color;
					icon_color = special_weapons_slots[m].gui_mac_icon.color;
					icon_color.r = 0.5f;
					special_weapons_slots[m].gui_mac_icon.color = icon_color;
					if (special_weapons_slots[m].gui_mac_active_icon != null)
					{
						special_weapons_slots[m].gui_mac_active_icon.pixelInset = special_weapons_slots[m].gui_mac_icon.pixelInset;
						special_weapons_slots[m].gui_mac_active_icon.color = special_weapons_slots[m].gui_mac_icon.color;
					}
				}
				m_sw_selection_visible = true;
				if (m_use_controlls_type == eControllsType.CTRL_MOUSE && InputMy.GetSelectWeaponMouseDown())
				{
					gui_cursor.gameObject.active = true;
				}
				gui_sw_selection_bg.gameObject.active = true;
				float bg_x = selection_pos.x - gui_sw_selection_bg.pixelInset.width * 0.5f;
				Rect bg_inset = gui_sw_selection_bg.pixelInset;
				bg_inset.x = bg_x;
				gui_sw_selection_bg.pixelInset = bg_inset;
				float bg_y = selection_pos.y - gui_sw_selection_bg.pixelInset.height * 0.5f;
				bg_inset = gui_sw_selection_bg.pixelInset;
				bg_inset.y = bg_y;
				gui_sw_selection_bg.pixelInset = bg_inset;
			}
		}
		PlatformUtils.UpdateMovingTouch();
		// An active touch restores the configured scheme. A locked finger only refreshes the mouse
		// reference. Otherwise, outside tilt mode, a mouse move of more than 20 pixels (squared
		// 400) switches to mouse, and an axis beyond 0.5 switches to keyboard or joystick.
		if (PlatformUtils.GetTouchFingerId() != -1)
		{
			m_use_controlls_type = (eControllsType)s_controlls_type;
			m_prev_mouse_pos = (Vector2)Input.mousePosition;
		}
		else if (PlatformUtils.GetLockedFingerId() != -1)
		{
			m_prev_mouse_pos = (Vector2)Input.mousePosition;
		}
		else if (m_use_controlls_type != eControllsType.CTRL_TILT)
		{
			if (m_use_controlls_type != eControllsType.CTRL_MOUSE && (Input.mousePosition - (Vector3)m_prev_mouse_pos).sqrMagnitude > 400f)
			{
				m_use_controlls_type = eControllsType.CTRL_MOUSE;
			}
			if (m_use_controlls_type != eControllsType.CTRL_KEYBOARD_OR_JOYSTICK && (Mathf.Abs(InputMy.GetHorizontalAxisRaw()) > 0.5f || Mathf.Abs(InputMy.GetVerticalAxisRaw()) > 0.5f))
			{
				m_use_controlls_type = eControllsType.CTRL_KEYBOARD_OR_JOYSTICK;
				m_prev_mouse_pos = (Vector2)Input.mousePosition;
			}
		}
		if (!m_controls_enabled)
		{
			// With controls off, the pan decays toward 0 by pan × dt each frame, about 1.7% per
			// frame at 60 fps. The raycast below replaces these move_speed values whenever the ray
			// meets the plane.
			s_cam_rel_pos_x -= s_cam_rel_pos_x * dt;
			move_speed.x = 0f - m_rel_pos.x;
			move_speed.z = 30f - m_rel_pos.z;
			Vector3 cam_pos = m_cam_transform.position;
			cam_pos.x = m_cam_transform.position.x + s_cam_rel_pos_x;
			m_cam_transform.position = cam_pos;
		}
		else if (globals.s_sony_xperia && PlatformUtils.IsSecondaryTouchPadVisible())
		{
			input_dir = Vector3.zero;
			PlatformUtils.GetSecondaryTouchJoypadLeft(ref input_dir);
			// Each axis moves only if the target is not already at the bound in the direction of
			// the input. At the right bound, input +0.5 is blocked and −0.5 is allowed. Any
			// overshoot within one step is clamped after the schemes.
			if ((m_screen_pos.x < s_max_touch_pos_x || !(input_dir.x >= 0f)) && (m_screen_pos.x > s_min_touch_pos_x || !(input_dir.x <= 0f)))
			{
				m_screen_pos.x += acceleration_joypad * dt * input_dir.x;
			}
			if ((m_screen_pos.y < s_max_touch_pos_y || !(input_dir.z >= 0f)) && (m_screen_pos.y > 20f || !(input_dir.z <= 0f)))
			{
				m_screen_pos.y += acceleration_joypad * dt * input_dir.z;
			}
		}
		else if (m_use_controlls_type == eControllsType.CTRL_TILT && !globals.s_nvidia_shield)
		{
			Vector3 acceleration = default(Vector3);
			input_dir.y = 0f;
			if (PlatformUtils.GetAccelerationInput(ref acceleration))
			{
				input_dir.x = acceleration.x;
				// Forward input is acceleration y minus the zero position. With zero −0.5 and a
				// reading of −0.3 this is 0.2. After the 0.028 dead zone and the gain of 2.857 it
				// becomes about 0.49, so the target moves up at about 0.49 × acceleration_tilt.
				input_dir.z = acceleration.y - s_controlls_zero_pos;
				if (this.gui_fps != null)
				{
					this.gui_fps.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("X: ", acceleration.x.ToString("f3")), " Y:"), acceleration.y.ToString("f3")), " input_z: "), input_dir.z.ToString("f3"));
				}
				if (!(Mathf.Abs(input_dir.x) >= s_acc_death_zone_x))
				{
					input_dir.x = 0f;
				}
				else if (!(input_dir.x <= 0f))
				{
					input_dir.x -= s_acc_death_zone_x;
					input_dir.x *= s_acc_sens_x;
				}
				else
				{
					input_dir.x += s_acc_death_zone_x;
					input_dir.x *= s_acc_sens_x;
				}
				if (!(Mathf.Abs(input_dir.z) >= s_acc_death_zone_y))
				{
					input_dir.z = 0f;
				}
				else if (!(input_dir.z <= 0f))
				{
					input_dir.z -= s_acc_death_zone_y;
					input_dir.z *= s_acc_sens_max_y;
				}
				else
				{
					input_dir.z += s_acc_death_zone_y;
					input_dir.z *= s_acc_sens_min_y;
				}
				// Input longer than 1 is normalised, so a diagonal tilt is no faster than a
				// straight one.
				if (!(input_dir.sqrMagnitude <= 1f))
				{
					input_dir.Normalize();
				}
			}
			else
			{
				input_dir.x = 0f;
				input_dir.z = 0f;
			}
			if ((m_screen_pos.x < s_max_touch_pos_x || !(input_dir.x >= 0f)) && (m_screen_pos.x > s_min_touch_pos_x || !(input_dir.x <= 0f)))
			{
				m_screen_pos.x += acceleration_tilt * dt * input_dir.x;
			}
			if ((m_screen_pos.y < s_max_touch_pos_y || !(input_dir.z >= 0f)) && (m_screen_pos.y > 0f || !(input_dir.z <= 0f)))
			{
				m_screen_pos.y += acceleration_tilt * dt * input_dir.z;
			}
		}
		else if (m_use_controlls_type == eControllsType.CTRL_TOUCH)
		{
			if (PlatformUtils.GetTouchFingerId() != -1)
			{
				// Touch control puts the target directly under the finger, raised by the
				// per-device offset.
				m_screen_pos = (Vector3)PlatformUtils.GetMovingTouchPos();
				m_screen_pos.y += m_finger_touch_offset_y * gui_settings.s_touch_offset_ratio;
			}
		}
		else if (m_use_controlls_type == eControllsType.CTRL_RELATIVE)
		{
			if (PlatformUtils.GetTouchBegan() || PlatformUtils.GetTouchBeganFromWeaponButton())
			{
				// When a touch begins, the anchor is set so the target does not jump: anchor =
				// current target − sensitivity × finger position.
				m_rel_screen_start_pos = m_screen_pos - (Vector3)(gui_settings.s_relative_sensitivity * PlatformUtils.GetMovingTouchPos());
			}
			if (PlatformUtils.GetTouchFingerId() != -1)
			{
				m_screen_pos = m_rel_screen_start_pos + (Vector3)(gui_settings.s_relative_sensitivity * PlatformUtils.GetMovingTouchPos());
				// If the target leaves the bounds, the anchor absorbs the excess. For a y of −15
				// the anchor y rises by 15, so moving the finger back moves the target off the
				// edge straight away.
				if (!(m_screen_pos.y >= 0f))
				{
					m_rel_screen_start_pos.y -= m_screen_pos.y - 0f;
				}
				else if (!(m_screen_pos.y <= s_max_touch_pos_y))
				{
					m_rel_screen_start_pos.y -= m_screen_pos.y - s_max_touch_pos_y;
				}
				if (!(m_screen_pos.x >= s_min_touch_pos_x))
				{
					m_rel_screen_start_pos.x -= m_screen_pos.x - s_min_touch_pos_x;
				}
				else if (!(m_screen_pos.x <= s_max_touch_pos_x))
				{
					m_rel_screen_start_pos.x -= m_screen_pos.x - s_max_touch_pos_x;
				}
			}
		}
		else if (m_use_controlls_type == eControllsType.CTRL_JOYPAD && joystick_scr != null)
		{
			// The on-screen joystick gives input from −1 to 1 per axis. Its step also uses the
			// joypad sensitivity setting, and the lower y bound is 20 pixels.
			joystick_scr.UpdateInternal();
			input_dir.x = joystick_scr.position.x;
			input_dir.z = joystick_scr.position.y;
			if ((m_screen_pos.x < s_max_touch_pos_x || !(input_dir.x >= 0f)) && (m_screen_pos.x > s_min_touch_pos_x || !(input_dir.x <= 0f)))
			{
				m_screen_pos.x += acceleration_joypad * gui_settings.s_joypad_sensitivity * dt * input_dir.x;
			}
			if ((m_screen_pos.y < s_max_touch_pos_y || !(input_dir.z >= 0f)) && (m_screen_pos.y > 20f || !(input_dir.z <= 0f)))
			{
				m_screen_pos.y += acceleration_joypad * gui_settings.s_joypad_sensitivity * dt * input_dir.z;
			}
		}
		else if (m_use_controlls_type == eControllsType.CTRL_KEYBOARD_OR_JOYSTICK)
		{
			input_dir.y = 0f;
			// Keyboard steering stops while the selection wheel is open, because the direction
			// keys then choose a slot.
			if (m_sw_selection_visible)
			{
				input_dir.x = 0f;
				input_dir.z = 0f;
			}
			else
			{
				input_dir.x = InputMy.GetHorizontalAxisRaw();
				input_dir.z = InputMy.GetVerticalAxisRaw();
				if (!(input_dir.sqrMagnitude <= 1f))
				{
					input_dir.Normalize();
				}
			}
			if ((m_screen_pos.x < s_max_touch_pos_x || !(input_dir.x >= 0f)) && (m_screen_pos.x > s_min_touch_pos_x || !(input_dir.x <= 0f)))
			{
				m_screen_pos.x += acceleration_tilt * gui_settings.s_keyboard_sensitivity * dt * input_dir.x;
			}
			if ((m_screen_pos.y < s_max_touch_pos_y || !(input_dir.z >= 0f)) && (m_screen_pos.y > 0f || !(input_dir.z <= 0f)))
			{
				m_screen_pos.y += acceleration_tilt * gui_settings.s_keyboard_sensitivity * dt * input_dir.z;
			}
		}
		else if (m_use_controlls_type == eControllsType.CTRL_MOUSE && !m_sw_selection_visible)
		{
			// In mouse mode the target is the pointer when the system mouse is used or the game is
			// windowed. Otherwise it accumulates raw mouse axes scaled by height / 480.
			if (gui_settings.s_mouse_use_system || !Screen.fullScreen)
			{
				m_screen_pos = Input.mousePosition;
			}
			else
			{
				m_screen_pos.x += gui_settings.s_mouse_sensitivity * (float)PlatformUtils.GetScreenHeight() / 480f * Input.GetAxisRaw("Mouse X");
				m_screen_pos.y += gui_settings.s_mouse_sensitivity * (float)PlatformUtils.GetScreenHeight() / 480f * Input.GetAxisRaw("Mouse Y");
			}
		}
		if (PlatformUtils.IsLandscape())
		{
			m_screen_pos.y = Mathf.Clamp(m_screen_pos.y, 0f, s_max_touch_pos_y);
			// In landscape the allowed width narrows as the target rises. With 1024×768 and y =
			// 729.6, the margin is 1024 × 0.14 × 0.95 ≈ 136 pixels on each side.
			float edge_margin = (float)PlatformUtils.GetScreenWidth() * 0.14f * m_screen_pos.y / (float)PlatformUtils.GetScreenHeight();
			m_screen_pos.x = Mathf.Clamp(m_screen_pos.x, s_min_touch_pos_x + edge_margin, s_max_touch_pos_x - edge_margin);
		}
		else
		{
			m_screen_pos.x = Mathf.Clamp(m_screen_pos.x, s_min_touch_pos_x, s_max_touch_pos_x);
			m_screen_pos.y = Mathf.Clamp(m_screen_pos.y, 0f, s_max_touch_pos_y);
		}
		if (camera_movement.s_spline_cam)
		{
			// A spline camera pans along its own right direction, found by rotating the pan by the
			// camera's yaw.
			rotation_matrix.SetTRS(Vector3.zero, Quaternion.Euler(0f, m_cam_transform.eulerAngles.y, 0f), new Vector3(1f, 1f, 1f));
			m_cam_transform.position += rotation_matrix.MultiplyVector(new Vector3(s_cam_rel_pos_x, 0f, 0f));
		}
		else
		{
			Vector3 cam_pos = m_cam_transform.position;
			cam_pos.x = m_cam_transform.position.x + s_cam_rel_pos_x;
			m_cam_transform.position = cam_pos;
		}
		ray = m_camera.ScreenPointToRay(m_screen_pos);
		plane.distance = m_transform.position.y;
		plane.normal = -Vector3.up;
		// The ray through the target pixel meets the horizontal plane at the player's current
		// height. Velocity is 10 × (hit − position), rotated by −yaw into the camera-relative
		// frame that m_rel_pos uses, with the vertical part dropped.
		if (plane.Raycast(ray, out enter))
		{
			hit_point = ray.GetPoint(enter);
			move_speed = m_move_speed_ratio * (hit_point - m_transform.position);
			rotation_matrix.SetTRS(Vector3.zero, Quaternion.Euler(0f, 0f - m_cam_transform.eulerAngles.y, 0f), new Vector3(1f, 1f, 1f));
			move_speed = rotation_matrix.MultiplyVector(move_speed);
			move_speed.y = 0f;
		}
		// Each axis is clamped on its own. A hit 5 units to the right gives 50, which is clamped
		// to 20 with the default max_speed.
		move_speed.x = Mathf.Clamp(move_speed.x, 0f - max_speed, max_speed);
		move_speed.z = Mathf.Clamp(move_speed.z, 0f - max_speed, max_speed);
		if (PlatformUtils.IsStandalone() && m_use_controlls_type == eControllsType.CTRL_MOUSE)
		{
			// Standalone mouse steering is 1.5 times faster after the clamp, so it can reach 30
			// with the defaults.
			move_speed.x *= 1.5f;
			move_speed.z *= 1.5f;
		}
		moveDirection = move_speed * dt;
		float cam_shift = default(float);
		if (m_controls_enabled)
		{
			if (m_screen_pos.x > s_screen_camera_zone_max)
			{
				// Beyond the zone, the pan step is dt × 50 × overshoot / zone. With zone 100, x
				// 300 above a max of 220, and 60 fps, that is about 0.667 units per frame. Past
				// half of camera_out_death_zone the step is scaled down toward 0, and the pan is
				// finally capped at the full value.
				cam_shift = dt * m_controlls_camera_speed * (m_screen_pos.x - s_screen_camera_zone_max) / screen_pos_camera_zone;
				if (cam_shift + s_cam_rel_pos_x > camera_out_death_zone * 0.5f)
				{
					cam_shift *= Mathf.Clamp(1f - (cam_shift + s_cam_rel_pos_x - camera_out_death_zone * 0.5f) / (camera_out_death_zone * 0.5f), 0f, 1f);
				}
				s_cam_rel_pos_x += cam_shift;
				if (s_cam_rel_pos_x > camera_out_death_zone)
				{
					s_cam_rel_pos_x = camera_out_death_zone;
				}
			}
			else if (m_screen_pos.x < s_screen_camera_zone_min)
			{
				cam_shift = dt * m_controlls_camera_speed * (m_screen_pos.x - s_screen_camera_zone_min) / screen_pos_camera_zone;
				if (cam_shift + s_cam_rel_pos_x < (0f - camera_out_death_zone) * 0.5f)
				{
					cam_shift *= Mathf.Clamp(1f - (cam_shift + s_cam_rel_pos_x + camera_out_death_zone * 0.5f) / ((0f - camera_out_death_zone) * 0.5f), 0f, 1f);
				}
				s_cam_rel_pos_x += cam_shift;
				if (s_cam_rel_pos_x < 0f - camera_out_death_zone)
				{
					s_cam_rel_pos_x = 0f - camera_out_death_zone;
				}
			}
		}
		m_rel_pos.x += moveDirection.x;
		m_rel_pos.z += moveDirection.z;
		// Pitch reaches half of tiltAngle at full forward speed, and bank reaches the full
		// tiltAngle at full sideways speed.
		float tilt_around_x = move_speed.z * tiltAngle * 0.5f / max_speed;
		tiltAroundZ = move_speed.x * tiltAngle / max_speed;
		float yaw = 0f;
		// With a spline camera the player faces the camera's yaw, and while controls are on the
		// model spins at −60 degrees per second around z.
		if (camera_movement.s_spline_cam)
		{
			yaw = m_cam_transform.rotation.eulerAngles.y;
			if (m_controls_enabled)
			{
				Vector3 plane_euler = m_plane_transform.localEulerAngles;
				plane_euler.z = m_plane_transform.localEulerAngles.z - 60f * Time.deltaTime;
				m_plane_transform.localEulerAngles = plane_euler;
			}
			Vector3 player_euler = m_transform.eulerAngles;
			player_euler.y = yaw;
			m_transform.eulerAngles = player_euler;
		}
		else if (s_lerp_timer != 0f)
		{
			yaw = m_cam_transform.rotation.eulerAngles.y;
			Vector3 player_euler = m_transform.eulerAngles;
			player_euler.y = yaw;
			m_transform.eulerAngles = player_euler;
		}
		// The −200 and ±180 thresholds are only reachable when max_speed (times 1.5 for standalone
		// mouse) is above them. Wrapping by 360 before the lerp makes the roll take the short way
		// round.
		if (move_speed.z < -200f)
		{
			if (!(s_local_roll.x <= 45f))
			{
				s_local_roll.x -= 360f;
			}
			s_local_roll.x = Mathf.Lerp(s_local_roll.x, -180f, 3f * dt);
		}
		else
		{
			if (!(s_local_roll.x >= -45f))
			{
				s_local_roll.x += 360f;
			}
			s_local_roll.x = Mathf.Lerp(s_local_roll.x, 0f, 3f * dt);
		}
		if (move_speed.x > 180f)
		{
			if (s_local_roll_dest.z == 0f && !(Mathf.Abs(s_local_roll.x) >= 10f))
			{
				s_local_roll_dest.z = -360f;
			}
		}
		else if (move_speed.x < -180f)
		{
			if (s_local_roll_dest.z == 0f && !(Mathf.Abs(s_local_roll.x) >= 10f))
			{
				s_local_roll_dest.z = 360f;
			}
		}
		else if (!(Mathf.Abs(s_local_roll.z - s_local_roll_dest.z) >= 180f))
		{
			s_local_roll_dest.z = 0f;
			if (!(s_local_roll.z >= -180f))
			{
				s_local_roll.z += 360f;
			}
			else if (!(s_local_roll.z <= 180f))
			{
				s_local_roll.z -= 360f;
			}
		}
		// Bank and pitch accumulate from velocity, decay at 5 × dt, and are clamped. They are only
		// applied outside spline mode and blends, where other code sets the model's rotation.
		if (!camera_movement.s_spline_cam && s_lerp_timer == 0f)
		{
			s_local_roll_2.z -= tiltAroundZ * 30f * dt;
			s_local_roll_2.z = Mathf.Clamp(s_local_roll_2.z - s_local_roll_2.z * 5f * dt, (0f - tiltAngle), tiltAngle);
			s_local_roll_2.x += tilt_around_x * 30f * dt;
			s_local_roll_2.x = Mathf.Clamp(s_local_roll_2.x - s_local_roll_2.x * 5f * dt, -0.25f * tiltAngle, 0.25f * tiltAngle);
			m_plane_transform.localEulerAngles = s_local_roll + s_local_roll_2;
		}
		if (!camera_movement.s_spline_cam)
		{
			Vector3 cam_pos = m_cam_transform.position;
			// The final x is rebuilt from the captured position, so the pan added earlier in this
			// frame is counted exactly once.
			cam_pos.x = position.x + s_cam_rel_pos_x;
			m_cam_transform.position = cam_pos;
		}
		camera_movement.s_instance.UpdateCameraPosition();
		s_player_pos = m_cam_transform.position;
		// For a spline camera the offset is rotated by the camera's yaw and the height offset is
		// added. Otherwise the player's x is the pre-pan camera x plus m_rel_pos.x, so panning
		// moves the view but not the player.
		if (camera_movement.s_spline_cam)
		{
			rotation_matrix.SetTRS(Vector3.zero, Quaternion.Euler(0f, m_cam_transform.eulerAngles.y, 0f), new Vector3(1f, 1f, 1f));
			Vector3 rel_offset = rotation_matrix.MultiplyVector(m_rel_pos);
			rel_offset.y = s_player_cam_offset_y;
			s_player_pos += rel_offset;
		}
		else
		{
			s_player_pos.x = position.x;
			s_player_pos.y += s_player_cam_offset_y;
			s_player_pos += m_rel_pos;
		}
		m_transform.position = s_player_pos;
		s_player_height = s_player_pos.y;
		s_player_plane.distance = s_player_height;
		if (side_plane_left != null && side_plane_left.gameObject.active || side_plane_right != null && side_plane_right.gameObject.active)
		{
			// Side planes sit 13 units to either side along the player's flattened right vector.
			Vector3 right = m_transform.right;
			right.y = 0f;
			right.Normalize();
			right *= 13f;
			if (side_plane_left != null && side_plane_left.gameObject.active)
			{
				side_plane_left.UpdateInternal(s_player_pos - right);
			}
			if (side_plane_right != null && side_plane_right.gameObject.active)
			{
				side_plane_right.UpdateInternal(s_player_pos + right);
			}
		}
		if (active_weapons_2 != null)
		{
			bool bomb_reloading = active_weapons_2.IsBombReloading();
			// A bomb fires only when the bomb weapon is not reloading and one of these happens: a
			// double or second tap, the bomb key, an unlocked new touch in tilt mode, a left click
			// in mouse mode, or a press of the on-screen button.
			if (!bomb_reloading && (PlatformUtils.GetTouchDoubleTap() || PlatformUtils.GetTouchSecondTap() || InputMy.GetBombKey() || (m_use_controlls_type == eControllsType.CTRL_TILT && PlatformUtils.GetTouchBegan() && !PlatformUtils.GetTouchLocked() || (m_use_controlls_type == eControllsType.CTRL_MOUSE && Input.GetMouseButtonDown(0) || bomb_btn_pressed))))
			{
				globals.s_stats_dropped_bombs_cnt++;
				active_weapons_2.StartCoroutine_Auto(active_weapons_2.OnBombFire(Quaternion.identity));
			}
		}
		BulletsManager.UpdateInternalAll();
		if (m_gui_need_update)
		{
			m_gui_need_update = false;
			gui_manager.DoMeshUpdate();
		}
		if (plane_shadow != null && plane_shadow.gameObject.active)
		{
			// The shadow follows the player's x and z plus the offset, at the fixed height
			// shadow_offset.y.
			s_shadow_pos = m_transform.position + shadow_offset;
			s_shadow_pos.y = shadow_offset.y;
			plane_shadow.position = s_shadow_pos;
		}
	}

	public virtual void ResetPlaneRotation()
	{
		m_plane_transform.localRotation = Quaternion.identity;
	}

	/// <summary>
	/// Enemies update after the player has moved this frame, and not at all while paused.
	/// </summary>
	public virtual void LateUpdate()
	{
		if (!(Time.deltaTime == 0f) && !s_paused)
		{
			EnemyManager.UpdateInternalAll();
		}
	}

	/// <summary>
	/// Damage is ignored while dead, shielded, invulnerable after a respawn, or during the
	/// 0.1-second hit flash. Otherwise it is scaled by the difficulty damage ratio. At 0 health the
	/// player loses a life, and each weapon tier drops by one.
	/// </summary>
	public virtual void OnDamage(float damage)
	{
		if (!alive)
		{
			return;
		}
		if ((PlayerSpecialWeapon.s_special_weapons_flags & PlayerSpecialWeapon.SW_FLAG_SHIELD) != 0)
		{
			return;
		}
		if (m_invulnerable)
		{
			return;
		}
		if (m_inside_material_change)
		{
			return;
		}
		health -= damage * globals.s_diff_player_damage_ratio;
		if (!(health > 0f))
		{
			// Side plane level drops by one. When it reaches −1, both side planes are told and
			// every slotted special weapon is notified. The life is still lost either way.
			if (weapon_upgrade_side_planes != -1)
			{
				weapon_upgrade_side_planes = Mathf.Max(-1, weapon_upgrade_side_planes - 1);
				if (weapon_upgrade_side_planes == -1)
				{
					if (this.side_plane_left != null)
					{
						this.side_plane_left.OnDamage(damage);
					}
					if (this.side_plane_right != null)
					{
						this.side_plane_right.OnDamage(damage);
					}
					for (int i = 0; i < special_weapons_slots.Length; i++)
					{
						if (special_weapons_slots[i] != null)
						{
							special_weapons_slots[i].SidePlanesDestroyed();
						}
					}
				}
			}
			weapon_upgrade = Mathf.Max(0, weapon_upgrade - 1);
			weapon_upgrade_2 = Mathf.Max(0, weapon_upgrade_2 - 1);
			// Third weapon and turret can drop to −1, which OnWeaponUpgrade treats as removed.
			weapon_upgrade_3 = Mathf.Max(-1, weapon_upgrade_3 - 1);
			weapon_upgrade_turret = Mathf.Max(-1, weapon_upgrade_turret - 1);
			OnWeaponUpgrade();
			if (m_explosion_killed != null)
			{
				m_explosion_killed.OnExplosion(m_transform.position);
			}
			lifes_cnt--;
			// Out of lives: the rigidbody falls under gravity, sound is muted, and the 3-second
			// death timer starts counting in Update.
			if (lifes_cnt <= 0)
			{
				base.rigidbody.isKinematic = false;
				base.rigidbody.useGravity = true;
				base.rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
				alive = false;
				death_timer = 3f;
				health = 0f;
				AudioListener.volume = 0f;
				if (particle_explosion != null)
				{
					particle_explosion.particleEmitter.emit = true;
				}
				AdsUtils.LoadAdsInterstitial(AdPlaceType.APT_GAME_OVER);
			}
			else
			{
				health = 100f;
				StartCoroutine_Auto(ProcessAfterDeath());
			}
			UpdateLivesCnt();
			m_inside_material_change = false;
		}
		else if (m_material_hit != null && m_plane_renderer != null && !m_inside_material_change)
		{
			StartCoroutine_Auto(ChangeHitMaterial());
			ExplosionSetList.s_instance.PlayHitSound();
			ExplosionSetList.s_instance.PlayHitParticle(m_transform);
		}
		UpdateHealthBar();
	}

	/// <summary>
	/// Respawn sequence: the player is put at the camera's z, 5 units back, with no steering gain.
	/// Over 3 seconds the gain returns as Lerp(10, 0, timer / 3), so it is 5 at 1.5 seconds left.
	/// Shooting comes back after the first second if it was on before. The model blinks every 0.067
	/// seconds. It uses scaled time, so slowing time lengthens it.
	/// </summary>
	public virtual IEnumerator ProcessAfterDeath()
	{
		m_invulnerable = true;
		float cam_z = camera_movement.s_camera_pos.z;
		Vector3 position = m_transform.position;
		position.z = cam_z;
		m_transform.position = position;
		m_rel_pos.z = -5f;
		m_move_speed_ratio = 0f;
		bool should_enable_weapons = active_weapons.IsShootingEnabled();
		active_weapons.EnableShooting(false);
		float blik_delta_time = 0f;
		float invulnerable_timer = 3f;
		while (invulnerable_timer > 0f)
		{
			invulnerable_timer -= Time.deltaTime;
			blik_delta_time += Time.deltaTime;
			m_move_speed_ratio = Mathf.Lerp(10f, 0f, invulnerable_timer / 3f);
			if (!(invulnerable_timer >= 2f) && should_enable_weapons)
			{
				active_weapons.EnableShooting(true);
				should_enable_weapons = false;
			}
			if (blik_delta_time > 0.067f)
			{
				blik_delta_time = 0f;
				m_plane_renderer.gameObject.SetActiveRecursively(!m_plane_renderer.gameObject.active);
			}
			yield return null;
		}
		m_move_speed_ratio = 10f;
		m_plane_renderer.gameObject.SetActiveRecursively(true);
		m_invulnerable = false;
	}

	/// <summary>
	/// Swaps the shared material for 0.1 seconds of scaled time. The flag it holds makes OnDamage
	/// ignore hits during that time.
	/// </summary>
	public virtual IEnumerator ChangeHitMaterial()
	{
		m_inside_material_change = true;
		m_plane_renderer.sharedMaterial = m_material_hit;
		yield return new WaitForSeconds(0.1f);
		SetDefaultMaterial();
		m_inside_material_change = false;
	}

	public virtual void SetDefaultMaterial()
	{
		m_plane_renderer.sharedMaterial = m_shared_material;
	}

	/// <summary>
	/// Adds to both the run score and the mission score; which one is shown depends on
	/// globals.s_endless_score_visible.
	/// </summary>
	public virtual void OnAddScore(int _score)
	{
		s_player_score += _score;
		globals.s_mission_score += _score;
		UpdateScoreAndCoins();
	}

	public virtual void OnAddCoins(int _coins)
	{
		s_player_coins += _coins;
		UpdateScoreAndCoins();
	}

	public virtual void UpdateScoreAndCoins()
	{
		gui_score.text = ((!globals.s_endless_score_visible) ? globals.s_mission_score.ToString() : s_player_score.ToString());
		gui_coins.text = s_player_coins.ToString();
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		// With the shield up, only objects on layer 2 are told about the contact. Without the
		// shield, every object entering the trigger is told.
		if ((PlayerSpecialWeapon.s_special_weapons_flags & PlayerSpecialWeapon.SW_FLAG_SHIELD) == 0 || other.gameObject.layer == 2)
		{
			other.SendMessage("OnPlayerTriggerEnter", null, SendMessageOptions.DontRequireReceiver);
		}
	}

	public virtual void OnTriggerStay(Collider other)
	{
		if ((PlayerSpecialWeapon.s_special_weapons_flags & PlayerSpecialWeapon.SW_FLAG_SHIELD) != 0)
		{
			globals.s_weapon_type = eStatsWeaponType.SWT_SHIELD;
			// The shield deals 7 damage per second to everything touching it. The weapon type is
			// set around the call so kills are credited to the shield.
			other.SendMessage("OnDamage", Time.deltaTime * 7f, SendMessageOptions.DontRequireReceiver);
			globals.s_weapon_type = eStatsWeaponType.SWT_NONE;
		}
	}

	public virtual void SetFullHealth()
	{
		health = 100f;
		UpdateHealthBar();
	}

	public virtual void OnBonusPickUp(eBonusType bonus_type)
	{
		switch (bonus_type)
		{
		case eBonusType.BONUS_HEALTH:
			// Health bonus adds 50, capped at 100.
			health = Mathf.Min(100f, health + 50f);
			UpdateHealthBar();
			break;
		case eBonusType.BONUS_COIN:
			OnAddScore(100);
			break;
		case eBonusType.BONUS_LIFE:
			lifes_cnt++;
			// The life bonus caps at s_max_lifes_cnt, so 4 becomes 5 and then back to 4. Counts of
			// 50 or more are left as they are.
			if (lifes_cnt > s_max_lifes_cnt && lifes_cnt < 50)
			{
				lifes_cnt = s_max_lifes_cnt;
			}
			UpdateLivesCnt();
			break;
		case eBonusType.BONUS_WEAPON:
			// The weapon bonus raises the main gun only up to the last tier.
			if (weapon_upgrade < weapons_list.Length - 1)
			{
				weapon_upgrade++;
				OnWeaponUpgrade();
			}
			break;
		case eBonusType.BONUS_BOMB:
			break;
		case eBonusType.BONUS_RANDOM:
			OnAddScore(100);
			break;
		case eBonusType.BONUS_COIN_10:
			OnAddCoins(10);
			break;
		case eBonusType.BONUS_COIN_50:
			OnAddCoins(50);
			break;
		case eBonusType.BONUS_COIN_100:
			OnAddCoins(100);
			break;
		case eBonusType.BONUS_COIN_200:
			OnAddCoins(200);
			break;
		case eBonusType.BONUS_POINTS:
			OnAddScore(100);
			break;
		case eBonusType.BONUS_SW_ROCKETS:
			// Special weapon bonuses use type indices: 1 rockets, 0 time warp, 3 shield, 2
			// lightning. The same mapping is used by the shop methods.
			special_weapons[1].UpgradeWeapon();
			break;
		case eBonusType.BONUS_SW_TIMEWARP:
			special_weapons[0].UpgradeWeapon();
			break;
		case eBonusType.BONUS_SW_SHIELD:
			special_weapons[3].UpgradeWeapon();
			break;
		case eBonusType.BONUS_SW_LIGHTING:
			special_weapons[2].UpgradeWeapon();
			break;
		}
	}

	/// <summary>
	/// Writes the player state to PlayerPrefs, with every key suffixed by the game mode. Mid-level
	/// saves wait 0.25 seconds of scaled time first. Special weapons with an empty game_state_name
	/// are not saved.
	/// </summary>
	public virtual IEnumerator OnSaveCheckpoint(bool _level_end)
	{
		if (!_level_end)
		{
			yield return new WaitForSeconds(0.25f);
		}
		PlayerPrefs.SetFloat(RuntimeServices.op_Addition("player_health", globals.GetGMSufix()), health);
		PlayerPrefs.SetInt(RuntimeServices.op_Addition("player_lifes_cnt", globals.GetGMSufix()), lifes_cnt);
		PlayerPrefs.SetInt(RuntimeServices.op_Addition("player_score", globals.GetGMSufix()), s_player_score);
		PlayerPrefs.SetInt(RuntimeServices.op_Addition("player_coins", globals.GetGMSufix()), s_player_coins);
		PlayerPrefs.SetInt(RuntimeServices.op_Addition("wu", globals.GetGMSufix()), weapon_upgrade);
		PlayerPrefs.SetInt(RuntimeServices.op_Addition("wu_2", globals.GetGMSufix()), weapon_upgrade_2);
		PlayerPrefs.SetInt(RuntimeServices.op_Addition("wu_3", globals.GetGMSufix()), weapon_upgrade_3);
		PlayerPrefs.SetInt(RuntimeServices.op_Addition("wu_turret", globals.GetGMSufix()), weapon_upgrade_turret);
		PlayerPrefs.SetInt(RuntimeServices.op_Addition("wu_side_planes", globals.GetGMSufix()), weapon_upgrade_side_planes);
		for (int i = 0; i < special_weapons.Length; i++)
		{
			if (special_weapons[i] != null && !(special_weapons[i].game_state_name == string.Empty))
			{
				PlayerPrefs.SetInt(RuntimeServices.op_Addition(special_weapons[i].game_state_name, globals.GetGMSufix()), special_weapons[i].upgrade);
			}
		}
		globals.SaveStatsOverall();
		// A level-end save deletes the camera position, so the next load starts at the beginning
		// of the level. It also saves high scores and clears the survival checkpoint.
		if (_level_end)
		{
			PlayerPrefs.DeleteKey(RuntimeServices.op_Addition("camera_pos_z", globals.GetGMSufix()));
			globals.SaveHighScores();
			if (globals.IsSurvival() && GameplaySurvival.s_instance != null)
			{
				GameplaySurvival.OnClearCheckPoint();
			}
		}
		else
		{
			// A mid-level save stores the camera z along with the bonus, stats and survival state
			// that OnLoadCheckpoint restores.
			PlayerPrefs.SetFloat(RuntimeServices.op_Addition("camera_pos_z", globals.GetGMSufix()), m_cam_transform.position.z);
			BonusManager.s_instance.OnSaveCheckPoint();
			globals.SaveStats();
			if (globals.IsSurvival() && GameplaySurvival.s_instance != null)
			{
				GameplaySurvival.s_instance.OnSaveCheckPoint();
			}
		}
	}

	/// <summary>
	/// Loads only if a player health key exists; OnSaveStartCheckpoint deletes it on a fresh start.
	/// Loaded values have floors: health at least 100, lives at least 2, coins at least 500, and
	/// the main gun never below its current tier.
	/// </summary>
	public virtual void OnLoadCheckpoint()
	{
		if (PlayerPrefs.HasKey(RuntimeServices.op_Addition("player_health", globals.GetGMSufix())))
		{
			health = Mathf.Max(100f, PlayerPrefs.GetFloat(RuntimeServices.op_Addition("player_health", globals.GetGMSufix()), 100f));
			lifes_cnt = Mathf.Max(2, PlayerPrefs.GetInt(RuntimeServices.op_Addition("player_lifes_cnt", globals.GetGMSufix()), 3));
			s_player_score = PlayerPrefs.GetInt(RuntimeServices.op_Addition("player_score", globals.GetGMSufix()), 0);
			s_player_coins = Mathf.Max(500, PlayerPrefs.GetInt(RuntimeServices.op_Addition("player_coins", globals.GetGMSufix()), 0));
			weapon_upgrade = Mathf.Max(weapon_upgrade, PlayerPrefs.GetInt(RuntimeServices.op_Addition("wu", globals.GetGMSufix()), weapon_upgrade));
			weapon_upgrade_2 = PlayerPrefs.GetInt(RuntimeServices.op_Addition("wu_2", globals.GetGMSufix()), weapon_upgrade_2);
			weapon_upgrade_3 = PlayerPrefs.GetInt(RuntimeServices.op_Addition("wu_3", globals.GetGMSufix()), weapon_upgrade_3);
			weapon_upgrade_turret = PlayerPrefs.GetInt(RuntimeServices.op_Addition("wu_turret", globals.GetGMSufix()), weapon_upgrade_turret);
			weapon_upgrade_side_planes = PlayerPrefs.GetInt(RuntimeServices.op_Addition("wu_side_planes", globals.GetGMSufix()), weapon_upgrade_side_planes);
			for (int i = 0; i < special_weapons.Length; i++)
			{
				if (special_weapons[i] != null && !(special_weapons[i].game_state_name == string.Empty))
				{
					special_weapons[i].upgrade = PlayerPrefs.GetInt(RuntimeServices.op_Addition(special_weapons[i].game_state_name, globals.GetGMSufix()), special_weapons[i].upgrade);
				}
			}
			// The camera z, bonuses and stats are restored only for a mid-level save. The triggers
			// are then searched again from the restored position.
			if (PlayerPrefs.HasKey(RuntimeServices.op_Addition("camera_pos_z", globals.GetGMSufix())))
			{
				float cam_z = PlayerPrefs.GetFloat(RuntimeServices.op_Addition("camera_pos_z", globals.GetGMSufix()));
				Vector3 position = m_cam_transform.position;
				position.z = cam_z;
				m_cam_transform.position = position;
				BonusManager.s_instance.OnLoadCheckPoint();
				globals.LoadStats();
				camera_movement.s_instance.SeekTriggers(false);
			}
		}
	}

	public virtual void OnSaveStartCheckpoint()
	{
		MonoBehaviour.print("SaveStartCheckPoint()");
		// Records the level and difficulty and removes the health key, so a stale checkpoint is
		// not loaded on the next start.
		PlayerPrefs.SetInt(RuntimeServices.op_Addition("level_ix", globals.GetGMSufix()), s_level_ix);
		PlayerPrefs.SetInt(RuntimeServices.op_Addition("difficulty", globals.GetGMSufix()), globals.s_difficulty);
		PlayerPrefs.DeleteKey(RuntimeServices.op_Addition("player_health", globals.GetGMSufix()));
	}

	public virtual void ShowInfoText(TextID _text_id)
	{
		// When globals.s_chinese_version is set, text ids below 5 are not shown.
		if (!globals.s_chinese_version || (int)_text_id >= 5)
		{
			StartCoroutine_Auto(ShowInfoText(TextsLibrary.s_texts[(int)_text_id], false, null));
		}
	}

	/// <summary>
	/// Shows a banner: it fades in over 0.25 seconds with alpha = 1 − timer × 4 (0.6 at 0.1 seconds
	/// left), holds for 2 seconds, then fades out over 0.5 seconds with alpha = timer × 2. Text
	/// goes to full alpha, the background to 0.3 and the icon to 0.5. Calls running at the same
	/// time share the same objects.
	/// </summary>
	public virtual IEnumerator ShowInfoText(string _info_text, bool _check_point, Texture _icon)
	{
		if (gui_info_text == null || gui_info_texture == null || gui_info_icon == null)
		{
			yield break;
		}
		if (!globals.s_chinese_version || _check_point)
		{
			gui_info_text.text = _info_text;
			gui_info_text.gameObject.active = true;
			gui_info_texture.gameObject.active = true;
			float alpha_timer = 0.25f;
			float alpha = 0f;
			Color text_color;
			Color texture_color;
			Color icon_color;
			if (_icon != null)
			{
				gui_info_icon.texture = _icon;
				gui_info_icon.gameObject.active = true;
			}
			// Checkpoint banners use a teal background, and other messages a dark red one.
			gui_info_texture.color = ((!_check_point) ? new Color(0.26f, 0f, 0f, 1f) : new Color(0f, 0.46875f, 0.4453125f, 1f));
			while (alpha_timer > 0f)
			{
				alpha = 1f - alpha_timer * 4f;
				text_color = gui_info_text.material.color;
				text_color.a = alpha;
				gui_info_text.material.color = text_color;
				texture_color = gui_info_texture.color;
				texture_color.a = 0.3f * alpha;
				gui_info_texture.color = texture_color;
				icon_color = gui_info_icon.color;
				icon_color.a = 0.5f * alpha;
				gui_info_icon.color = icon_color;
				alpha_timer -= Time.deltaTime;
				yield return null;
			}
			text_color = gui_info_text.material.color;
			text_color.a = 1f;
			gui_info_text.material.color = text_color;
			texture_color = gui_info_texture.color;
			texture_color.a = 0.3f;
			gui_info_texture.color = texture_color;
			icon_color = gui_info_icon.color;
			icon_color.a = 0.5f;
			gui_info_icon.color = icon_color;
			yield return new WaitForSeconds(2f);
			alpha_timer = 0.5f;
			while (alpha_timer > 0f)
			{
				alpha = alpha_timer * 2f;
				text_color = gui_info_text.material.color;
				text_color.a = alpha;
				gui_info_text.material.color = text_color;
				texture_color = gui_info_texture.color;
				texture_color.a = 0.3f * alpha;
				gui_info_texture.color = texture_color;
				icon_color = gui_info_icon.color;
				icon_color.a = 0.5f * alpha;
				gui_info_icon.color = icon_color;
				alpha_timer -= Time.deltaTime;
				yield return null;
			}
			gui_info_texture.gameObject.active = false;
			gui_info_text.gameObject.active = false;
			gui_info_icon.gameObject.active = false;
		}
	}

	public virtual void OnEnableControls()
	{
		m_controls_enabled = true;
	}

	public virtual void OnDisableControls()
	{
		m_controls_enabled = false;
	}

	/// <summary>
	/// Applies a shop purchase by slot: 1 to 5 are the weapon and support tiers, 6 sets lives to
	/// the level plus 1 (at most 4), and 7 to 10 set special weapon upgrades by type index. Tier
	/// objects are not switched here, so OnWeaponUpgrade must run for the change to take effect.
	/// </summary>
	public virtual void UpdateWeaponsFromShop(int _weapon_slot, int _weapon_upgrade)
	{
		switch (_weapon_slot)
		{
		case 1:
			weapon_upgrade = _weapon_upgrade;
			break;
		case 2:
			weapon_upgrade_2 = _weapon_upgrade;
			break;
		case 3:
			weapon_upgrade_3 = _weapon_upgrade;
			break;
		case 4:
			weapon_upgrade_turret = _weapon_upgrade;
			break;
		case 5:
			weapon_upgrade_side_planes = _weapon_upgrade;
			break;
		case 6:
			lifes_cnt = Mathf.Min(_weapon_upgrade + 1, s_max_lifes_cnt);
			UpdateLivesCnt();
			break;
		case 7:
			special_weapons[0].upgrade = _weapon_upgrade;
			break;
		case 8:
			special_weapons[3].upgrade = _weapon_upgrade;
			break;
		case 9:
			special_weapons[2].upgrade = _weapon_upgrade;
			break;
		case 10:
			special_weapons[1].upgrade = _weapon_upgrade;
			break;
		}
		UpdateSpecialWeaponTextures();
		UpdateScoreAndCoins();
	}

	/// <summary>
	/// Snapshot taken on entering the shop, which ShopStatsPost compares against afterwards.
	/// </summary>
	public virtual void ShopStatsStore()
	{
		s_stats_weapon_upgrade = weapon_upgrade;
		s_stats_weapon_upgrade_2 = weapon_upgrade_2;
		s_stats_weapon_upgrade_3 = weapon_upgrade_3;
		s_stats_weapon_upgrade_turret = weapon_upgrade_turret;
		s_stats_weapon_upgrade_side_planes = weapon_upgrade_side_planes;
		s_stats_lifes = lifes_cnt;
		s_stats_weapon_upgrade_TIMEWARP = special_weapons[0].upgrade;
		s_stats_weapon_upgrade_SHIELD = special_weapons[3].upgrade;
		s_stats_weapon_upgrade_LIGHTING = special_weapons[2].upgrade;
		s_stats_weapon_upgrade_ROCKETS = special_weapons[1].upgrade;
		s_stats_coins = s_player_coins;
	}

	public virtual void AnalyticsPostShopData(string _item_name, int old_upgrade, int new_upgrade)
	{
		if (new_upgrade > old_upgrade)
		{
			// Only increases are posted, and negative levels are posted as 0.
			Analytics.PostMissionEvent(_item_name, Mathf.Max(new_upgrade, 0));
		}
	}

	public virtual void ShopStatsPost()
	{
		AnalyticsPostShopData("Shop_Cannon", s_stats_weapon_upgrade, weapon_upgrade);
		AnalyticsPostShopData("Shop_Bombs", s_stats_weapon_upgrade_2, weapon_upgrade_2);
		AnalyticsPostShopData("Shop_Rockets", s_stats_weapon_upgrade_3, weapon_upgrade_3);
		AnalyticsPostShopData("Shop_Turret", s_stats_weapon_upgrade_turret, weapon_upgrade_turret);
		AnalyticsPostShopData("Shop_SidePlanes", s_stats_weapon_upgrade_side_planes, weapon_upgrade_side_planes);
		AnalyticsPostShopData("Shop_Lifes", s_stats_lifes, lifes_cnt);
		AnalyticsPostShopData("Shop_Timewarp", s_stats_weapon_upgrade_TIMEWARP, special_weapons[0].upgrade);
		AnalyticsPostShopData("Shop_Shield", s_stats_weapon_upgrade_SHIELD, special_weapons[3].upgrade);
		AnalyticsPostShopData("Shop_Lightning", s_stats_weapon_upgrade_LIGHTING, special_weapons[2].upgrade);
		AnalyticsPostShopData("Shop_SuperRockets", s_stats_weapon_upgrade_ROCKETS, special_weapons[1].upgrade);
		Analytics.PostMissionEvent("Shop_Enter_Coins", s_stats_coins);
		// Coins spent = coins on entry − coins now, floored at 0 so coins gained in the shop do
		// not show as negative spending.
		Analytics.PostMissionEvent("Shop_Spend_Coins", Mathf.Max(s_stats_coins - s_player_coins, 0));
	}

	/// <summary>
	/// Hides the HUD of every special weapon, then shows only the slotted ones, so weapons of
	/// unselected planes stay hidden.
	/// </summary>
	public virtual void UpdateSpecialWeaponTextures()
	{
		for (int i = 0; i < special_weapons.Length; i++)
		{
			if (special_weapons[i] != null)
			{
				special_weapons[i].HideGui();
			}
		}
		for (int j = 0; j < special_weapons_slots.Length; j++)
		{
			if (special_weapons_slots[j] != null)
			{
				special_weapons_slots[j].UpdateGui();
			}
		}
		m_gui_need_update = true;
	}

	/// <summary>
	/// Places the four slot buttons on a grid of columns 0..5 and rows for the chosen layout.
	/// </summary>
	public virtual void RecalcAllSpecialWeaponTextures(eButtonLayout _button_layout)
	{
		if (_button_layout == eButtonLayout.BL_MID)
		{
			RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_SHIELD, 0, 0);
			RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_LIGHTING, 0, 1);
			RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_TIMEWARP, 5, 1);
			RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_ROCKETS, 5, 0);
		}
		else if (_button_layout == eButtonLayout.BL_LEFT)
		{
			RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_SHIELD, 0, 0);
			RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_LIGHTING, 0, 1);
			RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_TIMEWARP, 0, 3);
			RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_ROCKETS, 0, 2);
		}
		else if (_button_layout == eButtonLayout.BL_LEFT_DOWN)
		{
			RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_SHIELD, 0, 0);
			RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_LIGHTING, 0, 1);
			RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_TIMEWARP, 2, 0);
			RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_ROCKETS, 1, 0);
		}
		else if (_button_layout == eButtonLayout.BL_RIGHT)
		{
			RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_SHIELD, 5, 2);
			RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_LIGHTING, 5, 3);
			RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_TIMEWARP, 5, 1);
			RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_ROCKETS, 5, 0);
		}
		else if (_button_layout == eButtonLayout.BL_RIGHT_DOWN)
		{
			RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_SHIELD, 4, 0);
			RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_LIGHTING, 3, 0);
			RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_TIMEWARP, 5, 1);
			RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_ROCKETS, 5, 0);
		}
		else if (_button_layout == eButtonLayout.BL_LANDSCAPE)
		{
			RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_SHIELD, 0, 0);
			RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_LIGHTING, 0, 1);
			RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_TIMEWARP, 0, 3);
			RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_ROCKETS, 0, 2);
		}
		m_gui_need_update = true;
	}

	public virtual void RecalcSpecialWeaponTexturePos(eButtonLayout _button_layout, eSpecialWeaponType _weapon_type, int x_pos, int y_pos)
	{
		// With the bomb button shown, it takes row 1 of edge columns, so icons in those columns
		// move up one row.
		if (gui_settings.s_bomb_btn_visible && !globals.s_sony_xperia && (x_pos == 0 || (x_pos == 5 && _button_layout != eButtonLayout.BL_MID)))
		{
			y_pos++;
		}
		this.gui_bomb_btn.Visible = (gui_settings.s_bomb_btn_visible && !globals.s_sony_xperia && !(globals.s_nvidia_shield && PlatformUtils.IsLandscape()));
		for (int i = 0; i < special_weapons.Length; i++)
		{
			// Matches weapons by their weapon_slot against the given enum value.
			if (!(special_weapons[i] != null) || special_weapons[i].weapon_slot != _weapon_type)
			{
				continue;
			}
			if (PlatformUtils.IsLandscape() && (_button_layout == eButtonLayout.BL_LANDSCAPE || PlatformUtils.IsStandalone()))
			{
				// Landscape uses the slot index with 2 and 3 swapped, and mirrors it (3 − index)
				// except on standalone. Index 0 with wide scale 1 lands at x = 713 − shift, y =
				// 355. Index 3 lands at x = 623 − shift, y = 55.
				int slot_ix = (int)_weapon_type;
				switch (slot_ix)
				{
				case 3:
					slot_ix = 2;
					break;
				case 2:
					slot_ix = 3;
					break;
				}
				if (!PlatformUtils.IsStandalone())
				{
					slot_ix = 3 - slot_ix;
				}
				special_weapons[i].gui_quad_icon.Location = new Vector2(GUIMy.s_wide_scale * (-55f - 10f * (float)slot_ix * (float)slot_ix) + 768f - (float)m_gui_shift_x, GUIMy.s_wide_scale * (55f + 100f * (float)(3 - slot_ix)));
				special_weapons[i].gui_quad_counter.Location = special_weapons[i].gui_quad_icon.Location + new Vector2(GUIMy.s_wide_scale * -39f, GUIMy.s_wide_scale * 39f);
				special_weapons[i].gui_quad_icon.Scale = new Vector2(GUIMy.s_wide_scale, GUIMy.s_wide_scale);
				special_weapons[i].gui_quad_counter.Scale = new Vector2(GUIMy.s_wide_scale, GUIMy.s_wide_scale);
				if ((x_pos == 0 || (x_pos == 5 && _button_layout != eButtonLayout.BL_MID)) && y_pos == 1)
				{
					gui_bomb_btn.Location = new Vector2((float)((x_pos <= 2) ? (55 + 110 * x_pos + m_gui_shift_x) : (713 - 110 * (5 - x_pos) - m_gui_shift_x)), (float)(969 - 110 * y_pos)) + new Vector2(0f, 110f);
				}
			}
			else
			{
				// Portrait columns 0 to 2 count from the left as 55 + 110 × column + shift.
				// Columns 3 to 5 count from the right as 713 − 110 × (5 − column) − shift. Rows
				// are at 969 − 110 × row. Column 5, row 0 with shift 43 gives (670, 969).
				special_weapons[i].gui_quad_icon.Location = new Vector2((float)((x_pos <= 2) ? (55 + 110 * x_pos + m_gui_shift_x) : (713 - 110 * (5 - x_pos) - m_gui_shift_x)), (float)(969 - 110 * y_pos));
				special_weapons[i].gui_quad_counter.Location = special_weapons[i].gui_quad_icon.Location + new Vector2((x_pos <= 2) ? (-43f) : 37f, 39f);
				if ((x_pos == 0 || (x_pos == 5 && _button_layout != eButtonLayout.BL_MID)) && y_pos == 1)
				{
					gui_bomb_btn.Location = special_weapons[i].gui_quad_icon.Location + new Vector2(0f, 110f);
				}
			}
			if (special_weapons[i].gui_quad_active_icon != null)
			{
				special_weapons[i].gui_quad_active_icon.Location = special_weapons[i].gui_quad_icon.Location;
				special_weapons[i].gui_quad_active_icon.Scale = special_weapons[i].gui_quad_icon.Scale;
			}
			if (special_weapons[i].gui_quad_xperia_icon != null)
			{
				special_weapons[i].gui_quad_xperia_icon.Location = special_weapons[i].gui_quad_icon.Location + new Vector2(-35f, -10f);
			}
			if (special_weapons[i].gui_quad_xbox_icon != null)
			{
				special_weapons[i].gui_quad_xbox_icon.Location = special_weapons[i].gui_quad_icon.Location + new Vector2(-35f, -10f);
			}
		}
	}

	/// <summary>
	/// Switches to the weapon tiers for the current levels. While a special weapon disables the
	/// cannon, every main tier is silenced and the new tier is only recorded. Bomb tiers are only
	/// swapped, because bombs fire on demand. A third-weapon level of −1 turns it off. Turret and
	/// side planes follow whether their level is −1.
	/// </summary>
	public virtual void OnWeaponUpgrade()
	{
		if (!PlayerSpecialWeapon.IsCannonEnabled())
		{
			for (int i = 0; i < weapons_list.Length; i++)
			{
				weapons_list[i].EnableShooting(false);
			}
			if (weapon_upgrade != -1 && weapon_upgrade < weapons_list.Length)
			{
				active_weapons = weapons_list[weapon_upgrade];
			}
		}
		else if (weapon_upgrade != -1 && weapon_upgrade < weapons_list.Length)
		{
			if (active_weapons != null)
			{
				active_weapons.EnableShooting(false);
			}
			active_weapons = weapons_list[weapon_upgrade];
			active_weapons.EnableShooting(true);
		}
		if (weapon_upgrade_2 != -1 && weapon_upgrade_2 < weapons_2_list.Length)
		{
			active_weapons_2 = weapons_2_list[weapon_upgrade_2];
		}
		if (weapon_upgrade_3 != -1)
		{
			if (weapon_upgrade_3 < weapons_3_list.Length)
			{
				if (active_weapons_3 != null)
				{
					active_weapons_3.EnableShooting(false);
				}
				active_weapons_3 = weapons_3_list[weapon_upgrade_3];
				active_weapons_3.EnableShooting(true);
			}
		}
		else
		{
			if (active_weapons_3 != null)
			{
				active_weapons_3.EnableShooting(false);
			}
			active_weapons_3 = null;
		}
		if (turret_player != null)
		{
			turret_player.SetActiveRecursively(weapon_upgrade_turret != -1);
		}
		if (side_plane_left != null)
		{
			side_plane_left.gameObject.SetActiveRecursively(weapon_upgrade_side_planes != -1);
			if (weapon_upgrade_side_planes != -1)
			{
				side_plane_left.OnActivate();
			}
		}
		if (side_plane_right != null)
		{
			side_plane_right.gameObject.SetActiveRecursively(weapon_upgrade_side_planes != -1);
			if (weapon_upgrade_side_planes != -1)
			{
				side_plane_right.OnActivate();
			}
		}
		if (weapon_upgrade_side_planes == -1)
		{
			return;
		}
		// While side planes exist, every active slotted special weapon is told they are present.
		for (int j = 0; j < special_weapons_slots.Length; j++)
		{
			if (special_weapons_slots[j] != null && special_weapons_slots[j].IsWeaponActive())
			{
				special_weapons_slots[j].SidePlanesActivated();
			}
		}
	}

	/// <summary>
	/// Freezes the game, shows the game-over screen and posts play time as the camera distance from
	/// the start divided by the default speed.
	/// </summary>
	public virtual void OnGameOver()
	{
		gui_main_menu.s_game_over = true;
		Time.timeScale = 0f;
		s_paused = true;
		globals.SaveStatsOverall();
		gui_game_over.s_instance.gameObject.active = true;
		int play_time = (int)((!(camera_movement.s_default_speed > 0.1f)) ? 0f : ((camera_movement.s_camera_pos.z - cam_start_position.z) / camera_movement.s_default_speed));
		Analytics.PostMissionEventGroupBy("GameOver", play_time, 10, true, true);
		Analytics.PostScreen("GameOver");
	}

	/// <summary>
	/// Waits 3 seconds of scaled time with sound muted. If the player is still alive, it freezes
	/// the game, saves a level-end checkpoint (which also advances the level) and posts analytics.
	/// The kill percentages use integer division, and they are skipped when no enemies spawned.
	/// </summary>
	public virtual IEnumerator OnLevelWin()
	{
		AdsUtils.LoadAdsInterstitial(AdPlaceType.APT_VICTORY);
		AudioListener.volume = 0f;
		yield return new WaitForSeconds(3f);
		if (alive)
		{
			Time.timeScale = 0f;
			s_paused = true;
			SaveCheckpointStatic(true);
			string text = m_use_controlls_type.ToString();
			if (m_use_controlls_type == eControllsType.CTRL_KEYBOARD_OR_JOYSTICK)
			{
				text = ((InputMy.s_controller_type != ControllerType.CT_NONE) ? ((!globals.s_nvidia_shield) ? InputMy.s_controller_type.ToString() : "Shield") : "Keyboard");
			}
			Analytics.PostMissionEvent(RuntimeServices.op_Addition("Controls_", text), 1);
			Analytics.PostMissionEvent((!PlatformUtils.IsLandscape()) ? "Orientation_Portrait" : "Orientation_Landscape", 1);
			Analytics.PostMissionEventGroupBy("BombsCount", globals.s_stats_dropped_bombs_cnt, 10, true, true);
			if (globals.s_spawned_enemies_count != 0)
			{
				Analytics.PostMissionEventGroupBy("MissionKilledFireballPercent", 100 * globals.s_stats_killing_weapon[5] / globals.s_spawned_enemies_count, 10, true, true);
				Analytics.PostMissionEventGroupBy("MissionKilledFlamePercent", 100 * globals.s_stats_killing_weapon[2] / globals.s_spawned_enemies_count, 10, true, true);
			}
			Analytics.PostScreen("Victory");
			gui_victory_level.s_stast_type_name = globals.s_gizmo_dir;
			gui_victory_level.s_show_full_version_info = (s_level_ix == globals.s_first_mission_level_ix);
			gui_victory.s_instance.gameObject.active = true;
		}
	}

	public virtual Vector3 GetRelPos()
	{
		return m_rel_pos;
	}

	/// <summary>
	/// The bar covers the health that has been lost. In landscape, with wide scale 1 and health 60,
	/// its width is 150 × 0.4 = 60 and its x is 195 − 30 = 165.
	/// </summary>
	public virtual void UpdateHealthBar()
	{
		if (PlatformUtils.IsLandscape())
		{
			gui_health_bar.Location = new Vector2(GUIMy.s_wide_scale * (195f - 75f * (1f - health * 0.01f)) + (float)m_gui_shift_x, GUIMy.s_wide_scale * 117f);
			gui_health_bar.Width = (int)(GUIMy.s_wide_scale * 75f * 2f * (1f - health * 0.01f));
		}
		else
		{
			gui_health_bar.Location = new Vector2(445f - (129.5f - (float)m_gui_shift_x * 0.75f) * (1f - health * 0.01f) - (float)m_gui_shift_x * 0.5f, 76f);
			gui_health_bar.Width = (int)((129.5f - (float)m_gui_shift_x * 0.75f) * 2f * (1f - health * 0.01f));
		}
		m_gui_need_update = true;
	}

	/// <summary>
	/// Showing dims the bomb button to alpha 0.3 and shows the bars. Hiding restores the button,
	/// then flashes the dark bar red after 0.15 seconds for another 0.15 seconds. A new call clears
	/// the flag and resets the tint, which cancels a pending flash.
	/// </summary>
	public virtual IEnumerator ShowBombReloadBar(bool _show)
	{
		if (m_inside_bomb_reload_cr)
		{
			m_inside_bomb_reload_cr = false;
			gui_bomb_reload_bar_dark.Tint = new Color(0.588f, 0.588f, 0.588f, 1f);
		}
		gui_bomb_reload_bar.Visible = _show;
		gui_bomb_reload_bar_dark.Visible = _show;
		m_gui_need_update = true;
		gui_bomb_btn.Alpha = ((!_show) ? 1f : 0.3f);
		if (!_show)
		{
			m_inside_bomb_reload_cr = true;
			yield return new WaitForSeconds(0.15f);
			if (m_inside_bomb_reload_cr)
			{
				gui_bomb_reload_bar_dark.Tint = new Color(1f, 0f, 0f, 1f);
				gui_bomb_reload_bar_dark.Visible = true;
				m_gui_need_update = true;
				yield return new WaitForSeconds(0.15f);
				if (m_inside_bomb_reload_cr)
				{
					gui_bomb_reload_bar_dark.Tint = new Color(0.588f, 0.588f, 0.588f, 1f);
					gui_bomb_reload_bar_dark.Visible = false;
					m_gui_need_update = true;
				}
			}
		}
	}

	public virtual void UpdateBombReloadBar()
	{
		// The fill ratio is the remaining timer × fire rate. For example, 0.5 seconds at rate 2
		// gives a full bar of 1.
		float reload_ratio = active_weapons_2.GetBombReloadTimer() * active_weapons_2.cannon_firerate;
		if (PlatformUtils.IsLandscape())
		{
			gui_bomb_reload_bar.Location = new Vector2(GUIMy.s_wide_scale * (120f - 36.575f * reload_ratio) + (float)m_gui_shift_x, GUIMy.s_wide_scale * 253f);
			gui_bomb_reload_bar.Scale = new Vector2(1f, GUIMy.s_wide_scale * 1.1f);
			gui_bomb_reload_bar.Width = (int)(GUIMy.s_wide_scale * 0.55f * 133f * reload_ratio);
		}
		else
		{
			gui_bomb_reload_bar.Location = new Vector2(621.5f - (66.5f - (float)m_gui_shift_x * 0.25f) * reload_ratio - (float)m_gui_shift_x, 75f);
			gui_bomb_reload_bar.Width = (int)((66.5f - (float)m_gui_shift_x * 0.25f) * 2f * reload_ratio);
		}
		m_gui_need_update = true;
	}

	public virtual void UpdateLivesCnt()
	{
		// Lives are shown by moving the texture window 40 pixels per life, so 3 lives reads from x
		// = 248.
		gui_lifes.UV = new Vector2(128f + (float)lifes_cnt * 40f, 288f);
		m_gui_need_update = true;
	}

	public virtual int GetMaxWeaponUpgrade()
	{
		return weapons_list.Length - 1;
	}

	public virtual void ResyncMusicWithFade(bool _first_resync)
	{
		if (!(gui_settings.GetMusic() == null))
		{
		}
	}

	/// <summary>
	/// Pauses music if there is any, and always mutes the listener. PlayMusicAndSounds resumes the
	/// music and restores volume through gui_settings.
	/// </summary>
	public static void PauseMusicAndSounds()
	{
		if (gui_settings.GetMusic() != null)
		{
			gui_settings.GetMusic().Pause();
		}
		AudioListener.volume = 0f;
	}

	public static void PlayMusicAndSounds(bool _resync)
	{
		if (gui_settings.GetMusic() != null)
		{
			gui_settings.GetMusic().Play();
			gui_settings.ApplySoundVolume();
		}
		else
		{
			gui_settings.ApplySoundVolume();
		}
	}

	public virtual void StartPositionLerp()
	{
		ResetPlaneRotation();
		// The coroutine runs on the plane model itself, so it stops if that model is deactivated.
		plane_models_list[s_plane_model_ix].StartCoroutine_Auto(plane_models_list[s_plane_model_ix].StartPositionLerp());
	}

	/// <summary>
	/// Shows the on-screen joystick only in joypad scheme, and shadows only when graphic quality is
	/// above 0.
	/// </summary>
	public virtual void UpdateJoystickGui()
	{
		if (joystick_scr != null)
		{
			joystick_scr.gameObject.SetActiveRecursively(!globals.s_sony_xperia && m_use_controlls_type == eControllsType.CTRL_JOYPAD);
			joystick_scr.ResetInternal();
			m_gui_need_update = true;
		}
		if (plane_shadow != null)
		{
			plane_shadow.gameObject.active = gui_settings.s_graphic_quality > 0;
		}
		if (side_plane_left != null && side_plane_left.gameObject.active && side_plane_left.shadow != null)
		{
			side_plane_left.shadow.gameObject.active = gui_settings.s_graphic_quality > 0;
		}
		if (side_plane_right != null && side_plane_right.gameObject.active && side_plane_right.shadow != null)
		{
			side_plane_right.shadow.gameObject.active = gui_settings.s_graphic_quality > 0;
		}
	}

	public virtual Transform GetPlaneModelTransform()
	{
		return m_plane_transform;
	}

	public virtual weapons GetActiveWeapons()
	{
		return active_weapons;
	}

	public virtual void OnSetSmallCollider()
	{
		s_player_hit_radius_sq = s_player_hit_radius_small * s_player_hit_radius_small;
	}

	public virtual void OnSetNormalCollider()
	{
		s_player_hit_radius_sq = s_player_hit_radius * s_player_hit_radius;
	}

	/// <summary>
	/// Level end sets full health, at least 3 lives and non-negative coins, and advances the level.
	/// It unlocks mission (level − first) / 2 with integer division, so a first level of 2 and a
	/// new level of 7 gives 2. After the last mission it wraps to the first and stores the
	/// difficulty raised by 3.
	/// </summary>
	public static void SaveCheckpointStatic(bool _level_end)
	{
		if (_level_end)
		{
			s_instance.health = 100f;
			s_instance.lifes_cnt = Mathf.Max(3, s_instance.lifes_cnt);
			s_player_coins = Mathf.Max(0, s_player_coins);
			s_level_ix++;
			int prev_unlocked_ix = gui_main_menu.s_mission_unlocked_ix;
			gui_main_menu.s_mission_unlocked_ix = Mathf.Max((s_level_ix - globals.s_first_mission_level_ix) / 2, gui_main_menu.s_mission_unlocked_ix);
			PlayerPrefs.SetInt("MissionUnlockedIx", gui_main_menu.s_mission_unlocked_ix);
			if (gui_main_menu.s_mission_unlocked_ix > prev_unlocked_ix)
			{
				Analytics.PostMissionEvent("Completed", 1);
			}
			if (s_level_ix > globals.s_last_mission_level_ix)
			{
				s_level_ix = globals.s_first_mission_level_ix;
				PlayerPrefs.SetInt(RuntimeServices.op_Addition("difficulty", globals.GetGMSufix()), globals.s_difficulty + 3);
			}
		}
		else
		{
			// Mid-level saves are skipped while the player is dead. Otherwise they show text 1 as
			// a checkpoint banner.
			if (!s_instance.alive)
			{
				return;
			}
			s_instance.StartCoroutine_Auto(s_instance.ShowInfoText(TextsLibrary.s_texts[1], true, null));
		}
		PlayerPrefs.SetInt(RuntimeServices.op_Addition("level_ix", globals.GetGMSufix()), s_level_ix);
		s_instance.StartCoroutine_Auto(s_instance.OnSaveCheckpoint(_level_end));
	}

	public static void SetControllsType(int _controlls_type)
	{
		s_controlls_type = _controlls_type;
		m_use_controlls_type = (eControllsType)_controlls_type;
	}

	/// <summary>
	/// Only stores the value. The tilt gains are recalculated only in SetControllsSensitivity, so
	/// this setter must be called before that one.
	/// </summary>
	public static void SetControllsZeroPos(float _controlls_zero_pos)
	{
		s_controlls_zero_pos = _controlls_zero_pos;
	}

	public static void SetControllsSensitivity(float _controlls_sensitivity)
	{
		// The slider is clamped to 0.1..0.6 and inverted, so 0.6 gives 0.1 (gain 10) and 0.1 gives
		// 0.6 (gain about 1.67). With zero −0.5 and slider 0.35, all three gains are about 2.857.
		s_controlls_sensitivity = 0.7f - Mathf.Clamp(_controlls_sensitivity, 0.1f, 0.6f);
		s_acc_sens_min_y = 1f / Mathf.Min(s_controlls_sensitivity, 1f + s_controlls_zero_pos);
		s_acc_sens_max_y = 1f / Mathf.Min(s_controlls_sensitivity, 0.3f - s_controlls_zero_pos);
		s_acc_sens_x = 1f / s_controlls_sensitivity;
	}

	/// <summary>
	/// Pausing freezes time, opens the menu and saves stats. Resuming restores time and the
	/// joystick HUD, and keeps the screen saver off in tilt mode. It also resets the mouse
	/// reference so the scheme does not jump to mouse on the first frame.
	/// </summary>
	public static void WorldPause(bool _pause)
	{
		if (_pause)
		{
			Time.timeScale = 0f;
			if (s_gui_pause_menu != null)
			{
				s_gui_pause_menu.active = true;
				s_gui_pause_menu.SendMessage("OnShowPauseMenu");
				globals.SaveStatsOverall();
			}
			s_paused = true;
			PlatformUtils.EnableScreenSaver(InputMy.IsScreenSaverEnabled());
		}
		else
		{
			Time.timeScale = 1f;
			s_paused = false;
			if (s_player != null)
			{
				s_instance.UpdateJoystickGui();
			}
			bool screen_saver_enabled = !(m_use_controlls_type == eControllsType.CTRL_TILT);
			if (screen_saver_enabled)
			{
				screen_saver_enabled = InputMy.IsScreenSaverEnabled();
			}
			PlatformUtils.EnableScreenSaver(screen_saver_enabled);
			s_instance.m_prev_mouse_pos = (Vector2)Input.mousePosition;
		}
	}

	public virtual void Main()
	{
	}
}
