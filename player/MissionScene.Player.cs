// The mission's player: the plane with its two models, three weapon groups, the special weapons, side planes and
// turret, and the HUD (quads under the GUIQuadMgr, texts and textures, the joystick).
using UnityEngine;
using static Scenes;

public static partial class MissionScene
{
	/// <summary>
	/// Builds the mission's player: a root plane object with its physics trigger, gun groups,
	/// turret and side planes, then the HUD, four plane models and seven special weapons, all wired
	/// into one player_controller. The helper methods each create one child object and fill its
	/// fields, and Player calls them in order. Quad parents under s_hud and SpecialWeapon's
	/// textures under s_gui, so s_hud must be set before Player runs, and Player assigns s_gui
	/// before building any special weapon. Side reads s_explosions[0], so the explosion sets must
	/// exist first. Player objects, cannons and fireballs share layer 10.
	/// </summary>
	const int c_player_layer = 10;

	/// <summary>
	/// The GUIQuadMgr that every Quad is parented under, also handed to the player as gui_manager;
	/// it is null until assigned, and any Quad call before that fails.
	/// </summary>
	static GUIQuadMgr s_hud;

	/// <summary>
	/// Places a quad at screen location (x, y) with size w by h, and sets uv to the atlas offset of
	/// its cut; for example gui_bomb_btn sits at (55, 859), is 100 by 100, and is cut at (400, 0).
	/// </summary>
	static GUIQuadObj Quad(string name, float x, float y, int w, int h, float u = 0, float v = 0)
	{
		GUIQuadObj quad = Add<GUIQuadObj>(name, s_hud.transform);
		quad.location = new Vector2(x, y);
		quad.width = w;
		quad.height = h;
		quad.uv = new Vector2(u, v);
		return quad;
	}

	static GUITexture GuiTexture(string name, Transform parent, float w, float h)
	{
		GUITexture t = Add<GUITexture>(name, parent);
		t.texture = Tex(name);
		// Centres the texture on its transform: w = h = 64 gives the rect (-32, -32, 64, 64).
		t.pixelInset = new Rect(-w / 2, -h / 2, w, h);
		return t;
	}

	static GUIText GuiText(string name, Transform parent, float x, float y)
	{
		GUIText t = Add<GUIText>(name, parent);
		t.transform.localPosition = new Vector3(x, y, 0);
		return t;
	}

	static weapons Gun(string name, Transform parent, int layer, BulletsManager bullets, float firerate, params Vector3[] cannons)
	{
		return Gun(Obj(name, parent, Vector3.zero), layer, bullets, firerate, cannons);
	}

	/// <summary>
	/// Works on an existing object: that object and each cannon child get the layer, and there is
	/// one cannon Transform per entry of cannons, at that local position. shoot_particle_list is
	/// set to an empty array rather than left null.
	/// </summary>
	static weapons Gun(GameObject obj, int layer, BulletsManager bullets, float firerate, params Vector3[] cannons)
	{
		obj.layer = layer;
		weapons w = obj.AddComponent<weapons>();
		w.bullet_canon_mng = bullets;
		w.cannon_firerate = firerate;
		w.cannon_list = new Transform[cannons.Length];
		for (int i = 0; i < cannons.Length; i++) {
			w.cannon_list[i] = Obj("cannon_" + i, obj.transform, cannons[i]).transform;
			w.cannon_list[i].gameObject.layer = layer;
		}
		w.shoot_particle = Add<ParticleEmitter>("shoot_particle", obj.transform);
		w.shoot_particle_list = new ParticleEmitter[0];
		w.shoot_sound = Sound("shoot_sound", obj.transform);
		return w;
	}

	static BulletsManager Bullets(string name, float speed, float damage, float life_time)
	{
		BulletsManager b = Add<BulletsManager>(name);
		b.speed = speed;
		b.damage = damage;
		b.life_time = life_time;
		return b;
	}

	// A weapon group: one child per upgrade level, each with more cannons than the one before.
	static GameObject WeaponGroup(string name, Transform player, BulletsManager bullets, float firerate, int levels)
	{
		GameObject group = Obj(name, player, Vector3.zero);
		for (int i = 0; i < levels; i++) {
			// Level i has i + 1 cannons, 3 apart and centred on x = 0, at z = 4. For example, i =
			// 1 gives x = -1.5 and 1.5, and i = 2 gives -3, 0 and 3.
			Vector3[] cannons = new Vector3[i + 1];
			for (int c = 0; c <= i; c++)
				cannons[c] = new Vector3(3f * c - 1.5f * i, 0, 4);
			Gun(name + "_" + i, group.transform, c_player_layer, bullets, firerate, cannons);
		}
		return group;
	}

	static T SpecialWeapon<T>(Transform player, eSpecialWeaponType type, eSpecialWeaponType slot, int upgrade, bool toggle, int ix) where T : PlayerSpecialWeapon
	{
		// The object is named after T, so two calls with the same T would give two objects of the
		// same name.
		string name = typeof(T).Name;
		T w = Add<T>(name, player);
		w.weapon_type = type;
		w.weapon_slot = slot;
		w.upgrade = upgrade;
		w.toggle = toggle;
		// Toggle weapons are not exclusive and cap at upgrade 1; the others are exclusive and cap
		// at 5.
		w.exclusive = !toggle;
		w.max_upgrade = toggle ? 1 : 5;
		// Drops the first three characters of the enum name and lowercases the rest: SW_TIMEWARP
		// gives "sw_timewarp".
		w.game_state_name = "sw_" + type.ToString().Substring(3).ToLower();
		// ix picks the atlas column: large icons at u = 100 * ix, small ones at u = 32 * ix. For
		// ix = 4 the icon is at 400 and the small icons at 128.
		w.gui_quad_icon = Quad(name + "_icon", 0, 0, 100, 100, 100 * ix, 0);
		w.gui_quad_counter = Quad(name + "_counter", 0, 0, 32, 32, 168, 288);
		w.gui_quad_xperia_icon = Quad(name + "_xperia_icon", 0, 0, 32, 32, 32 * ix, 400);
		w.gui_quad_xbox_icon = Quad(name + "_xbox_icon", 0, 0, 32, 32, 32 * ix, 432);
		w.gui_mac_icon = GuiTexture(name + "_mac_icon", s_gui, 64, 64);
		// Only toggle weapons get an active icon, cut from the row at v = 100 and hidden at start.
		if (toggle) {
			w.gui_quad_active_icon = Quad(name + "_active_icon", 0, 0, 100, 100, 100 * ix, 100);
			w.gui_quad_active_icon.visible = false;
			w.gui_mac_active_icon = GuiTexture(name + "_mac_active_icon", s_gui, 64, 64);
		}
		return w;
	}

	// A Sphere, Trail or flame object, off until its weapon is on: it damages what it touches in front of the plane
	// (a flame kills a plane on every difficulty). The side planes' ones fly at their places beside the player.
	static GameObject Fireball(string name, Transform player, float x, float hit)
	{
		// Placed 8 units ahead of its parent's origin, with x offsetting it to a side plane's
		// place.
		GameObject obj = Obj(name, player, new Vector3(x, 0, 8));
		obj.layer = c_player_layer;
		obj.AddComponent<SphereCollider>().isTrigger = true;
		((SphereCollider)obj.collider).radius = 8;
		PlayerFireballDamage damage = obj.AddComponent<PlayerFireballDamage>();
		damage.damage = hit;
		// Hits the air and ground layers only, so the crushable layer is not in the mask.
		damage.layer_mask = (1 << c_air_layer) | (1 << c_ground_layer);
		// Starts inactive together with all its children.
		obj.SetActiveRecursively(false);
		return obj;
	}

	static PlayerPlaneModel PlaneModel(string name, Transform player)
	{
		PlayerPlaneModel model = Add<PlayerPlaneModel>(name, player);
		model.plane_renderer = Mesh(name, model.transform, Vector3.zero);
		model.material_hit = Mat("material_hit");
		model.shadow = Obj("shadow", model.transform, Vector3.zero).transform;
		model.shield = Obj("shield", model.transform, Vector3.zero);
		model.wing_trail_left = Add<TrailRenderer>("wing_trail_left", model.transform);
		model.wing_trail_left.transform.localPosition = new Vector3(-5, 0, 0);
		model.wing_trail_right = Add<TrailRenderer>("wing_trail_right", model.transform);
		model.wing_trail_right.transform.localPosition = new Vector3(5, 0, 0);
		// Derives the texture name from the model's name: "plane_model_2" gives
		// "selection_texture_2".
		model.selection_texture = Tex(name.Replace("plane_model", "selection_texture"));
		return model;
	}

	static SidePlane Side(string name, float x, BulletsManager bullets)
	{
		// A root object with no parent, at the player's height of 20 and x = -13 or 13.
		GameObject obj = Obj(name, null, new Vector3(x, 20, 0));
		obj.layer = c_player_layer;
		// The gun sits on the side plane's own object, with one cannon that fires on its own at
		// rate 4.
		Gun(obj, c_player_layer, bullets, 4, new Vector3(0, 0, 4)).cannon_autofire = true;
		SidePlane side = obj.AddComponent<SidePlane>();
		// Needs s_explosions filled first; Build creates the explosion sets before it calls
		// Player.
		side.m_explosion = s_explosions[0].explosion_air;
		side.plane_model = Obj("plane_model", obj.transform, Vector3.zero).transform;
		side.shadow = Obj("shadow", obj.transform, Vector3.zero).transform;
		return side;
	}

	static player_controller Player()
	{
		// The root sits at height 20, the same height as the enemy plane templates.
		GameObject obj = Obj("player", null, new Vector3(0, 20, 0));
		obj.layer = c_player_layer;
		player_controller p = obj.AddComponent<player_controller>();
		obj.AddComponent<Rigidbody>();
		SphereCollider collider = obj.AddComponent<SphereCollider>();
		collider.isTrigger = true;
		collider.radius = 5;
		p.particle_explosion = Add<ParticleEmitter>("particle_explosion", obj.transform).gameObject;
		p.explosion_type = eExplosionSetType.EXPLOSION_SET_MEDIUM;
		p.start_coins = 300;
		p.shadow_offset = new Vector3(0, 0.5f, 0);

		// cannon_bullets is shared by the first weapon group, the turret and both side planes;
		// rocket_bullets by the third group and the rockets' fan.
		BulletsManager cannon_bullets = Bullets("cannon_bullets", 120, 10, 2);
		BulletsManager rocket_bullets = Bullets("rocket_bullets", 80, 20, 2.5f);
		// Group 1 has three levels of one to three cannons at rate 8, bombs have two levels at
		// rate 0.5, and rockets two levels at rate 2.
		p.player_weapons1 = WeaponGroup("player_weapons1", obj.transform, cannon_bullets, 8, 3);
		p.player_weapons2 = WeaponGroup("player_weapons2", obj.transform, Bullets("bomb_bullets", 40, 40, 2), 0.5f, 2);
		p.player_weapons3 = WeaponGroup("player_weapons3", obj.transform, rocket_bullets, 2, 2);
		// The cannons' bullets hit through their BulletsManager; the emitter holds the bullet speed that the
		// timewarp reads and changes.
		foreach (Transform level in p.player_weapons1.transform)
			level.GetComponent<weapons>().bullet_particle = Add<ParticleEmitter>("bullet_particle", level);
		// The turret fires cannon bullets at rate 3 from one cannon, 2 up and 2 ahead.
		p.turret_player = Gun("turret_player", obj.transform, c_player_layer, cannon_bullets, 3, new Vector3(0, 2, 2)).gameObject;
		p.side_plane_left = Side("side_plane_left", -13, cannon_bullets);
		p.side_plane_right = Side("side_plane_right", 13, cannon_bullets);

		// The HUD: quads cut from the atlas under the GUIQuadMgr, texts and textures on the screen.
		s_gui = Obj("gui", null, Vector3.zero).transform;
		p.gui_manager = s_hud;
		// The health and bomb reload bars start 0 wide; the dark reload bar starts 133 wide at the
		// same place.
		p.gui_health_bar = Quad("gui_health_bar", 445, 76, 0, 20, 0, 480);
		p.gui_bomb_reload_bar = Quad("gui_bomb_reload_bar", 621, 75, 0, 20, 0, 500);
		p.gui_bomb_reload_bar_dark = Quad("gui_bomb_reload_bar_dark", 621, 75, 133, 20, 0, 520);
		p.gui_bomb_btn = Quad("gui_bomb_btn", 55, 859, 100, 100, 400, 0);
		p.gui_background_1 = Quad("gui_background_1", 64, 64, 128, 128, 0, 128);
		p.gui_background_2 = Quad("gui_background_2", 256, 64, 256, 128, 128, 128);
		p.gui_background_3 = Quad("gui_background_3", 448, 64, 128, 128, 384, 128);
		p.gui_background_4 = Quad("gui_background_4", 576, 64, 128, 128, 512, 128);
		p.gui_background_5 = Quad("gui_background_5", 704, 64, 128, 128, 640, 128);
		p.gui_lifes = Quad("gui_lifes", 700, 150, 40, 40, 128, 288);
		p.gui_background_wide_left = GuiTexture("gui_background_wide_left", s_gui, 156, 237);
		p.gui_background_wide_right = GuiTexture("gui_background_wide_right", s_gui, 139, 208);
		p.gui_cursor = GuiTexture("gui_cursor", s_gui, 32, 32);
		p.gui_sw_selection_bg = GuiTexture("gui_sw_selection_bg", s_gui, 128, 128);
		p.gui_info_texture = GuiTexture("gui_info_texture", s_gui, 256, 32);
		// These positions are in viewport units from 0 to 1, so (0.5, 0.83) is centred
		// horizontally, near the top.
		p.gui_info_texture.transform.localPosition = new Vector3(0.5f, 0.83f, 0);
		p.gui_info_icon = GuiTexture("gui_info_icon", s_gui, 64, 64);
		p.gui_info_icon.transform.localPosition = new Vector3(0.5f, 0.74f, 0);
		p.gui_pause_texture = GuiTexture("gui_pause_texture", s_gui, 64, 64);
		p.gui_score = GuiText("gui_score", s_gui, 0.4f, 0.99f);
		p.gui_coins = GuiText("gui_coins", s_gui, 0.8f, 0.99f);
		p.gui_fps = GuiText("gui_fps", s_gui, 0, 0.9f);
		p.gui_info_text = GuiText("gui_info_text", s_gui, 0.5f, 0.858f);
		p.joystick_scr = Add<Joystick_2>("joystick_scr", s_gui);
		p.joystick_scr.gui_texture = p.joystick_scr.guiTexture;
		p.joystick_scr.gui_texture.texture = Tex("gui_texture");
		// This inset is not centred, unlike the ones GuiTexture sets: it starts at (60, 60) from
		// the transform.
		p.joystick_scr.gui_texture.pixelInset = new Rect(60, 60, 64, 64);
		p.joystick_scr.gui_texture_outline = GuiTexture("gui_texture_outline", p.joystick_scr.transform, 128, 128);

		// Models and special weapons: each model flies with the four weapons of the shop, and brings its own
		// weapon for the lightning's slot: the lightning, the sphere, the flamethrower or the trail.
		p.plane_models_list = new PlayerPlaneModel[4];
		// The four models are indexed 0 to 3 and named plane_model_1 to plane_model_4.
		for (int i = 0; i < 4; i++)
			p.plane_models_list[i] = PlaneModel("plane_model_" + (i + 1), obj.transform);
		Transform t = obj.transform;
		// The last argument, 0 to 6 across the seven weapons, gives each weapon its own atlas
		// column.
		PlayerSpecialWeaponTimewarp timewarp = SpecialWeapon<PlayerSpecialWeaponTimewarp>(t, eSpecialWeaponType.SW_TIMEWARP, eSpecialWeaponType.SW_TIMEWARP, 0, false, 0);
		timewarp.timewarp_sound = Sound("timewarp_sound", timewarp.transform);
		PlayerSpecialWeaponRockets rockets = SpecialWeapon<PlayerSpecialWeaponRockets>(t, eSpecialWeaponType.SW_ROCKETS, eSpecialWeaponType.SW_ROCKETS, 0, false, 1);
		// The fan fires 7 rockets over 90 degrees starting at -45, and stays inactive until the
		// weapon turns it on.
		weapons fan = Gun("special_weapon_rockets", rockets.transform, c_player_layer, rocket_bullets, 1, new Vector3(0, 0, 4));
		fan.spread_cnt = 7;
		fan.spread_range_angle = 90;
		fan.spread_range_offset = -45;
		fan.spread_rot_time = 0.5f;
		fan.spread_firerate = 10;
		fan.gameObject.active = false;
		rockets.special_weapon_rockets = fan;
		PlayerSpecialWeaponLightning lightning = SpecialWeapon<PlayerSpecialWeaponLightning>(t, eSpecialWeaponType.SW_LIGHTING, eSpecialWeaponType.SW_LIGHTING, 0, false, 2);
		lightning.special_weapon_lighting = Add<ParticleEmitter>("special_weapon_lighting", lightning.transform);
		lightning.lighting_sound = Sound("lighting_sound", lightning.transform);
		PlayerSpecialWeaponShield shield = SpecialWeapon<PlayerSpecialWeaponShield>(t, eSpecialWeaponType.SW_SHIELD, eSpecialWeaponType.SW_SHIELD, 0, false, 3);
		shield.shield_sound = Sound("shield_sound", shield.transform);
		// Flamethrower, sphere and trail all take the lightning's slot, start at upgrade 1 and are
		// toggles.
		PlayerSpecialWeaponFlamethrower flames = SpecialWeapon<PlayerSpecialWeaponFlamethrower>(t, eSpecialWeaponType.SW_FLAMETHROWER, eSpecialWeaponType.SW_LIGHTING, 1, true, 4);
		flames.cannons_enabled = false;
		PlayerSpecialWeaponSphere sphere = SpecialWeapon<PlayerSpecialWeaponSphere>(t, eSpecialWeaponType.SW_SPHERE, eSpecialWeaponType.SW_LIGHTING, 1, true, 5);
		PlayerSpecialWeaponTrail trail = SpecialWeapon<PlayerSpecialWeaponTrail>(t, eSpecialWeaponType.SW_TRAIL, eSpecialWeaponType.SW_LIGHTING, 1, true, 6);
		// Each plane weapon has a part for the player and one for each side plane, at their places.
		float[] side_x = { 0, -13, 13 };
		flames.flame_particle_emitters = new ParticleEmitter[3];
		sphere.special_weapon_gos = new GameObject[3];
		trail.special_weapon_gos = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			// Flames hit for 30, spheres and trails for 10.
			flames.flame_particle_emitters[i] = Fireball("flame_" + i, t, side_x[i], 30).AddComponent<ParticleEmitter>();
			sphere.special_weapon_gos[i] = Fireball("sphere_" + i, t, side_x[i], 10);
			trail.special_weapon_gos[i] = Fireball("trail_" + i, t, side_x[i], 10);
		}
		p.plane_models_list[0].player_special_weapon = lightning;
		p.plane_models_list[1].player_special_weapon = sphere;
		p.plane_models_list[2].player_special_weapon = flames;
		p.plane_models_list[3].player_special_weapon = trail;
		// Listed in the same order as the atlas columns 0 to 6.
		p.special_weapons_list = new PlayerSpecialWeapon[] { timewarp, rockets, lightning, shield, flames, sphere, trail };
		return p;
	}
}
