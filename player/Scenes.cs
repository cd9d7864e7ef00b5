// The scene table of DESIGN.md: each builder creates a scene's objects with the game's scripts and fills their
// inspector fields, as the scene file would; textures, clips, skins and fonts are blank placeholders named after
// the field they fill.
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Each mission takes two slots, its loading screen and then the mission, so mission n (1 to
	/// 10) loads at 3 + 2n and plays at 4 + 2n. For example, i = 0 gives slots 5 and 6, and i = 9
	/// gives 23 and 24. That is why the fixed scenes go on at 25.
	/// </summary>
	public static void Register()
	{
		EngineHost.RegisterScene(0, "first scene", FirstScene);
		EngineHost.RegisterScene(1, "splash", Splash);
		EngineHost.RegisterScene(2, "loading", () => LoadingScreen("loading_texture"));
		EngineHost.RegisterScene(3, "main menu", MainMenu);
		EngineHost.RegisterScene(4, "empty scene", () => Add<gui_empty_scene>("gui_empty_scene").mySkin = Skin());
		for (int i = 0; i < 10; i++) {
			// texture is declared inside the loop body, so each lambda captures its own name, from
			// loading_mission_1 to loading_mission_10, rather than one shared value.
			string texture = "loading_mission_" + (i + 1);
			EngineHost.RegisterScene(5 + 2 * i, "loading " + texture, () => LoadingScreen(texture));
			// Every mission slot builds through the same MissionScene.Build.
			EngineHost.RegisterScene(6 + 2 * i, "mission " + (i + 1), MissionScene.Build);
		}
		EngineHost.RegisterScene(25, "game over", GameOver);
		EngineHost.RegisterScene(26, "victory", Victory);
		EngineHost.RegisterScene(27, "end of game", EndOfGame);
	}

	// An object under parent (null: at the top), placed at local_pos from it.
	public static GameObject Obj(string name, Transform parent, Vector3 local_pos)
	{
		// The parent is set before localPosition, so local_pos is measured from the parent. With a
		// null parent it is a world position.
		GameObject obj = new GameObject(name);
		obj.transform.parent = parent;
		obj.transform.localPosition = local_pos;
		return obj;
	}

	/// <summary>
	/// Makes a new object at its parent's origin and returns the added component, not the object,
	/// so callers can fill its fields straight away.
	/// </summary>
	public static T Add<T>(string name, Transform parent = null) where T : Component
	{
		return Obj(name, parent, Vector3.zero).AddComponent<T>();
	}

	/// <summary>
	/// The size is 256 x 256 unless given.
	/// </summary>
	public static Texture2D Tex(string name, int w = 256, int h = 256)
	{
		return new Texture2D(w, h) { name = name };
	}

	/// <summary>
	/// The names run from name_0 to name_(n-1); for example, Texs("green_textures", 2) gives
	/// green_textures_0 and green_textures_1. An n of zero gives an empty array.
	/// </summary>
	public static Texture[] Texs(string name, int n)
	{
		Texture[] list = new Texture[n];
		for (int i = 0; i < n; i++)
			list[i] = Tex(name + "_" + i);
		return list;
	}

	/// <summary>
	/// Each call makes a new skin, so no two screens share one object.
	/// </summary>
	public static GUISkin Skin()
	{
		return new GUISkin { name = "mySkin" };
	}

	/// <summary>
	/// The clip gets the same name as its object. The source is only set up here, not played.
	/// </summary>
	public static AudioSource Sound(string name, Transform parent = null, bool loop = false)
	{
		AudioSource source = Add<AudioSource>(name, parent);
		source.clip = new AudioClip { name = name };
		source.loop = loop;
		return source;
	}

	// The settings screen, on the main menu and on a mission's pause menu.
	public static gui_settings Settings(GameObject obj, AudioSource button_sound)
	{
		gui_settings settings = obj.AddComponent<gui_settings>();
		settings.plane_front = Tex("plane_front");
		settings.white_texture = Tex("white_texture", 4, 4);
		settings.calibrate_slide_bar = Tex("calibrate_slide_bar", 24, 84);
		settings.button_sound = button_sound;
		settings.chain_texture = Tex("chain_texture", 16, 64);
		settings.check_mark = Tex("check_mark", 32, 32);
		settings.bomb_btn_texture = Tex("bomb_btn_texture", 64, 64);
		settings.buttons_layout_list = Texs("buttons_layout_list", 6);
		return settings;
	}

	// What the game keeps across scenes (globals with the input helper, the shared resources), and the first
	// loading screen, which reads the ads settings.
	static void FirstScene()
	{
		GameObject keep = new GameObject("globals");
		keep.AddComponent<globals>();
		keep.AddComponent<InputMy>();
		PreloadSharedResources shared = Add<PreloadSharedResources>("PreloadSharedResources");
		shared.materials_load = new Material[] { new Material { name = "materials_load", mainTexture = Tex("materials_load") } };
		// Ends with the same loading screen that scene 2 builds.
		LoadingScreen("loading_texture");
	}

	static void LoadingScreen(string texture)
	{
		gui_loading_screen screen = Add<gui_loading_screen>("gui_loading_screen");
		screen.mySkin = Skin();
		screen.loading_texture = Tex(texture, 320, 480);
	}

	static void Splash()
	{
		Add<Camera>("Main Camera");
		gui_splash_screen splash = Add<gui_splash_screen>("gui_splash_screen");
		splash.mySkin = Skin();
		// There are two splash pictures of 320 x 480, each with a show_time of 1.
		splash.splash_textures = new SplashTextureInfo[2];
		for (int i = 0; i < 2; i++)
			splash.splash_textures[i] = new SplashTextureInfo { splash_texture = Tex("splash_texture_" + i, 320, 480), show_time = 1 };
	}

	static void MainMenu()
	{
		// Music loops and button_sound does not. Game over and end of game add the same looping
		// Music; victory has none.
		Sound("Music", null, true);
		AudioSource button_sound = Sound("button_sound");
		Add<ScreenOrientationHandler>("ScreenOrientationHandler");

		// FontSet, the settings screen and the menu are all added to this one object, in that
		// order.
		GameObject obj = new GameObject("gui_main_menu");
		FontSet fonts = obj.AddComponent<FontSet>();
		fonts.font_small = new Font { name = "font_small" };
		fonts.font_medium = new Font { name = "font_medium" };
		fonts.font_large = new Font { name = "font_large" };

		Settings(obj, button_sound);

		GameObject debug = new GameObject("debug_texture");
		debug.AddComponent<GUITexture>().texture = Tex("debug_texture");
		// The object is switched off only after its GUITexture gets a texture. The menu still gets
		// a reference to that component through debug.guiTexture below.
		debug.active = false;

		gui_main_menu menu = obj.AddComponent<gui_main_menu>();
		menu.mySkin = Skin();
		menu.hole_texture = Tex("hole_texture", 16, 16);
		menu.debug_texture = debug.guiTexture;
		menu.green_textures = Texs("green_textures", 2);
		menu.siberia_textures = Texs("siberia_textures", 2);
		menu.egypt_textures = Texs("egypt_textures", 2);
		menu.sea_textures = Texs("sea_textures", 4);
		menu.help_screen_textures = Texs("help_screen_textures", 3);
		menu.background_texture = Tex("background_texture", 320, 480);
		menu.star_texture = Tex("star_texture", 16, 16);
		menu.achievement_locked_icon = Tex("achievement_locked_icon", 128, 128);
		menu.mission_gradient_texture = Tex("mission_gradient_texture", 16, 64);
		menu.online_score_icon = Tex("online_score_icon", 32, 32);
		menu.portrait_texture = Tex("portrait_texture", 32, 32);
		menu.landscape_texture = Tex("landscape_texture", 32, 32);
		menu.notification_badge_icon = Tex("notification_badge_icon", 32, 32);
	}

	static void GameOver()
	{
		Sound("Music", null, true);
		gui_game_over_level screen = Add<gui_game_over_level>("gui_game_over_level");
		screen.mySkin = Skin();
		screen.gui_game_over_texture = Tex("gui_game_over_texture", 320, 480);
	}

	static void Victory()
	{
		gui_victory_level screen = Add<gui_victory_level>("gui_victory_level");
		screen.mySkin = Skin();
		screen.gui_victory_texture = Tex("gui_victory_texture", 320, 480);
	}

	static void EndOfGame()
	{
		Sound("Music", null, true);
		gui_victory_finished_game_level screen = Add<gui_victory_finished_game_level>("gui_victory_finished_game_level");
		screen.mySkin = Skin();
		screen.screen_textures = Texs("screen_textures", 3);
		screen.ipad_texture = Tex("ipad_texture", 128, 128);
		screen.ipad_texture_selected = Tex("ipad_texture_selected", 128, 128);
		screen.iphone_texture = Tex("iphone_texture", 96, 96);
		screen.iphone_texture_selected = Tex("iphone_texture_selected", 96, 96);
	}
}
