// The mission scene (6 + 2i): one level for every mission, built as a scene file would hold it.
using UnityEngine;

public static class MissionScene
{
	static player_controller Player;
	static GUIQuadMgr Hud;

	static GUIQuadObj Quad(string name, float x, float y, int w, int h)
	{
		GameObject obj = new GameObject(name);
		obj.transform.parent = Hud.transform;
		GUIQuadObj quad = obj.AddComponent<GUIQuadObj>();
		quad.location = new Vector2(x, y);
		quad.width = w;
		quad.height = h;
		return quad;
	}

	static T Element<T>(string name) where T : Component
	{
		return new GameObject(name).AddComponent<T>();
	}

	static GameObject Weapons(string name, int levels)
	{
		GameObject root = new GameObject(name);
		BulletsManager bullets = Element<BulletsManager>(name + " bullets");
		for (int i = 0; i < levels; i++) {
			weapons w = Element<weapons>(name + i);
			w.transform.parent = root.transform;
			w.gameObject.layer = 10;
			w.bullet_canon_mng = bullets;
			w.cannon_list = new Transform[0];
			w.shoot_particle_list = new ParticleEmitter[0];
		}
		return root;
	}

	static GameObject Bonus(string name)
	{
		GameObject template = new GameObject(name);
		template.AddComponent<bonus>();
		template.active = false;
		return template;
	}

	public static void Build()
	{
		GameObject cam = new GameObject("Main Camera");
		cam.AddComponent<Camera>();
		cam.AddComponent<camera_movement>();
		GameObject gui = new GameObject("gui camera");
		gui.AddComponent<Camera>();
		gui.AddComponent<GUIManager>();
		Hud = gui.AddComponent<GUIQuadMgr>();
		Hud.texture = new Texture2D(1024, 1024) { name = "hud" };

		BonusManager bonuses = Element<BonusManager>("bonuses");
		bonuses.bonus_health = Bonus("health");
		bonuses.bonus_life = Bonus("life");
		bonuses.bonus_weapon = Bonus("weapon");
		bonuses.bonus_coin_50 = Bonus("coin 50");
		bonuses.bonus_sw_shield = Bonus("shield");

		Player = Element<player_controller>("player");
		Player.transform.position = new Vector3(0, 20, 0);
		Player.player_weapons1 = Weapons("cannon", 3);
		Player.player_weapons2 = Weapons("bombs", 2);
		Player.player_weapons3 = Weapons("rockets", 2);
		Player.plane_models_list = new[] { Element<PlayerPlaneModel>("plane") };
		Player.special_weapons_list = new PlayerSpecialWeapon[4];
		for (int i = 0; i < 4; i++) {
			PlayerSpecialWeapon weapon = Element<PlayerSpecialWeapon>("special " + i);
			weapon.weapon_type = weapon.weapon_slot = (eSpecialWeaponType)i;
			weapon.upgrade = 0;
			weapon.gui_quad_icon = Quad("icon " + i, 0, 0, 100, 100);
			weapon.gui_quad_counter = Quad("counter " + i, 0, 0, 32, 32);
			weapon.gui_mac_icon = Element<GUITexture>("mac icon " + i);
			Player.special_weapons_list[i] = weapon;
		}
		Player.gui_manager = Hud;
		Player.gui_health_bar = Quad("health bar", 445, 76, 0, 20);
		Player.gui_bomb_reload_bar = Quad("bomb bar", 621, 75, 0, 20);
		Player.gui_bomb_reload_bar_dark = Quad("bomb bar dark", 621, 75, 133, 20);
		Player.gui_bomb_btn = Quad("bomb button", 55, 859, 100, 100);
		Player.gui_background_1 = Quad("hud 1", 64, 64, 128, 128);
		Player.gui_background_2 = Quad("hud 2", 256, 64, 256, 128);
		Player.gui_background_3 = Quad("hud 3", 448, 64, 128, 128);
		Player.gui_background_4 = Quad("hud 4", 576, 64, 128, 128);
		Player.gui_background_5 = Quad("hud 5", 704, 64, 128, 128);
		Player.gui_lifes = Quad("lives", 700, 150, 40, 40);
		Player.gui_background_wide_left = Element<GUITexture>("wide left");
		Player.gui_background_wide_right = Element<GUITexture>("wide right");
		Player.gui_cursor = Element<GUITexture>("cursor");
		Player.gui_sw_selection_bg = Element<GUITexture>("selection");
		Player.gui_info_texture = Element<GUITexture>("info");
		Player.gui_info_icon = Element<GUITexture>("info icon");
		Player.gui_score = Element<GUIText>("score");
		Player.gui_coins = Element<GUIText>("coins");
		Player.gui_info_text = Element<GUIText>("info text");
		Player.joystick_scr = Element<Joystick_2>("joystick");
		Player.joystick_scr.gui_texture = Element<GUITexture>("knob");
		Player.joystick_scr.gui_texture_outline = Element<GUITexture>("outline");

		GameObject pause = new GameObject("pause menu");
		pause.AddComponent<gui_settings>().in_game = true;
		pause.AddComponent<gui_pause_menu>();
		Player.gui_pause_menu = pause;
	}
}
