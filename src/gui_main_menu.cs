/*
 * Runs the game's front-end menu as a Unity component. Awake restores saved progress, local scores
 * and mission records from PlayerPrefs and builds the mission list, and Start links achievements
 * to missions and starts analytics and ad setup. Each frame Update moves list scrolling and the
 * background fade for the active screen, while OnGUI draws whichever screen m_menu_type selects.
 * Buttons on those screens either change m_menu_type or set m_load_level_ix, and a non-negative
 * m_load_level_ix makes OnGUI leave the menu. The mission, achievement and online-score lists
 * share one set of touch-scroll fields, so each list's Init method resets them first. Coroutines
 * fetch online scores, post score totals, load a notification banner and rebuild the layout after
 * a rotation, and static flags keep these loads from overlapping.
 */
using UnityEngine;
using UnityScript.Lang;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class gui_main_menu : MonoBehaviour{
/// <summary>
/// Assigned to GUI.skin at the start of every OnGUI pass. Awake hands it to FontSet.SetGuiFonts,
/// and OnOrientationChangedCR does so again after a rotation.
/// </summary>
public GUISkin mySkin;
public Texture hole_texture;
public GUITexture debug_texture;
/// <summary>
/// Awake reads these four arrays at fixed indices: green and siberia at 0 and 1, egypt at 0 and 1,
/// and sea at 0 to 3. Each array must be at least that long. The green entries and siberia[0] are
/// skipped only when globals.s_android_part_2 is set.
/// </summary>
public Texture[] green_textures;
public Texture[] siberia_textures;
public Texture[] egypt_textures;
public Texture[] sea_textures;
/// <summary>
/// Entries are replaced in place by landscape variants and restored from m_orig_help_textures.
/// Index 0 is the page the Help button opens first, and InitTutorial starts at index 1.
/// </summary>
public Texture[] help_screen_textures;
public AudioSource button_sound;
public Texture background_texture;
public Texture star_texture;
public Texture achievement_locked_icon;
public Texture mission_gradient_texture;
public Texture game_center_icon;
public Texture open_feint_icon;
public Texture online_score_icon;
public Texture portrait_texture;
public Texture landscape_texture;
/// <summary>
/// Tint for odd rows in the local and online score tables. color_score_column tints the Survival
/// column of the local table.
/// </summary>
public Color color_score_row = new Color(1f, 1f, 1f, 1f);
public Color color_score_column = new Color(1f, 1f, 1f, 1f);
public Texture notification_badge_icon;
private gui_settings m_gui_settings;
private FontSet m_font_set;
/// <summary>
/// Selects the active screen. OnGUI and Update dispatch on it, and Update sets the fade target from
/// whether it equals MENU_MAINMENU.
/// </summary>
private eMenuType m_menu_type = eMenuType.MENU_MAINMENU;
/// <summary>
/// Holds -1 while menus are shown. Any other value makes OnGUI stop drawing menus and load that
/// level, or first show help pages while the menu type is MENU_TUTORIAL.
/// </summary>
private int m_load_level_ix = -1;
/// <summary>
/// Checkpoint level indices read when Continue is pressed. A value of -1 means that mode has no
/// checkpoint, and the Survival slot in GUIContinue is then disabled.
/// </summary>
private int m_arcade_level_ix = -1;
private int m_survival_level_ix = -1;
/// <summary>
/// Built once in Awake in display order. score and kill_percentage are indexed [game_mode,
/// difficulty], so each is 2 by 3.
/// </summary>
private MissionData[] m_missions;
private GUIMy m_gui_keys_main;
private int m_score_difficulty;
private int m_score_game_mode;
/// <summary>
/// Mode saved as last played. GUIContinue places the "Recently Played" label over that mode's
/// button.
/// </summary>
private int m_last_played_game_mode;
/// <summary>
/// Update moves m_fade_alpha toward m_dest_fade_alpha at 4 units per second. OnGUI multiplies the
/// background colour by it, so the main menu is drawn at full brightness and other screens dim
/// toward 0.25.
/// </summary>
private float m_fade_alpha = 1.0f;
private float m_dest_fade_alpha = 1.0f;
/// <summary>
/// Loaded only on standalone builds that take the landscape or Chinese texture path in Awake. It is
/// drawn behind the background at alpha 0.45.
/// </summary>
private Texture m_background_texture_blur;
/// <summary>
/// Copies of the inspector assets taken before any replacement. OnOrientationChangedCR uses them to
/// load landscape variants by their original names or to put the portrait assets back.
/// </summary>
private Texture[] m_orig_help_textures;
private Texture m_orig_background_texture;
/// <summary>
/// Banner from NotificationLoadTextureCR and the link opened when it is tapped. An empty link means
/// a tap only hides the banner.
/// </summary>
private Texture m_notification_texture;
private string m_notification_link = string.Empty;
[System.NonSerialized]
static Array s_score_data;
[System.NonSerialized]
public static bool s_game_over;
[System.NonSerialized]
public static int s_mission_selected_ix;
[System.NonSerialized]
public static int s_mission_unlocked_ix;
[System.NonSerialized]
public static bool s_continue_enabled;
[System.NonSerialized]
public static bool s_initialized = false;
[System.NonSerialized]
public static bool s_show_high_score_msg;
[System.NonSerialized]
public static string[] s_difficulty_texts = new string[] {"Easy", "Medium", "Hard"};
[System.NonSerialized]
public static string[] s_difficulty_texts_translated = new string[] {"Easy", "Medium", "Hard"};
[System.NonSerialized]
public static string[] s_game_mode_texts = new string[] {"Arcade", "Survival"};
[System.NonSerialized]
public static string[] s_game_mode_texts_translated = new string[] {"Arcade", "Survival"};
[System.NonSerialized]
public static string[] s_score_mode_texts = new string[] {"Arcade", "Survival", "Arcade\nEndless"};
[System.NonSerialized]
public static string s_player_name = "Player";
[System.NonSerialized]
public static string s_player_name_online = string.Empty;
[System.NonSerialized]
static int s_max_score_cnt = 10;
[System.NonSerialized]
public static bool s_notification_try_load_texture = true;
[System.NonSerialized]
public static string s_push_notification_msg = string.Empty;
[System.NonSerialized]
static Vector2 m_list_scroll_pos = Vector2.zero;
[System.NonSerialized]
static Vector2 m_ach_list_scroll_pos = Vector2.zero;
[System.NonSerialized]
static Vector2 m_score_list_scroll_pos = Vector2.zero;
/// <summary>
/// Mirrors PlayerPrefs key "gl_ri". Start sets it once the install event has been posted.
/// </summary>
private bool s_install_reported = false;
[System.NonSerialized]
static bool s_piracy_check_done = false;
/// <summary>
/// Touch-scroll state shared by the mission, achievement and online-score lists.
/// m_list_scroll_speed is in pixels per second and is positive when the finger moves down. It is
/// subtracted from the scroll y.
/// </summary>
private int m_list_prev_mouse_pos_y;
private int m_list_start_mouse_pos_y;
private bool m_list_mouse_down = false;
private bool m_list_scrolling = false;
private bool m_list_wait_button_up = false;
private float m_list_scroll_speed = 0;
private float m_prev_shift_delta = 0;
private bool m_list_was_axis_input = false;
/// <summary>
/// Layout height of one mission slot, so slot i starts at i × 175 units in the scroll content.
/// </summary>
private int s_mission_select_height = 175;
private float m_start_mouse_pos_y = -666.0f;
/// <summary>
/// True while an Align coroutine runs. It blocks key and wheel stepping, drag handling and the
/// Start button.
/// </summary>
private bool m_moving = false;
/// <summary>
/// Finger y and selected index at touch start. On release they decide whether a short flick steps
/// exactly one mission from where the touch began.
/// </summary>
private float m_mission_select_start_scroll_pos_y = 0;
private int m_mission_ix_start_scroll = 0;
[System.NonSerialized]
public static string[] s_score_types_texts_4 = new string[] {"Easy", "Medium", "Hard", "=Old="};
[System.NonSerialized]
public static string[] s_score_types_texts_3 = new string[] {"Easy", "Medium", "Hard"};
/// <summary>
/// 0 to 2 selects the difficulty column of the per-mission table in GUIScore2, and 3 selects the
/// local name list.
/// </summary>
int score_type = 0;
[System.NonSerialized]
public static string[] s_score_endless_visibility_texts = new string[] {"Yes", "No"};
private string online_score = string.Empty;
/// <summary>
/// Online rows loaded so far, in server order. LoadOnlineScore appends pages of
/// m_online_score_row_count rows and stops adding pages at 200 rows.
/// </summary>
private Array m_online_score_data = new Array();
/// <summary>
/// Stops LoadOnlineScore from running twice at once. It also disables "Change name" and shows the
/// Loading strip in GUIOnlineScore.
/// </summary>
private bool m_inside_loading_score = false;
/// <summary>
/// Set to -1 by a fresh load, meaning unknown. my_pos ends up as a zero-based row index when the
/// player's own row is among the loaded rows.
/// </summary>
private int m_online_score_my_pos = -1;
private int m_online_score_my_score = -1;
private int m_online_score_total_count = -1;
/// <summary>
/// Cleared after a name change, so the next LoadOnlineScore posts the totals again under the new
/// name before reading.
/// </summary>
private bool m_score_posted = false;
[System.NonSerialized]
public static int s_online_score_diff = 0;
[System.NonSerialized]
public static int s_online_score_game_mode = 0;
/// <summary>
/// Sets the online row layout: pages of 20 rows, each 14.5 layout units high.
/// </summary>
public gui_main_menu()
{
	m_online_score_row_height = 14.5f;
	m_online_score_row_count = 20;
}
private float m_online_score_row_height;
private int m_online_score_row_count;
private bool m_first_focus_player_name_text_field;
/// <summary>
/// Used only on the keys-or-gamepad path of GUIChangeNameOnline. Its text is copied into the name
/// field while the keyboard is active.
/// </summary>
TouchScreenKeyboard m_keyboard;
/// <summary>
/// Current help page, plus how many GUIHelp calls still only draw the page. The countdown stops the
/// tap that opened a page from also advancing it.
/// </summary>
private int m_help_screen_ix = 0;
private int m_help_screen_delay_frames_cnt = 5;
[System.NonSerialized]
static bool s_inside_loading_notification_texture = false;

/// <summary>
/// Runs once per scene load before Start, and m_missions must exist before Start indexes it with
/// achievement mission indices. It restores difficulty, mode and unlock progress and migrates
/// stored data that lacks a VersionCode. It loads the local scores on the first load only, builds
/// the mission list, decides whether to open on score entry, and swaps in landscape textures.
/// </summary>
public virtual void Awake()
{
	s_initialized = true;
	useGUILayout = false;

	// Added at runtime and shared by every key-navigable button in this component. Those buttons
	// must sit between its BeginKeys and EndKeys calls.
	m_gui_keys_main = gameObject.AddComponent(typeof(GUIMy)) as GUIMy;

	m_menu_type = eMenuType.MENU_MAINMENU;
	m_load_level_ix = -1;

	m_gui_settings = GetComponent(typeof(gui_settings)) as gui_settings;
	// Starts in the narrow layout. GUIMainMenu and GUIHelp switch wide layout on only while they
	// draw in landscape.
	PlatformUtils.SetWideGui(false);
	
	m_font_set = GetComponent(typeof(FontSet)) as FontSet;
	// FontSet must be on the same GameObject, or this call throws on a null reference.
	m_font_set.SetGuiFonts(mySkin);
	
	// Caps the frame rate at 60 on standalone builds only.
	if(PlatformUtils.IsStandalone())
		Application.targetFrameRate = 60;
	// Small screens (the long side under 500 pixels, as 320x480) get the fastest quality level.
	if(!PlatformUtils.IsLandscape() && PlatformUtils.GetScreenHeight() < 500 || PlatformUtils.IsLandscape() && PlatformUtils.GetScreenWidth() < 500)
		QualitySettings.currentLevel = QualityLevel.Fastest;
	else
		QualitySettings.currentLevel = QualityLevel.Fast;
	// Restores normal time in case the previous scene left the game paused or slowed.
	Time.timeScale = 1;
	
	s_continue_enabled = PlayerPrefs.HasKey("level_ix");
	globals.s_difficulty = PlayerPrefs.HasKey("MissionSelectDifficulty") ? PlayerPrefs.GetInt("MissionSelectDifficulty", 0) : 0;
	m_score_difficulty = globals.s_difficulty;

	// A missing key falls back to Arcade, and the value is mirrored into m_score_game_mode.
	globals.s_game_mode = PlayerPrefs.HasKey("MissionSelectGameMode") ? PlayerPrefs.GetInt("MissionSelectGameMode", 0) : (int)eGameMode.GM_ARCADE;
	m_score_game_mode = globals.s_game_mode;

	s_mission_unlocked_ix = PlayerPrefs.HasKey("MissionUnlockedIx") ? PlayerPrefs.GetInt("MissionUnlockedIx", 0) : 0;
	// s_last_missions_ix + 1 is one past the last mission. GUIMissionSelect2 reads that as all
	// Arcade missions done, which unlocks Survival.
	if(globals.s_all_missions_unlocked)
		s_mission_unlocked_ix = globals.s_last_missions_ix + 1;
	// VersionCode is written at once, so the migration below runs only once per install, and only
	// on full builds.
	if(!globals.s_demo)
		if(!PlayerPrefs.HasKey("VersionCode"))
		{
			PlayerPrefs.SetInt("VersionCode", 2);
		
			// when full version is unlocked in lite version and player had clear data and game
			// then unlock all missions from version 1.0
			if(s_mission_unlocked_ix == globals.s_last_mission_ix_ver_1_0)
			{
				// Moves progress one past the last mission of the first content set and saves it,
				// opening the next mission.
				s_mission_unlocked_ix++;
				PlayerPrefs.SetInt("MissionUnlockedIx", s_mission_unlocked_ix);
			}
			
			// check difficulty and set to last level from 1.0 version (16) instead last level in 1.4.3 
			int diff = PlayerPrefs.GetInt("difficulty", 0);
			// The remap needs an Arcade checkpoint below level 6, a stored difficulty of 3 to 5,
			// and no saved "camera_pos_z". level_ix then becomes the 17th level after the first
			// mission level, and difficulty folds into 0 to 2 by modulo. For example, a stored 4
			// becomes 1.
			if(globals.LoadCheckpointLevelIndex(eGameMode.GM_ARCADE) < 6 && diff >= 3 && diff <= 5
				&& !PlayerPrefs.HasKey("camera_pos_z"))
			{
				PlayerPrefs.SetInt("level_ix", 16 + globals.s_first_mission_level_ix);
				PlayerPrefs.SetInt("difficulty", diff % 3);
			}
		}
	
	// Only the Chinese build replaces the drawn labels with localized text.
	if(globals.s_chinese_version)
	{
		for(int i=0; i<s_difficulty_texts.Length; i++)
			s_difficulty_texts_translated[i] = TextsLibrary.LocalizeText(s_difficulty_texts[i]);
		
		for(int i=0; i<s_game_mode_texts.Length; i++)
			s_game_mode_texts_translated[i] = TextsLibrary.LocalizeText(s_game_mode_texts[i]);
	}

	// s_score_data is static, so only the first Awake of the process reads scores from
	// PlayerPrefs.
	if(s_score_data == null)
	{
		s_score_data = new Array();

		// A row is read from PlayerPrefs only when both its name and value keys exist. Otherwise a
		// placeholder is made: slot 0 gets (10 − 0) × 1000 = 10000 and slot 9 gets 1000, so an
		// all-placeholder list is already in descending order.
		for(int i=0; i<s_max_score_cnt; i++)
		{
			PlayerScoreData data = new PlayerScoreData();
			if(PlayerPrefs.HasKey("ScoreName" + i) && PlayerPrefs.HasKey("ScoreValue" + i))
			{
				data.player_name = PlayerPrefs.GetString("ScoreName" + i);
				data.score = PlayerPrefs.GetInt("ScoreValue" + i);
			}
			else
			{
				// Placeholder rows carry this fixed name. The total_highest_score migration below
				// uses it to tell them from real entries.
				data.player_name = "AirAttack";
				data.score = (s_max_score_cnt - i) * 1000;
			}
			s_score_data.Add(data);
		}

		// A saved name means the player has entered a score before, which makes the fourth score
		// tab visible.
		if(PlayerPrefs.HasKey("PlayerName"))
		{
			s_player_name = PlayerPrefs.GetString("PlayerName");
			globals.s_endless_score_table_visible = true;
		}
		
		if(PlayerPrefs.HasKey("PlayerNameOnline"))
			s_player_name_online = PlayerPrefs.GetString("PlayerNameOnline");
	}
	
	// Mission levels start at scene 5 and each mission takes two scene slots. In the full list
	// mission 0 loads level 5 and the tenth loads 5 + 2 × 9 = 23. With s_android_part_2 the first
	// three missions are skipped but counting still starts at 5, so GetMissionName(3) loads level
	// 5.
	int first_lvl_ix = 5;
	Array missions = new Array();
	MissionData mission3 = null;
	if(!globals.s_android_part_2)
	{
		mission3 = new MissionData();
		mission3.mission_name = globals.GetMissionName(0);
		mission3.mission_texture = green_textures[0];
		mission3.object_name = string.Empty;
		mission3.level_ix = first_lvl_ix;
		missions.Add(mission3);
		first_lvl_ix += 2;
		
		mission3 = new MissionData();
		mission3.mission_name = globals.GetMissionName(1);
		mission3.mission_texture = green_textures[1];
		mission3.object_name = string.Empty;
		mission3.level_ix = first_lvl_ix;
		missions.Add(mission3);
		first_lvl_ix += 2;

		mission3 = new MissionData();
		mission3.mission_name = globals.GetMissionName(2);
		mission3.mission_texture = siberia_textures[0];
		mission3.object_name = string.Empty;
		mission3.level_ix = first_lvl_ix;
		missions.Add(mission3);
		first_lvl_ix += 2;
	}

	mission3 = new MissionData();
	mission3.mission_name = globals.GetMissionName(3);
	mission3.mission_texture = siberia_textures[1];
	mission3.object_name = string.Empty;
	mission3.level_ix = first_lvl_ix;
	missions.Add(mission3);
	first_lvl_ix += 2;

	mission3 = new MissionData();
	mission3.mission_name = globals.GetMissionName(4);
	mission3.mission_texture = egypt_textures[0];
	mission3.object_name = string.Empty;
	mission3.level_ix = first_lvl_ix;
	missions.Add(mission3);
	first_lvl_ix += 2;

	mission3 = new MissionData();
	mission3.mission_name = globals.GetMissionName(5);
	mission3.mission_texture = egypt_textures[1];
	mission3.object_name = string.Empty;
	mission3.level_ix = first_lvl_ix;
	missions.Add(mission3);
	first_lvl_ix += 2;

	mission3 = new MissionData();
	mission3.mission_name = globals.GetMissionName(6);
	mission3.mission_texture = sea_textures[0];
	mission3.object_name = string.Empty;
	mission3.level_ix = first_lvl_ix;
	missions.Add(mission3);
	first_lvl_ix += 2;

	mission3 = new MissionData();
	mission3.mission_name = globals.GetMissionName(7);
	mission3.mission_texture = sea_textures[1];
	mission3.object_name = string.Empty;
	mission3.level_ix = first_lvl_ix;
	missions.Add(mission3);
	first_lvl_ix += 2;

	mission3 = new MissionData();
	mission3.mission_name = globals.GetMissionName(8);
	mission3.mission_texture = sea_textures[2];
	mission3.object_name = string.Empty;
	mission3.level_ix = first_lvl_ix;
	missions.Add(mission3);
	first_lvl_ix += 2;

	mission3 = new MissionData();
	mission3.mission_name = globals.GetMissionName(9);
	mission3.mission_texture = sea_textures[3];
	mission3.object_name = string.Empty;
	mission3.level_ix = first_lvl_ix;
	missions.Add(mission3);
	first_lvl_ix += 2;

	// Converts the loosely typed Array to a typed array. m_missions indices therefore follow the
	// order of addition, not the GetMissionName index.
	m_missions = (MissionData[])missions.ToBuiltin(typeof(MissionData));
	missions = null;
	
	// Loads the 2 modes × 3 difficulties of score and kill percentage for each mission. Missing
	// keys read as 0.
	for(int i = 0; i < m_missions.Length; i++)
	{
		for(int game_mode=0; game_mode<2; game_mode++)
		for(int difficulty=0; difficulty<3; difficulty++)
		{
			m_missions[i].score[game_mode, difficulty] = PlayerPrefs.GetInt(globals.GetScoreID(i, game_mode, difficulty), 0);
			m_missions[i].kill_percentage[game_mode, difficulty] = PlayerPrefs.GetInt(globals.GetKillPercentageID(i, game_mode, difficulty), 0);
		}
	}

	// Migration for stores without total_highest_score. It takes the first non-placeholder local
	// row as the stored best. If every row is a placeholder, nothing is written and the check
	// repeats on the next Awake.
	if(!PlayerPrefs.HasKey("total_highest_score"))
	{
		for(int i=0; i<s_score_data.length; i++)
		if((s_score_data[i] as PlayerScoreData).player_name != "AirAttack")
		{	
			globals.s_total_highest_score = (s_score_data[i] as PlayerScoreData).score;
			PlayerPrefs.SetInt("total_highest_score", globals.s_total_highest_score);
			break;
		}
	}
	else
		globals.s_total_highest_score = PlayerPrefs.GetInt("total_highest_score", 0);
	
	// The Chinese build opens score entry only when s_show_high_score_msg was set. Other builds
	// open it after a game over when the endless score is visible and the last score beats any
	// local row. Since the list is sorted highest first, beating any row means the score
	// qualifies.
	if(globals.s_chinese_version)
	{
		if(s_show_high_score_msg)
		{
			s_show_high_score_msg = false;
			m_menu_type = eMenuType.MENU_ENTER_SCORE;
		}
	}
	else
	if(s_game_over && globals.s_endless_score_visible)
	{
		s_game_over = false;
		for(int i=0; i<s_score_data.length; i++)
		if(player_controller.s_player_score > (s_score_data[i] as PlayerScoreData).score)
		{
			m_menu_type = eMenuType.MENU_ENTER_SCORE;
			break;
		}
	}

	// Copies the inspector assets before they are replaced, so OnOrientationChangedCR can restore
	// or reload them by name later.
	m_orig_background_texture = background_texture;
	m_orig_help_textures = new Texture[help_screen_textures.Length];
	for(int i=0; i<help_screen_textures.Length; i++)
		m_orig_help_textures[i] = help_screen_textures[i];

	// In landscape or the Chinese build, each texture is swapped for the one GUIMy.LoadGUITexture
	// finds under the same name. The original is kept when nothing is returned.
	if(globals.s_chinese_version || PlatformUtils.IsLandscape())
	{
		for(int i=0; i<help_screen_textures.Length; i++)
		{
			Texture tex = GUIMy.LoadGUITexture(help_screen_textures[i].name);
			if(tex) help_screen_textures[i] = tex;
		}
		Texture tex2 = GUIMy.LoadGUITexture(background_texture.name);
		if(tex2) background_texture = tex2;
		if(PlatformUtils.IsStandalone())
			m_background_texture_blur = GUIMy.LoadGUITexture("menu_clr_blur");

		// Frees assets no longer referenced after the swap.
		Resources.UnloadUnusedAssets();
	}

	AdsUtils.InitBannerAds();
	Achievements.AuthenticateLocalPlayer();
	
	// Resets cursor and input state, so a key or click held across the scene change does not
	// trigger a menu button.
	GUIMy.ShowCursor();
	GUIMy.HideSystemCursor();
	InputMy.ClearState();
}

/// <summary>
/// Files each achievement into its mission's row for its game mode, using achievements_cnt as the
/// next free slot. Achievements whose mission_ix is past the end of m_missions are skipped, which
/// covers builds with fewer missions. After that, Start flushes cached reports, starts the menu
/// music and sets up analytics and ads.
/// </summary>
public virtual void Start()
{
	for(int i=0; i<Achievements.s_achievements.Length; i++)
	{
		AchievementMy data = Achievements.s_achievements[i];
		if(data.mission_ix < m_missions.Length)
		{
			m_missions[data.mission_ix].achievements[(int)data.game_mode, m_missions[data.mission_ix].achievements_cnt[(int)data.game_mode]] = data;
			m_missions[data.mission_ix].achievements_cnt[(int)data.game_mode]++;
		}
	}
	
	// Sends score and achievement reports that were cached while offline or out of the menu.
	Achievements.ReportScoresCached();
	Achievements.ReportAchievementsCached();

	GameObject obj = GameObject.Find("Music");
	if(obj && obj.audio) obj.audio.Play();
	
	// Runs once per process, guarded by the static flag, and only on full builds. A non-empty
	// package name that differs from the expected one sets globals.s_piracy_check. That flag
	// switches the analytics tracking IDs and enables the ads settings download.
	if(!globals.s_demo && !s_piracy_check_done && !globals.s_piracy_check)
	{
		s_piracy_check_done = true;
		string pack_name = PlatformUtils.GetPackageName();
		if(!string.IsNullOrEmpty(pack_name) && !string.IsNullOrEmpty(pack_name) && pack_name.ToLower() != "com.talroren.airattackhd")
			globals.s_piracy_check = true;
	}
	
	if(globals.s_piracy_check)
	{
		Analytics.s_tracking_ID[0] = Analytics.s_tracking_ID_piracy[0];
		Analytics.s_tracking_ID[1] = Analytics.s_tracking_ID_piracy[1];
	}
	else
	if(globals.s_demo)
	{
		Analytics.s_tracking_ID[0] = Analytics.s_tracking_ID_lite[0];
		Analytics.s_tracking_ID[1] = Analytics.s_tracking_ID_lite[1];
	}
	
	// The install event is posted once per install and only while the network is reachable, so an
	// offline first start retries on a later Start. The label carries the screen size, such as
	// "w1280_h720".
	s_install_reported = PlayerPrefs.GetInt("gl_ri", 0) == 1 ? true : false;
	if(!s_install_reported && Application.internetReachability != NetworkReachability.NotReachable)
	{
		s_install_reported = true;
		PlayerPrefs.SetInt("gl_ri", 1);
		Analytics.PostEvent(
			"Installed",
			"w" + Screen.width.ToString() + "_h" + Screen.height.ToString(),
			1
		);
	}
	
	// Logs the menu screen view and may show an interstitial ad when the menu opens.
	Analytics.PostScreen("MainMenu");
	AdsUtils.ShowAdsInterstitial(AdPlaceType.APT_MAIN_MENU);

	// The server ads settings are fetched only for the demo build or when the flag set above is
	// on.
	if(globals.s_piracy_check || globals.s_demo)
		StartCoroutine(LoadAdsSettingsFromServer());
}

/// <summary>
/// Downloads a short text of three semicolon-separated integers and stores each under the
/// PlayerPrefs key named by AdsUtils.s_ads_params[i], then reloads the ads settings. The loaded
/// flag is set before the request, so each process makes at most one attempt even if it fails.
/// </summary>
public virtual IEnumerator LoadAdsSettingsFromServer()
{
	if(!AdsUtils.s_ads_server_settings_loaded && Application.internetReachability != NetworkReachability.NotReachable)
	{
		AdsUtils.s_ads_server_settings_loaded = true;
		
		// The demo and full builds read different settings files.
		WWW www_settings = 
			new WWW(
				!globals.s_demo ?
				"http://www.talroren.example/notifications/android_p_1_5_1/notification_a.txt"
				: "http://www.talroren.example/notifications/android_lite/notification_a.txt");
		yield return www_settings;
		
		// Accepts only a successful reply of 1 to 19 bytes, such as "1;0;2". Any other reply
		// leaves the stored settings unchanged.
		if(www_settings != null && www_settings.error == null && www_settings.isDone && www_settings.size != 0 && www_settings.size < 20)
		{
			// A split that does not yield exactly three parts is ignored as a whole. A part that
			// fails to parse is stored as 0.
			string[] texts = www_settings.text.Split(';');
			if(texts.Length == 3)
			{
				for(int i=0; i<3; i++)
				{
					int ads_code = 0;
					if(!int.TryParse(texts[i], out ads_code)) ads_code = 0;
					PlayerPrefs.SetInt(AdsUtils.s_ads_params[i], ads_code);
				}
				AdsUtils.LoadSettings();
			}
		}

		// Ads are set up whether or not the download succeeded, based on whatever s_ads_enabled
		// holds at this point.
		if(globals.s_ads_enabled)
		{
			AdsUtils.InitAds();
			AdsUtils.InitBannerAds();
		}
	}
}

/// <summary>
/// Called by Unity several times per frame, once for each GUI event. Every screen therefore
/// redraws, and handles its buttons, on each call.
/// </summary>
public virtual void OnGUI()
{
	useGUILayout = false;
	GUI.skin = mySkin;
	
	// OnOrientationChangedCR sets this flag during a rotation and clears it after fonts and
	// textures reload, so nothing is drawn in between.
	if(ScreenOrientationHandler.s_wait_for_orientation_change)
		return;

	// When leaving the menu in tutorial mode, GUIHelp keeps showing pages until it sets
	// MENU_MAINMENU. The next call then takes the else branch and loads the level.
	if(m_load_level_ix != -1)
	{
		if(m_menu_type == eMenuType.MENU_TUTORIAL)
		{
			GUI.Label(PlatformUtils.GuiRect(160, 240, 20, 20), " ");
			// GUIHelp runs synchronously up to its first yield, so the page is drawn inside this
			// GUI pass even though it is started as a coroutine.
			StartCoroutine(GUIHelp());
			GUIMy.RenderCursor();
		}
		else
		{
			// Stops the menu music before the scene switch.
			GameObject obj = GameObject.Find("Music");
			if(obj && obj.audio)
				obj.audio.Stop();
			// The second argument is true for every level except the last two scenes. The About
			// screen uses levelCount − 1, so it gets false.
			globals.LoadLevelMy(m_load_level_ix, m_load_level_ix < Application.levelCount-2);
		}
	}
	else
	{
		GUI.Label(PlatformUtils.GuiRect(160, 240, 20, 20), " ");
		// Skipped on iPhone in mission select. There the screen draws its own boxes over most of
		// the area.
		if(background_texture && (!PlatformUtils.IsIPhone() || m_menu_type != eMenuType.MENU_MISSION_SELECT))
		{
			Color orig_col = GUI.color;
			if(PlatformUtils.IsLandscape())
			{
				// The blurred layer is drawn first, behind the background.
				if(PlatformUtils.IsStandalone() && m_background_texture_blur)
				{
					GUI.color = new Color(m_fade_alpha, m_fade_alpha, m_fade_alpha, 0.45f);
					GUI.DrawTexture(PlatformUtils.GuiRectFull(), m_background_texture_blur, ScaleMode.StretchToFill, false);
				}
				
				// (fade − 0.25) / 0.75 maps the fade range 0.25..1 onto an alpha of 0..1. A dimmed
				// screen therefore hides the landscape background, and a fade of 0.625 gives alpha
				// 0.5. The RGB multiply darkens the background as well.
				GUI.color = new Color(m_fade_alpha, m_fade_alpha, m_fade_alpha, (m_fade_alpha - 0.25f) / 0.75f);
				GUI.DrawTexture(PlatformUtils.GuiRectWide(0, 0, 854, 480), background_texture, ScaleMode.StretchToFill, false);
			}
			else
			{
				// Portrait keeps full opacity and only darkens through the RGB channels.
				GUI.color = new Color(m_fade_alpha, m_fade_alpha, m_fade_alpha, 1.0f);
				GUI.DrawTexture(PlatformUtils.GuiRectFull(), background_texture, ScaleMode.StretchToFill, false);
			}
			GUI.color = orig_col;
		}
		
		// Exactly one screen draws per pass. The settings screen is drawn by the gui_settings
		// component, which returns here through OnLeaveSettings.
		if(m_menu_type == eMenuType.MENU_CONTINUE)
			GUIContinue();
		else
		if(m_menu_type == eMenuType.MENU_MAINMENU)
			GUIMainMenu();
		else
		if(m_menu_type == eMenuType.MENU_MISSION_SELECT)
			GUIMissionSelect2();
		else
		if(m_menu_type == eMenuType.MENU_SCORE)
			GUIScore2();
		else
		if(m_menu_type == eMenuType.MENU_ACHIEVEMENTS)
			GUIAchievements();
		else
		if(m_menu_type == eMenuType.MENU_SETTINGS)
			m_gui_settings.GUIPlayerSettings();
		else
		if(m_menu_type == eMenuType.MENU_ENTER_SCORE)
			GUIEnterScore();
		else
		if(m_menu_type == eMenuType.MENU_HELP)
			StartCoroutine(GUIHelp());
		else
		if(m_menu_type == eMenuType.MENU_FULL_VERSION_INFO)
			GUIFullVersionInfo();
		else
		if(m_menu_type == eMenuType.MENU_ONLINE_SCORE)
			GUIOnlineScore();
		else
		if(m_menu_type == eMenuType.MENU_CHANGE_NAME_ONLINE)
			GUIChangeNameOnline();
		else
		if(m_menu_type == eMenuType.MENU_DEBUG)
			GUIDebug();

		GUIMy.RenderCursor();
	}
}

/// <summary>
/// Draws the vertical stack of main menu buttons. Each button also gets two chain textures and a
/// hole decoration. Button height is derived from the space left under the start position and the
/// number of rows. Rows appear only on builds and platforms that need them.
/// </summary>
public virtual void GUIMainMenu()
{
	// The six base rows are Continue, New Game, High Scores, Achievements, Settings and Help.
	// Credits, Exit and orientation rows add one each when shown.
	int btn_cnt = 6;
	if(globals.s_demo || globals.s_credits_in_mainmenu) btn_cnt++;
	if(!PlatformUtils.IsIPhoneOrIPad()) btn_cnt++;
	if(PlatformUtils.IsPortraitLandsapeChangeAllowed()) btn_cnt++;
	
	// Portrait builds start the stack at a y from GetGuiInvYPos, and landscape fixes it at 70 and
	// switches to the wide layout.
	float btn_start_pos_y = PlatformUtils.GetGuiInvYPos(PlatformUtils.IsIPhone() ? 68 : 78);
	if(PlatformUtils.IsLandscape())
	{
		btn_start_pos_y = 70;
		PlatformUtils.SetWideGui(true);
	}
	
	float my_pos_y = btn_start_pos_y;
	// The rows share the height below the start, minus a 10-unit margin, split 90% button and 10%
	// gap. With a start of 70 and 8 rows the share is 400 / 8 = 50, so each button is 45 units
	// with a 5-unit gap.
	float main_height = (480 - my_pos_y - 10) / btn_cnt;
	float space_height = main_height * 0.1f;
	main_height *= 0.9f;
	
	int main_width = 280;
	int x_pos = 20;
	
	// Debug builds show screen and GUI sizes in a top button that opens the debug screen.
	if(globals.s_debug)
	{
		Rect debug_rect = PlatformUtils.GuiRect(0, 0, 320, 40);
		debug_rect.x = 0;
		debug_rect.y = 0;
		if(GUI.Button(debug_rect, "W:" + Screen.width.ToString() + "  H:" + Screen.height.ToString() + " GX:" + PlatformUtils.GetGuiMaxSizeX().ToString()))
			m_menu_type = eMenuType.MENU_DEBUG;
	}

	// Portrait adds two chains that hang the first button from the top.
	if(!PlatformUtils.IsLandscape())
	{
		GUI.DrawTexture(PlatformUtils.GuiRect(x_pos + 50, my_pos_y, 15, 64), m_gui_settings.chain_texture);
		GUI.DrawTexture(PlatformUtils.GuiRect(x_pos + main_width - 50, my_pos_y, 15, 64), m_gui_settings.chain_texture);
	}

	my_pos_y += !globals.s_demo ? 10 : 5;

	// With no saved level, Continue is drawn disabled. GUI.enabled is turned back on right after
	// it, so later buttons stay active.
	if(!s_continue_enabled) GUI.enabled = false;
	
	// BeginKeys and EndKeys bracket every button that keys or a gamepad can move between.
	m_gui_keys_main.BeginKeys();
	
	GUI.DrawTexture(PlatformUtils.GuiRect(x_pos + 50, my_pos_y + 32, 15, 64), m_gui_settings.chain_texture);
	GUI.DrawTexture(PlatformUtils.GuiRect(x_pos + main_width - 50, my_pos_y + 32, 15, 64), m_gui_settings.chain_texture);

	if(m_gui_keys_main.Button(PlatformUtils.GuiRect(x_pos, my_pos_y, main_width, main_height), "Continue"))
	{
		// Reads the last played mode and both checkpoint levels. GUIContinue turns them into
		// mission indices.
		globals.s_game_mode = globals.LoadLastPlayedGameMode();
		m_last_played_game_mode = globals.s_game_mode;

		m_arcade_level_ix = globals.LoadCheckpointLevelIndex(eGameMode.GM_ARCADE);
		m_survival_level_ix = globals.LoadCheckpointLevelIndex(eGameMode.GM_SURVIVE);
		m_menu_type = eMenuType.MENU_CONTINUE;
		
		if(globals.s_ads_enabled)
		{
			AdsUtils.ShowAds();
			AdsUtils.RequestFreshAd();
		}
	}
	if(!s_continue_enabled) GUI.enabled = true;
	GUI.DrawTexture(PlatformUtils.GuiRect(x_pos + 20, my_pos_y + 0.25f * main_height, 16, 16), hole_texture);
	
	my_pos_y += main_height + space_height;
	
	GUI.DrawTexture(PlatformUtils.GuiRect(x_pos + 50, my_pos_y + 32, 15, 64), m_gui_settings.chain_texture);
	GUI.DrawTexture(PlatformUtils.GuiRect(x_pos + main_width - 50, my_pos_y + 32, 15, 64), m_gui_settings.chain_texture);

	// Only the menu type changes here. InitMissionSelect runs at the end of this method once the
	// new type is seen.
	if(m_gui_keys_main.Button(PlatformUtils.GuiRect(x_pos, my_pos_y, main_width, main_height), "New Game"))
	{
		m_menu_type = eMenuType.MENU_MISSION_SELECT;
		
		if(globals.s_ads_enabled && PlatformUtils.GuiAdsOffset())
		{
			AdsUtils.ShowAds();
			AdsUtils.RequestFreshAd();
		}
	}
	GUI.DrawTexture(PlatformUtils.GuiRect(x_pos + main_width - 60, my_pos_y + 0.4f * main_height, 16, 16), hole_texture);

	my_pos_y += main_height + space_height;
	
	GUI.DrawTexture(PlatformUtils.GuiRect(x_pos + 50, my_pos_y + 32, 15, 64), m_gui_settings.chain_texture);
	GUI.DrawTexture(PlatformUtils.GuiRect(x_pos + main_width - 50, my_pos_y + 32, 15, 64), m_gui_settings.chain_texture);

	if(m_gui_keys_main.Button(PlatformUtils.GuiRect(x_pos, my_pos_y, main_width, main_height), "High Scores"))
	{
		// Clears the cached online reply before the scores screen opens.
		online_score = string.Empty;
		m_menu_type = eMenuType.MENU_SCORE;
		
		if(globals.s_ads_enabled && PlatformUtils.GuiAdsOffset())
		{
			AdsUtils.ShowAds();
			AdsUtils.RequestFreshAd();
		}
	}
	GUI.DrawTexture(PlatformUtils.GuiRect(x_pos + main_width - 30, my_pos_y + 0.6f * main_height, 16, 16), hole_texture);
	
	my_pos_y += main_height + space_height;
	
	if(globals.s_use_achievements)
	{
		GUI.DrawTexture(PlatformUtils.GuiRect(x_pos + 50, my_pos_y + 32, 15, 64), m_gui_settings.chain_texture);
		GUI.DrawTexture(PlatformUtils.GuiRect(x_pos + main_width - 50, my_pos_y + 32, 15, 64), m_gui_settings.chain_texture);

		if(m_gui_keys_main.Button(PlatformUtils.GuiRect(x_pos, my_pos_y, main_width, main_height), "Achievements"))
		{
			// Resets the shared scroll state, so a fling left over from another list does not
			// carry into the achievements list.
			InitAchievementsView();
			m_menu_type = eMenuType.MENU_ACHIEVEMENTS;
			
			if(globals.s_ads_enabled && PlatformUtils.GuiAdsOffset())
			{
				AdsUtils.ShowAds();
				AdsUtils.RequestFreshAd();
			}
		}
		GUI.DrawTexture(PlatformUtils.GuiRect(x_pos + 30, my_pos_y + 0.4f * main_height, 16, 16), hole_texture);

		my_pos_y += main_height + space_height;
	}
	
	GUI.DrawTexture(PlatformUtils.GuiRect(x_pos + 50, my_pos_y + 32, 15, 64), m_gui_settings.chain_texture);
	GUI.DrawTexture(PlatformUtils.GuiRect(x_pos + main_width - 50, my_pos_y + 32, 15, 64), m_gui_settings.chain_texture);

	if(m_gui_keys_main.Button(PlatformUtils.GuiRect(x_pos, my_pos_y, main_width, main_height), "Settings"))
		m_menu_type = eMenuType.MENU_SETTINGS;
	GUI.DrawTexture(PlatformUtils.GuiRect(x_pos + main_width - 40, my_pos_y + 0.6f * main_height, 16, 16), hole_texture);

	my_pos_y += main_height + space_height;
	
	// The orientation row appears only when switching is allowed and both icons are assigned.
	if(PlatformUtils.IsPortraitLandsapeChangeAllowed() && portrait_texture && landscape_texture)
	{
		GUI.DrawTexture(PlatformUtils.GuiRect(x_pos + 50, my_pos_y + 32, 15, 64), m_gui_settings.chain_texture);
		GUI.DrawTexture(PlatformUtils.GuiRect(x_pos + main_width - 50, my_pos_y + 32, 15, 64), m_gui_settings.chain_texture);
		
		// Offers the opposite orientation. It follows the device's current tilt, so upside-down or
		// right-side landscape is kept.
		if(PlatformUtils.IsLandscape())
		{
			if(m_gui_keys_main.Button(PlatformUtils.GuiRect(x_pos, my_pos_y, main_width, main_height), new GUIContent("  Portrait", portrait_texture)))
			{
				// OnOrientationChangedCR blocks drawing until the new orientation takes effect,
				// then reloads the assets.
				ScreenOrientationHandler.SetScreenOrientation(
					Input.deviceOrientation == DeviceOrientation.PortraitUpsideDown ?
					ScreenOrientation.PortraitUpsideDown : ScreenOrientation.Portrait);
				
				StartCoroutine(OnOrientationChangedCR());
			}
		}
		else
		if(m_gui_keys_main.Button(PlatformUtils.GuiRect(x_pos, my_pos_y, main_width, main_height), new GUIContent("  Landscape", landscape_texture)))
		{
			ScreenOrientationHandler.SetScreenOrientation(
				Input.deviceOrientation == DeviceOrientation.LandscapeRight ?
				ScreenOrientation.LandscapeRight : ScreenOrientation.LandscapeLeft);
			
			StartCoroutine(OnOrientationChangedCR());
		}
			
		my_pos_y += main_height + space_height;
	}
	
	// Chains are drawn only when some row follows Help.
	if(globals.s_demo || globals.s_credits_in_mainmenu || !PlatformUtils.IsIPhoneOrIPad())
	{
		GUI.DrawTexture(PlatformUtils.GuiRect(x_pos + 50, my_pos_y, 15, 64), m_gui_settings.chain_texture);
		GUI.DrawTexture(PlatformUtils.GuiRect(x_pos + main_width - 50, my_pos_y, 15, 64), m_gui_settings.chain_texture);
	}
	
	if(m_gui_keys_main.Button(PlatformUtils.GuiRect(x_pos, my_pos_y, main_width, main_height), "Help"))
	{
		// Starts help at page 0, with the input delay reset.
		InitGUIHelp();
		m_menu_type = eMenuType.MENU_HELP;
		Analytics.PostEvent("Others", "Help", 1);
	}
	GUI.DrawTexture(PlatformUtils.GuiRect(x_pos + main_width - 70, my_pos_y + 0.25f * main_height, 16, 16), hole_texture);
	GUI.DrawTexture(PlatformUtils.GuiRect(x_pos + 40, my_pos_y + 0.6f * main_height, 16, 16), hole_texture);
	
	my_pos_y += main_height + space_height;
	
	// The demo shows "Full Version Info", while builds with s_credits_in_mainmenu show "About".
	// Both load the last scene.
	if(globals.s_demo || globals.s_credits_in_mainmenu)
	{
		if(!PlatformUtils.IsIPhoneOrIPad())
		{
			GUI.DrawTexture(PlatformUtils.GuiRect(x_pos + 50, my_pos_y, 15, 64), m_gui_settings.chain_texture);
			GUI.DrawTexture(PlatformUtils.GuiRect(x_pos + main_width - 50, my_pos_y, 15, 64), m_gui_settings.chain_texture);
		}

		if(m_gui_keys_main.Button(PlatformUtils.GuiRect(x_pos, my_pos_y, main_width, main_height), !globals.s_credits_in_mainmenu ? "Full Version Info" : "About"))
		{
			// The level is not loaded here: OnGUI loads it on its next call because
			// m_load_level_ix is set. The static flag tells that scene it was opened from the
			// menu.
			m_load_level_ix = Application.levelCount - 1;
			gui_victory_finished_game_level.s_from_main_menu = true;
			Analytics.PostEvent("Others", !globals.s_demo ? "FullVersionInfo" : "About", 1);
		}
		GUI.DrawTexture(PlatformUtils.GuiRect(x_pos + main_width - 70, my_pos_y + 0.6f * main_height, 16, 16), hole_texture);
		
		my_pos_y += main_height + space_height;
	}
	
	// The Exit button is left out on iPhone and iPad.
	if(!PlatformUtils.IsIPhoneOrIPad())
	{
		if(m_gui_keys_main.Button(PlatformUtils.GuiRect(x_pos, my_pos_y, main_width, main_height), "Exit game"))
			Application.Quit();
		GUI.DrawTexture(PlatformUtils.GuiRect(x_pos + 60, my_pos_y + 0.25f * main_height, 16, 16), hole_texture);

		my_pos_y += main_height + space_height;
	}
	
	my_pos_y += main_height + space_height;
	
	m_gui_keys_main.EndKeys();
	
	// Draws the banner only once a texture larger than 10×10 exists. By default the width is the
	// screen width times texture width / 768, capped at 1, so a 1024-wide texture fills the width.
	// The height keeps the texture's aspect ratio, and the banner sits at the bottom of the
	// screen.
	if(m_notification_texture && m_notification_texture.height > 10 && m_notification_texture.width > 10)
	{
		float relx = 768;
		float w = PlatformUtils.GetScreenWidth() * Mathf.Min(m_notification_texture.width / relx, 1);
		float h = w * m_notification_texture.height / m_notification_texture.width;
		Rect rect = new Rect((PlatformUtils.GetScreenWidth() - w) * 0.5f, PlatformUtils.GetScreenHeight() - h, w, h);
		
		if(!PlatformUtils.IsIPhoneOrIPad())
		if(PlatformUtils.IsLandscape())
		{
			// In landscape on platforms other than iPhone and iPad, the banner is 76 units high
			// and centred in the 854-wide layout. A 1024×256 texture has ratio 4, so it is 304
			// wide at x = 275.
			float tex_ratio = 1.0f * m_notification_texture.width / m_notification_texture.height;
			rect = PlatformUtils.GuiRectWide((854 - (tex_ratio * 76)) * 0.5f, 0, (tex_ratio * 76), 76);
		}
		else
		{	// calculate button height manualy
			// In portrait the banner covers the strip from the top of the screen down to where the
			// button stack begins.
			rect = PlatformUtils.GuiRectFull();
			rect.height = PlatformUtils.GuiRect(0, btn_start_pos_y, 1, 1).y;
		}

		GUI.DrawTexture(rect, m_notification_texture);
		
		// An invisible button over the banner handles taps. A tap hides the banner for the
		// session, opens the link if there is one, and logs the click.
		if(GUI.Button(rect, " ", new GUIStyle("button_hidden_icon")))
		{
			m_notification_texture = null;
			s_push_notification_msg = string.Empty;
			if(m_notification_link != string.Empty)
				Application.OpenURL(m_notification_link);
			NotificationClickedCR();
		}
		
		if(notification_badge_icon)
		{
			// Places a 32-unit badge in the banner's top-right corner. It is scaled by screen
			// width / 768, or by height on Android.
			float screen_scale = PlatformUtils.GetScreenWidth() / 768.0f;
			if(PlatformUtils.IsAndroid())
				screen_scale = PlatformUtils.GetScreenHeight() / 768.0f;
			rect.x = rect.xMax - 32 * screen_scale;
			rect.width = 32 * screen_scale;
			rect.height = 32 * screen_scale;
			GUI.DrawTexture(rect, notification_badge_icon);
		}
	}
	
	// Returns to the narrow layout so later GUI code is not affected by the wide mode.
	if(PlatformUtils.IsLandscape())
		PlatformUtils.SetWideGui(false);
	
	// Runs at the end of the pass in which New Game was pressed. Later passes draw mission select
	// instead, so this happens once per entry.
	if(m_menu_type == eMenuType.MENU_MISSION_SELECT)
		InitMissionSelect();
}

/// <summary>
/// Clears any leftover drag or glide and snaps the list to the mission nearest the saved scroll
/// position. The coroutine is started by name so UpdateMissionSelect3 can stop it with
/// StopCoroutine(string).
/// </summary>
public virtual void InitMissionSelect()
{
	m_list_mouse_down = false;
	m_list_scrolling = false;
	m_list_wait_button_up = false;
	m_list_scroll_speed = 0;
	m_prev_shift_delta = 0;
	
	m_list_was_axis_input = false;
	
	StartCoroutine("AlignSelectedMission3");
}

/// <summary>
/// Resets shared scroll state only. The achievement list keeps its own scroll offset.
/// </summary>
public virtual void InitAchievementsView()
{
	m_list_mouse_down = false;
	m_list_scrolling = false;
	m_list_wait_button_up = false;
	m_list_scroll_speed = 0;
	m_prev_shift_delta = 0;
	
	m_list_was_axis_input = false;
}

/// <summary>
/// Called at the end of every fresh online load, so the new table starts with no leftover motion.
/// </summary>
public virtual void InitOnlineScoreView()
{
	m_list_mouse_down = false;
	m_list_scrolling = false;
	m_list_wait_button_up = false;
	m_list_scroll_speed = 0;
	m_prev_shift_delta = 0;
	
	m_list_was_axis_input = false;
}

/// <summary>
/// Per-frame input for mission select. Keys and the wheel step one mission at a time. On touch
/// platforms a drag moves the list, a release lets it glide with decaying speed, and once the speed
/// drops below 300 the list snaps to a mission. A short fast flick steps exactly one mission from
/// where the touch began. The selected index always follows the scroll offset while dragging or
/// gliding.
/// </summary>
public virtual void UpdateMissionSelect3()
{
	// Flips the mouse y so 0 is at the top, matching GUI coordinates.
	int mouse_y = (int)(PlatformUtils.GetScreenHeight() - Input.mousePosition.y);
	// Despite its name, this holds the largest allowed scroll offset. With a last index of 9 it is
	// the GuiRect height of 9 × 175 + 50 = 1625 units.
	int list_width = (int)PlatformUtils.GuiRect(0, 0, 0, globals.s_last_missions_ix * s_mission_select_height + 50).height;
	
	// Only touches inside this band start a drag.
	Rect list_rect = PlatformUtils.GuiRect(0, 165, 325, 260);
	
	// Stepping is ignored while an alignment is animating.
	if(!m_moving)
	{
		if(InputMy.GetDownKey() || Input.GetAxis("Mouse ScrollWheel") < -0.001f) // scroll down
			SetNextMission(true);
		else if(InputMy.GetUpKey() || Input.GetAxis("Mouse ScrollWheel") > 0.001f) // scroll up
			SetNextMission(false);
	}

	if(Input.GetMouseButtonDown(0)) // start touch
	{
		if(mouse_y > list_rect.y && mouse_y < (list_rect.y + list_rect.height))
		{
			// A touch during an alignment stops both align coroutines, so the finger takes over
			// from the current offset.
			if(m_moving)
			{
				m_moving = false;
				StopCoroutine("AlignSelectedMission3");
				StopCoroutine("AlignSelectedMission");
			}
				
			// Records that this touch halted a glide, then stops all motion before the drag
			// starts.
			if(m_list_scroll_speed != 0)
				m_list_wait_button_up = true;
			m_list_scroll_speed = 0;
			m_list_scrolling = false;
			m_list_mouse_down = true;
			m_list_prev_mouse_pos_y = mouse_y;
			m_list_start_mouse_pos_y = mouse_y;
			
			m_mission_select_start_scroll_pos_y = mouse_y;
			m_mission_ix_start_scroll = s_mission_selected_ix;
		}
	}
	
	// While aligning, the coroutine owns the scroll offset, so the drag and glide code below is
	// skipped.
	if(m_moving)
		return;
	
	// Uses smoothed delta time, so one long frame does not produce a speed spike.
	float time = Time.smoothDeltaTime;
	
	// Standalone builds drag with the visible scrollbar instead.
	if(m_list_mouse_down && !PlatformUtils.IsStandalone()) // touch detected, move list
	{
		// A 5-pixel dead zone, so a plain tap does not scroll.
		if(!m_list_scrolling && Mathf.Abs(m_list_start_mouse_pos_y - mouse_y) > 5)
			m_list_scrolling = true;
		
		if(m_list_scrolling)
		{
			// The finger's movement is applied directly to the offset, in the opposite direction,
			// so the content follows the finger.
			int mouse_delta_y = mouse_y - m_list_prev_mouse_pos_y;
			m_list_scroll_pos.y -= mouse_delta_y;
			m_list_prev_mouse_pos_y = mouse_y;
			
			// The speed eases 20% of the way toward the latest sample each frame. If the finger
			// moves 10 px in 0.016 s, the sample is 625, so a speed of 0 becomes 125.
			if(time != 0)
				m_list_scroll_speed = Mathf.Lerp(m_list_scroll_speed, mouse_delta_y / time, 0.2f);
		}
	}
	
	// The glide keeps scrolling after release while the speed decays by a factor of (1 − dt) each
	// frame.
	if(!m_list_mouse_down && m_list_scroll_speed != 0) // calculate scroll when touch or axis input finished
	{
		float delta_pos = m_list_scroll_speed * time;
		m_list_scroll_pos.y -= delta_pos;

		// Over one second this leaves about a third of the starting speed.
		m_list_scroll_speed -= 1.0f * m_list_scroll_speed * time;

		if(Mathf.Abs(m_list_scroll_speed) < 300.0f)
		if(!m_moving)
		{
			// AlignSelectedMission3 reads m_list_scroll_speed before its first yield, so it picks
			// up the remaining speed before it is zeroed below.
			StartCoroutine("AlignSelectedMission3");
			m_list_scroll_speed = 0;
		}
	}
	
	if(m_list_mouse_down || m_list_scroll_speed != 0)
	{
		// Picks the mission nearest the offset. With 350-pixel slots, an offset of 900 gives
		// round(2.57) = 3.
		float real_height = PlatformUtils.GuiRect(0, 0, 0, s_mission_select_height).height;
		s_mission_selected_ix = (int)Mathf.Clamp(Mathf.Round(1.0f * m_list_scroll_pos.y / real_height), 0, globals.s_last_missions_ix);
	}
	
	// Hitting either end stops any glide.
	if(m_list_scroll_pos.y < 0){ m_list_scroll_pos.y = 0; m_list_scroll_speed = 0; }
	if(m_list_scroll_pos.y > list_width){ m_list_scroll_pos.y = list_width; m_list_scroll_speed = 0; }
	
	// On release, travel shorter than half the list height on touch devices counts as a flick or
	// tap. Travel slower than 300 snaps to the nearest mission. A faster flick restores the
	// starting index and steps one mission in the drag direction, and an upward finger move goes
	// to the next mission. On standalone, or after a longer drag with no speed left, the list
	// snaps to the nearest mission.
	if(Input.GetMouseButtonUp(0) && m_list_mouse_down) // stop touch
	{		
		float delta = Mathf.Abs(m_mission_select_start_scroll_pos_y - mouse_y);
		if(delta < (list_rect.height * 0.5f) && !PlatformUtils.IsStandalone())
		{
			if(!m_moving)
				if(Mathf.Abs(m_list_scroll_speed) <= 300)
					StartCoroutine("AlignSelectedMission3");
				else
				{
					// Steps from the index at touch start rather than the one the drag reached, so
					// a fast flick always moves exactly one mission.
					s_mission_selected_ix = m_mission_ix_start_scroll;
					SetNextMission(mouse_y < m_mission_select_start_scroll_pos_y);
				}
			m_list_scroll_speed = 0;
		}
		else // not click, so align current mission image now
			if(m_list_scroll_speed == 0)
				StartCoroutine("AlignSelectedMission3");
		
		// The release ends the drag, so the glide branch takes over on the following frames.
		m_list_mouse_down = false;
		m_list_wait_button_up = false;
	}
}

/// <summary>
/// Moves the selection one mission forward or back, clamped to 0..s_last_missions_ix, and animates
/// the list there. At either end the index stays put and the list re-centres on it.
/// </summary>
public virtual void SetNextMission(bool _next)
{
	int prev_ix = s_mission_selected_ix;

	if(_next)
	{
		prev_ix ++;
		if(prev_ix > globals.s_last_missions_ix) prev_ix = globals.s_last_missions_ix;
	}
	else
	{
		prev_ix --;
		if(prev_ix < 0) prev_ix = 0;
	}
	
	s_mission_selected_ix = prev_ix;
	// Started by name so a touch can stop it through StopCoroutine(string).
	StartCoroutine("AlignSelectedMission");
}

/// <summary>
/// Snaps the list to the nearest mission over 0.5 s. If the offset is already within 1 pixel of the
/// target, it only sets the exact position. m_moving stays true for the whole animation.
/// </summary>
public virtual IEnumerator AlignSelectedMission3()
{
	m_moving = true;
	float start_local_pos_y = m_list_scroll_pos.y;
	float start_speed = m_list_scroll_speed;
	// inv_timer turns the remaining time into a 1-to-0 fraction for SmoothStep.
	float move_timer = 0.5f;
	float inv_timer = 1.0f / move_timer;
	float real_height = PlatformUtils.GuiRect(0, 0, 0, s_mission_select_height).height;
	// The target is the mission nearest the current offset, which may differ from the previous
	// selection.
	s_mission_selected_ix = (int)Mathf.Clamp(Mathf.Round(1.0f * m_list_scroll_pos.y / real_height), 0, globals.s_last_missions_ix);
	float dest_pos_y = s_mission_selected_ix * real_height;
	
	if(Mathf.Abs(dest_pos_y - m_list_scroll_pos.y) > 1)
	while(move_timer > 0)
	{
		move_timer -= Time.deltaTime;
		start_local_pos_y -= start_speed * Time.deltaTime;
		start_speed -= start_speed * Time.deltaTime;
		// A virtual position keeps travelling with the decaying release speed. SmoothStep blends
		// from it, at fraction 1, to the target, at fraction 0, so the list starts with its
		// momentum and eases to a stop on the target.
		m_list_scroll_pos.y = Mathf.SmoothStep(dest_pos_y, start_local_pos_y, inv_timer * move_timer);
		yield return null;
	}
	// Ends on the exact target in case the last frame stopped short.
	m_list_scroll_pos.y = dest_pos_y;
	m_moving = false;
}

/// <summary>
/// Same easing as AlignSelectedMission3. The target here is the already chosen
/// s_mission_selected_ix, and there is no early exit when the list is already in place.
/// </summary>
public virtual IEnumerator AlignSelectedMission()
{
	m_moving = true;
	float start_local_pos_y = m_list_scroll_pos.y;
	float start_speed = m_list_scroll_speed;
	float move_timer = 0.5f;
	float inv_timer = 1.0f / move_timer;

	float real_height = PlatformUtils.GuiRect(0, 0, 0, s_mission_select_height).height;
	// The target comes from the selection set by SetNextMission, not from the current offset.
	float dest_pos_y = s_mission_selected_ix * real_height;

	while(move_timer > 0)
	{
		move_timer -= Time.deltaTime;
		start_local_pos_y -= start_speed * Time.deltaTime;
		start_speed -= start_speed * Time.deltaTime;
		m_list_scroll_pos.y = Mathf.SmoothStep(dest_pos_y, start_local_pos_y, inv_timer * move_timer);
		yield return null;
	}
	m_list_scroll_pos.y = dest_pos_y;

	// Records the mouse y when the animation ends.
	m_start_mouse_pos_y = Input.mousePosition.y;
	m_moving = false;
}

/// <summary>
/// Free scrolling for the achievements list, with no snapping. Axis input scrolls at a fixed rate
/// while held and stops on release. Touch drags and glides like mission select, but the glide
/// simply stops below 10 px/s.
/// </summary>
public virtual void UpdateAchievementSelect()
{
	int mouse_y = (int)(PlatformUtils.GetScreenHeight() - Input.mousePosition.y);
	// Content height is one 60-unit row per achievement plus one spare row. The largest offset is
	// this height minus the visible 400-unit view.
	int list_height = (int)PlatformUtils.GuiRect(0, 0, 0, (Achievements.s_achievements.Length + 1) * 60).height;
	
	Rect list_rect = PlatformUtils.GuiRect(0, 30, 320, 400);
	
	// A full axis deflection scrolls one view height per second. Releasing the axis clears the
	// speed at once.
	float axisInput = InputMy.GetVerticalAxisRaw();
	if(axisInput != 0)
	{
		m_list_scrolling = true;
		m_list_scroll_speed = axisInput * list_rect.height;
		m_list_was_axis_input = true;
	}
	else
	if(m_list_was_axis_input)
	{
		m_list_was_axis_input = false;
		m_list_scroll_speed = 0;
		m_list_scrolling = false;
	}
	
	// Any press stops motion, even outside the list. Only a press inside the list starts a drag.
	if(Input.GetMouseButtonDown(0)) // start touch
	{
		if(m_list_scroll_speed != 0)
			m_list_wait_button_up = true;
		m_list_scroll_speed = 0;
		m_list_scrolling = false;
		
		if(mouse_y > list_rect.y && mouse_y < (list_rect.y + list_rect.height))
		{
			m_list_mouse_down = true;
			m_list_prev_mouse_pos_y = mouse_y;
			m_list_start_mouse_pos_y = mouse_y;
		}
	}
	
	// Unlike mission select, this uses the raw frame delta.
	float time = Time.deltaTime;

	if(m_list_mouse_down && !PlatformUtils.IsStandalone()) // touch detected, move list
	{
		if(!m_list_scrolling && Mathf.Abs(m_list_start_mouse_pos_y - mouse_y) > 5)
			m_list_scrolling = true;
		
		if(m_list_scrolling)
		{
			int mouse_delta_y = mouse_y - m_list_prev_mouse_pos_y;
			m_ach_list_scroll_pos.y -= mouse_delta_y;
			m_list_prev_mouse_pos_y = mouse_y;
			
			if(time != 0)
				m_list_scroll_speed = Mathf.Lerp(m_list_scroll_speed, mouse_delta_y / time, 0.2f);
		}
	}
	
	if(!m_list_mouse_down && m_list_scroll_speed != 0) // calculate scroll when touch or axis input finished
	{
		float delta_pos = m_list_scroll_speed * time;
		m_ach_list_scroll_pos.y -= delta_pos;

		// The (1 − dt) decay is the same as in mission select. Below 10 px/s the list stops
		// instead of snapping.
		m_list_scroll_speed -= 1.0f * m_list_scroll_speed * time;
		if(Mathf.Abs(m_list_scroll_speed) < 10.0f)
			m_list_scroll_speed = 0;
	}
	
	if(m_ach_list_scroll_pos.y < 0){ m_ach_list_scroll_pos.y = 0; m_list_scroll_speed = 0; }
	// Clamps to the content height minus the visible height, so the last row ends at the bottom of
	// the view.
	if(m_ach_list_scroll_pos.y > list_height - list_rect.height){ m_ach_list_scroll_pos.y = list_height - list_rect.height; m_list_scroll_speed = 0; }
	
	if(Input.GetMouseButtonUp(0) && m_list_mouse_down) // stop touch
	{
		m_list_mouse_down = false;
		m_list_wait_button_up = false;
	}
}

/// <summary>
/// Draws the mission-select screen: the mission list, the difficulty and mode pickers, and the
/// Start and Back buttons. The list scroll offset comes from UpdateMissionSelect3. Only the
/// missions near the selection are drawn. The Start button stays disabled while the list moves or
/// while the chosen mission or mode is locked.
/// </summary>
public virtual void GUIMissionSelect2()
{
	Color orig_guicol = GUI.color;
	
	int main_width = (globals.s_last_missions_ix+1) * 50 + 50;
	
	if(PlatformUtils.IsIPhone())
		GUIMy.Rectangle(PlatformUtils.GuiRect(0, 160, 320, 270));
	else
		GUI.Box(PlatformUtils.GuiRect(0, 160, 320, 270), string.Empty, new GUIStyle("box_2"));
	
	MissionData mission;
	int font_size = 12;

	Color orig_col = GUI.contentColor;
	
	// Draws from one slot before the selection to two after it, since the view shows only about
	// three slots.
	int visible_mission_cnt = 3;
	
	int start_ix = Mathf.Clamp(s_mission_selected_ix - 1, 0, globals.s_last_missions_ix);
	int end_ix = Mathf.Clamp(s_mission_selected_ix + (visible_mission_cnt - 1), 0, globals.s_last_missions_ix);
	
	GUIStyle style111 = new GUIStyle("button_selected");

	// Standalone shows a scrollbar, and its value is written back to m_list_scroll_pos, so
	// dragging the bar scrolls the list.
	if(PlatformUtils.IsStandalone())
	{
		Vector2 old_pos = m_list_scroll_pos;
		// A wheel event would also scroll the view itself. The position saved before is restored
		// after the view is drawn, so the wheel changes nothing here and stepping comes only from
		// UpdateMissionSelect3.
		bool isScrollWheel = Event.current.type == EventType.ScrollWheel;
		
		if(isScrollWheel)
			m_list_scroll_pos.y -= 20 * Event.current.delta.y;
		
		// The content is one slot per mission plus 80 units of padding.
		m_list_scroll_pos = GUI.BeginScrollView(
			PlatformUtils.GuiRect(0, 165, 317, 260),
			new Vector2(0, m_list_scroll_pos.y),
			PlatformUtils.GuiRect(0, 0, 320, (globals.s_last_missions_ix + 1) * s_mission_select_height + 80));
			
		if(isScrollWheel)
			m_list_scroll_pos = old_pos; // prevent scrolling of content
	}
	else
		GUI.BeginScrollView(
			PlatformUtils.GuiRect(0, 165, 325, 260),
			new Vector2(0, m_list_scroll_pos.y),
			PlatformUtils.GuiRect(0, 0, 320, (globals.s_last_missions_ix + 1) * s_mission_select_height + 80),
			new GUIStyle("vertical_scrolbar_hidden"),
			new GUIStyle("vertical_scrolbar_hidden"));

	// In the Chinese landscape build the title text is pushed down 4 units, and set back to 0
	// after the list is drawn.
	if(globals.s_chinese_version && PlatformUtils.IsLandscape())
	{
		const float space = 4;
		Vector2 new_offset321 = style111.contentOffset;
		new_offset321.y = space;
		style111.contentOffset = new_offset321;
	}
	
	// Survival stays locked until progress passes the last mission. With a last index of 9, a
	// value of 9 keeps it locked and 10 opens it.
	bool locked = (globals.s_game_mode == 1 && s_mission_unlocked_ix <= globals.s_last_missions_ix);
	for(int i=start_ix; i<=end_ix; i++)
	{
		mission = m_missions[i];
		if(mission.mission_texture)
		{
			// In Arcade, missions beyond the unlocked index are locked one by one.
			bool mission_locked = i > s_mission_unlocked_ix;
			float lock_level = 1.0f;
			
			GUI.color = new Color(lock_level, lock_level, lock_level, 1);
			
			// The title bar sits under the picture, at 177 units into each 175-unit slot, so it
			// overlaps the next slot's top.
			GUIMy.Box(PlatformUtils.GuiRect(1, i * s_mission_select_height + 40 + 140 - 3, 318, 36), mission.mission_name, style111);
			
			// Locked pictures are drawn at 25% brightness, and the colour is restored right after.
			if(mission_locked || locked)
				GUI.color = new Color(0.25f, 0.25f, 0.25f, 1);
			GUI.DrawTexture(PlatformUtils.GuiRect(4, i * s_mission_select_height + 40, 312, 145), mission.mission_texture, ScaleMode.StretchToFill, false);
			if(mission_locked || locked)
				GUI.color = new Color(lock_level, lock_level, lock_level, 1);
			
			GUIMy.Rectangle(PlatformUtils.GuiRect(4, i * s_mission_select_height + 40, 312, 145));
			
			// The score line shows the current mode and difficulty. It is hidden for locked slots
			// and in the Chinese build.
			if(!locked && !mission_locked && !globals.s_chinese_version)
				globals.ShadowTextSmall2(PlatformUtils.GuiRect(10+font_size+5, i * s_mission_select_height + 44, 320-font_size-5, font_size), "Score: " + mission.score[globals.s_game_mode, globals.s_difficulty].ToString()
					+ "       Kill Percentage: " + mission.kill_percentage[globals.s_game_mode, globals.s_difficulty].ToString() + "%", new Color(2, 2, 2, 2) * lock_level);
			
			if(globals.s_use_achievements)
			if(!locked && !mission_locked)
			{
				AchievementMy ach = null;
				int row_ix = 1;
				// Achievement rows stack under the score line in 12-unit steps, using the per-mode
				// rows filled in Start.
				for(int j=0; j<mission.achievements_cnt[globals.s_game_mode]; j++)
				{
					ach = mission.achievements[globals.s_game_mode, j];
					int pos_y = i * s_mission_select_height + 44 + row_ix * font_size;
					
					if(ach.done)
					{
						GUI.color = new Color(0, 0, 0, 1) * lock_level;
						GUI.DrawTexture(PlatformUtils.GuiRect(8, pos_y - 2, font_size + 4, font_size + 4), star_texture);
						GUI.color = new Color(1, 1, 1, 1) * lock_level;
						GUI.DrawTexture(PlatformUtils.GuiRect(10, pos_y, font_size, font_size), star_texture);
						globals.ShadowTextSmall2(PlatformUtils.GuiRect(10 + font_size + 5, pos_y, 320 - font_size - 5, font_size), ach.text_2, new Color(1.5f, 0.9f, 0, 2) * lock_level);
					}
					else
					{
						GUI.color = new Color(0.3f, 0.3f, 0.3f, 0.75f) * lock_level;
						GUI.DrawTexture(PlatformUtils.GuiRect(8, pos_y - 2, font_size + 4, font_size + 4), star_texture);
						GUI.color = new Color(lock_level, lock_level, lock_level, 1);
						globals.ShadowTextSmall2(PlatformUtils.GuiRect(10 + font_size + 5, pos_y, 320 - font_size - 5, font_size), ach.text_1, new Color(2, 2, 2, 2) * lock_level);
					}
					row_ix ++;
				}
			}
			else
			{
				// Locked slots show a lock icon instead of achievements. Only a Survival lock adds
				// the explanation text.
				int pos_y = i * s_mission_select_height + 44;
				
				if(locked)
					globals.ShadowTextSmall2(PlatformUtils.GuiRect(10, pos_y, 300, font_size), "Complete all missions in Arcade mode to unlock", new Color(2, 2, 2, 2) * lock_level, eTextAlign.TA_CENTER);
				
				GUI.DrawTexture(PlatformUtils.GuiRect(96, i * s_mission_select_height + 40 + 6 + 8, 128, 128), achievement_locked_icon);
			}
			
			GUI.color = orig_guicol;
		}
	}
	
	GUI.EndScrollView();
	
	if(globals.s_chinese_version && PlatformUtils.IsLandscape())
	{
		const float space = 0;
		Vector2 new_offset321 = style111.contentOffset;
		new_offset321.y = space;
		style111.contentOffset = new_offset321;
	}
	
	// The Start button uses the mission under the selection, not the one drawn last in the loop.
	mission = m_missions[s_mission_selected_ix];
	
	// Gradients fade the top and bottom edges of the list over the slots that slide out of view.
	if(PlatformUtils.IsStandalone())
	{
		Rect gradient_rect = PlatformUtils.GuiRect(3, 163, 314, 43);
		gradient_rect.width -= 25; // align first missions texture to right side
		GUI.DrawTexture(gradient_rect, mission_gradient_texture);
		gradient_rect = PlatformUtils.GuiRect(3, 163+263, 314, -54);
		gradient_rect.width -= 25; // align first missions texture to right side
		GUI.DrawTexture(gradient_rect, mission_gradient_texture);
	}
	else
	{
		GUI.DrawTexture(PlatformUtils.GuiRect(3, 163, 314, 43), mission_gradient_texture);
		GUI.DrawTexture(PlatformUtils.GuiRect(3, 163+263, 314, -54), mission_gradient_texture);
	}

	// With Survival enabled the screen shows two pickers. The tab keys treat the six mode and
	// difficulty pairs as one row, so a right tab from Arcade Hard goes to Survival Easy and a
	// left tab goes back.
	if(globals.s_use_survival)
	{
		GUI.Box(PlatformUtils.GuiRect(0, 0, 320, 80), string.Empty, new GUIStyle("box_2"));
		globals.ShadowTextSmall(PlatformUtils.GuiRect(0, 0, 320, 40), "Difficulty", new Color(2, 2, 2, 2), eTextAlign.TA_CENTER);
		globals.s_difficulty = GUI.SelectionGrid(PlatformUtils.GuiRect(0, 30, 320, 50), globals.s_difficulty, s_difficulty_texts_translated, 3, new GUIStyle("button_small"));
		if(InputMy.GetGuiTabLeftKey())
		if(globals.s_difficulty > 0) globals.s_difficulty--;
		else
		if(globals.s_game_mode == (int)eGameMode.GM_SURVIVE)
		{
			globals.s_game_mode = (int)eGameMode.GM_ARCADE;
			globals.s_difficulty = 2;
		}
		if(InputMy.GetGuiTabRightKey())
		if(globals.s_difficulty < 2) globals.s_difficulty++;
		else
		if(globals.s_game_mode == (int)eGameMode.GM_ARCADE)
		{
			globals.s_game_mode = (int)eGameMode.GM_SURVIVE;
			globals.s_difficulty = 0;
		}

		GUI.DrawTexture(PlatformUtils.GuiRect(117, 42, 16, 16), hole_texture);
		GUI.DrawTexture(PlatformUtils.GuiRect(227, 58, 16, 16), hole_texture);
		GUI.DrawTexture(PlatformUtils.GuiRect(295, 45, 16, 16), hole_texture);

		GUI.Box(PlatformUtils.GuiRect(0, 80, 320, 80), string.Empty, new GUIStyle("box_2"));
		globals.ShadowTextSmall(PlatformUtils.GuiRect(0, 82, 320, 40), "Game Mode", new Color(2, 2, 2, 2), eTextAlign.TA_CENTER);
		// A focused style marks the current mode.
		if(GUI.Button(PlatformUtils.GuiRect(1, 110, 158, 50), s_game_mode_texts_translated[0], new GUIStyle(globals.s_game_mode != 0 ? "button_small" : "button_small_focused")))
			globals.s_game_mode = 0;
		// While locked, Survival can still be chosen and shows the lock icon. The Start button is
		// what stays disabled.
		if(s_mission_unlocked_ix <= globals.s_last_missions_ix)
		{
			if(GUI.Button(PlatformUtils.GuiRect(161, 110, 158, 50), new GUIContent(" " + s_game_mode_texts_translated[1], achievement_locked_icon), new GUIStyle(globals.s_game_mode != 1 ? "button_small" : "button_small_focused")))
				globals.s_game_mode = 1;
		}
		else
		if(GUI.Button(PlatformUtils.GuiRect(161, 110, 158, 50), s_game_mode_texts_translated[1], new GUIStyle(globals.s_game_mode != 1 ? "button_small" : "button_small_focused")))
			globals.s_game_mode = 1;
	}
	else
	{
		// Without Survival only the difficulty picker is drawn, lower down in the second box.
		GUI.Box(PlatformUtils.GuiRect(0, 80, 320, 80), string.Empty, new GUIStyle("box_2"));
		globals.ShadowTextSmall(PlatformUtils.GuiRect(0, 80, 320, 40), "Difficulty", new Color(2, 2, 2, 2), eTextAlign.TA_CENTER);
		GUIStyle style555 = new GUIStyle("button_small");
		
		if(globals.s_chinese_version && PlatformUtils.IsLandscape())
		{
			const float space = 4;
			Vector2 new_offset = style555.contentOffset;
			new_offset.y = space;
			style555.contentOffset = new_offset;
		}
		
		globals.s_difficulty = GUI.SelectionGrid(PlatformUtils.GuiRect(0, 110, 320, 50), globals.s_difficulty, s_difficulty_texts_translated, 3, style555);
		
		if(globals.s_chinese_version && PlatformUtils.IsLandscape())
		{
			const float space = 0;
			Vector2 new_offset = style555.contentOffset;
			new_offset.y = space;
			style555.contentOffset = new_offset;
		}
		
		// The arrow keys go through GUIMy and stay within 0 to 2. The else keeps both keys from
		// acting in the same pass.
		if(m_gui_keys_main.GetKeyDown(KeyCode.LeftArrow) && globals.s_difficulty > 0) globals.s_difficulty--; else
		if(m_gui_keys_main.GetKeyDown(KeyCode.RightArrow) && globals.s_difficulty < 2) globals.s_difficulty++;

		GUI.DrawTexture(PlatformUtils.GuiRect(117, 122, 16, 16), hole_texture);
		GUI.DrawTexture(PlatformUtils.GuiRect(227, 138, 16, 16), hole_texture);
		GUI.DrawTexture(PlatformUtils.GuiRect(295, 125, 16, 16), hole_texture);
	}
	
	GUI.Box(PlatformUtils.GuiRect(0, 430, 320, 50), string.Empty, new GUIStyle("box_2"));
	
	// Start is disabled while the list moves or is touched, while Survival is locked, or while the
	// selection is past the unlocked mission.
	if(m_list_scroll_speed != 0 || m_moving || m_list_mouse_down || locked || s_mission_selected_ix > s_mission_unlocked_ix)
		GUI.enabled = false;
	if(m_gui_keys_main.ButtonAccept(PlatformUtils.GuiRect(170, 430, 140, 50), "Start"))
	{
		// Hides ads before the level loads.
		PlatformUtils.GuiAdsOffsetReset();
		AdsUtils.HideAds();
		
		// Sets the level to load, saves the chosen difficulty and mode, and clears that mode's
		// checkpoint so the game starts fresh. OnGUI performs the load on its next call.
		m_load_level_ix = mission.level_ix;
		PlayerPrefs.SetInt("MissionSelectDifficulty", globals.s_difficulty);
		PlayerPrefs.SetInt("MissionSelectGameMode", globals.s_game_mode);
		
		// The first Start after install stores the current orientation: 0 for landscape, 1 for
		// portrait.
		if(!PlayerPrefs.HasKey("xperia_screen_orientation")) // first game start after installing the game on Xperia Play
			PlayerPrefs.SetInt("xperia_screen_orientation", PlatformUtils.IsLandscape() ? 0 : 1);
		
		globals.ClearCheckpoint((eGameMode)globals.s_game_mode);

		// May switch to MENU_TUTORIAL, so OnGUI shows help pages before the level loads.
		InitTutorial();
		// Recovers the mission from the level as (level − 4) / 2. Level 5 gives 0 and level 23
		// gives 9, clamped to the last mission.
		int start_missions_ix = Mathf.Min(globals.s_last_missions_ix, (m_load_level_ix - 4) / 2);
		Analytics.PostMissionEvent("Game_New", start_missions_ix + 1, start_missions_ix);
	}
	GUI.enabled = true;

	// Back also hides any ads shown on entry.
	if(m_gui_keys_main.ButtonCancel(PlatformUtils.GuiRect(10, 430, 140, 50), "Back"))
	{
		PlatformUtils.GuiAdsOffsetReset();
		AdsUtils.HideAds();
		m_menu_type = eMenuType.MENU_MAINMENU;
	}
}

/// <summary>
/// Shows the saved mission for the mode currently selected, with its score line and achievements,
/// and lets the player resume it. The mission comes from the checkpoint levels read when Continue
/// was pressed. A mode with no checkpoint draws an empty list and its Continue button does nothing.
/// </summary>
public virtual void GUIContinue()
{
	Color orig_guicol = GUI.color;
	
	GUI.Box(PlatformUtils.GuiRect(0, 160, 320, 270), string.Empty, new GUIStyle("box_2"));
	GUI.Box(PlatformUtils.GuiRect(3, 162, 314, 265), " ");
	GUI.Box(PlatformUtils.GuiRect(3, 162, 314, 265), " ");

	Color orig_col = GUI.contentColor;
	int font_size = 12;
	
	GUIStyle style = new GUIStyle("button_selected");

	// A fixed scroll view one slot high. The offset stays at zero because only one mission is
	// shown.
	GUI.BeginScrollView(
		PlatformUtils.GuiRect(0, 165, 325, 260),
		new Vector2(0, 0),
		PlatformUtils.GuiRect(0, 0, 320, s_mission_select_height + 80));
	
	if(globals.s_chinese_version && PlatformUtils.IsLandscape())
	{
		const float space = 4;
		Vector2 new_offset = style.contentOffset;
		new_offset.y = space;
		style.contentOffset = new_offset;
	}
	
	// The mission is (checkpoint level − first mission level) / 2. With a first level of 5 and a
	// checkpoint of 9 that gives 2. It stays −1 when the current mode has no checkpoint.
	int mission_ix = -1;
	if(globals.s_game_mode == 0 && m_arcade_level_ix != -1)
		mission_ix = ((int)m_arcade_level_ix - globals.s_first_mission_level_ix) / 2;
	if(globals.s_game_mode == 1 && m_survival_level_ix != -1)
		mission_ix = ((int)m_survival_level_ix - globals.s_first_mission_level_ix) / 2;

	MissionData mission = mission_ix != -1 ? m_missions[mission_ix] : null;

	// The single slot uses index 0, so the slot layout matches mission select.
	int i = 0;
	{
		if(mission != null && mission.mission_texture)
		{
			float lock_level = 1.0f;
			GUI.color = new Color(lock_level, lock_level, lock_level, 1);
			
			GUI.contentColor = GUI.color;
			GUIMy.Box(PlatformUtils.GuiRect(1, i * s_mission_select_height + 40 + 140 - 3, 318, 36), mission.mission_name, style);
			GUI.contentColor = orig_col;
			
			GUI.DrawTexture(PlatformUtils.GuiRect(4, i * s_mission_select_height + 40, 312, 145), mission.mission_texture, ScaleMode.StretchToFill, false);
			GUI.Box(PlatformUtils.GuiRect(4, i * s_mission_select_height + 40, 312, 145), string.Empty, new GUIStyle("box_2_empty"));
			
			if(!globals.s_chinese_version)
				globals.ShadowTextSmall2(PlatformUtils.GuiRect(10+font_size+5, i * s_mission_select_height + 44, 320-font_size-5, font_size), "Score: " + mission.score[globals.s_game_mode, globals.s_difficulty].ToString()
					+ "       Kill Percentage: " + mission.kill_percentage[globals.s_game_mode, globals.s_difficulty].ToString() + "%", new Color(2, 2, 2, 2) * lock_level);
				
			// Unlike mission select, this scans the whole achievement list and keeps entries for
			// this mission and mode.
			if(globals.s_use_achievements)
			{
				AchievementMy ach = null;
				int row_ix = 1;
				for(int j=0; j < Achievements.s_achievements.Length; j++)
				{
					ach = Achievements.s_achievements[j];
					
					if(ach.mission_ix != mission_ix || (int)ach.game_mode != globals.s_game_mode)
						continue;

					int pos_y = i * s_mission_select_height + 44 + row_ix * font_size;
					
					if(ach.done)
					{
						GUI.color = new Color(0, 0, 0, 1) * lock_level;
						GUI.DrawTexture(PlatformUtils.GuiRect(8, pos_y - 2, font_size + 4, font_size + 4), star_texture);
						GUI.color = new Color(1, 1, 1, 1) * lock_level;
						GUI.DrawTexture(PlatformUtils.GuiRect(10, pos_y, font_size, font_size), star_texture);
						globals.ShadowTextSmall2(PlatformUtils.GuiRect(10 + font_size + 5, pos_y, 320 - font_size - 5, font_size), ach.text_2, new Color(1.5f, 0.9f, 0, 2) * lock_level);
					}
					else
					{
						GUI.color = new Color(0.3f, 0.3f, 0.3f, 0.75f) * lock_level;
						GUI.DrawTexture(PlatformUtils.GuiRect(8, pos_y - 2, font_size + 4, font_size + 4), star_texture);
						GUI.color = new Color(lock_level, lock_level, lock_level, 1);
						globals.ShadowTextSmall2(PlatformUtils.GuiRect(10 + font_size + 5, pos_y, 320 - font_size - 5, font_size), ach.text_1, new Color(2, 2, 2, 2) * lock_level);
					}
					row_ix ++;
				}
			}
			else
			{
				// Without achievements, a lock message and icon fill the space instead.
				int pos_y = i * s_mission_select_height + 44 + font_size;
				globals.ShadowTextSmall2(PlatformUtils.GuiRect(10+font_size+5, pos_y, 320-font_size-5, font_size), "Complete mission in Arcade mode to unlock", new Color(2, 2, 2, 2) * lock_level);
				GUI.DrawTexture(PlatformUtils.GuiRectNS(96, i * s_mission_select_height + 40 + 8, 128, 128), achievement_locked_icon);
			}
			
			GUI.color = orig_guicol;
		}
	}
	
	GUI.EndScrollView();
	
	if(globals.s_chinese_version && PlatformUtils.IsLandscape())
	{
		const float space = 0;
		Vector2 new_offset = style.contentOffset;
		new_offset.y = space;
		style.contentOffset = new_offset;
	}
	
	GUI.DrawTexture(PlatformUtils.GuiRect(3, 163, 314, 43), mission_gradient_texture);
	GUI.DrawTexture(PlatformUtils.GuiRect(3, 163+263, 314, -54), mission_gradient_texture);
	
	// With Survival enabled the player picks which saved slot to resume.
	if(globals.s_use_survival)
	{
		GUI.Box(PlatformUtils.GuiRect(0, 50, 320, 110), string.Empty, new GUIStyle("box_2"));
		
		globals.ShadowTextSmall(PlatformUtils.GuiRect(0, 57, 320, 30), "Saved Game Slot", new Color(2, 2, 2, 2), eTextAlign.TA_CENTER);

		globals.ShadowTextSmall(PlatformUtils.GuiRect(m_last_played_game_mode == 0 ? 1 : 161, 132, 158, 30), "Recently Played", new Color(0.84f, 0.616f, 0.226f, 1), eTextAlign.TA_CENTER);

		if(GUIMy.Button(PlatformUtils.GuiRect(1, 90, 158, 50), s_game_mode_texts[0], "button_small", globals.s_game_mode == 0))
			globals.s_game_mode = 0;
		// The Survival slot and its tab key work only when a Survival checkpoint exists.
		if(m_survival_level_ix == -1) GUI.enabled = false;
		if(GUIMy.Button(PlatformUtils.GuiRect(161, 90, 158, 50), s_game_mode_texts[1], "button_small", globals.s_game_mode == 1))
			globals.s_game_mode = 1;
		GUI.enabled = true;

		if(m_survival_level_ix != -1)
		{
			if(InputMy.GetGuiTabLeftKey()) globals.s_game_mode = 0;
			if(InputMy.GetGuiTabRightKey()) globals.s_game_mode = 1;
		}
	}
	
	GUI.Box(PlatformUtils.GuiRect(0, 430, 320, 50), string.Empty, new GUIStyle("box_2"));
	
	// Widens Continue by 20 units and narrows Back to match when button icons are shown.
	float offset = InputMy.HasButtonIcon() ? 20 : 0;
	
	if(m_gui_keys_main.ButtonAccept(PlatformUtils.GuiRect(163-offset, 430, 152+offset, 50), "Continue"))
	{
		if(mission != null)
		{
			m_load_level_ix = mission.level_ix;
			globals.s_load_check_point = true;
			// globals.s_load_check_point asks the level to resume from its checkpoint. Difficulty
			// is read from the key for the selected mode.
			globals.s_difficulty = PlayerPrefs.GetInt("difficulty" + globals.GetGMSufix(), 0);
			InitTutorial();
			int start_missions_ix = Mathf.Min(globals.s_last_missions_ix, (m_load_level_ix - 4) / 2);
			Analytics.PostMissionEvent("Game_Continue", start_missions_ix + 1, start_missions_ix);
		}
	}

	// Back hides ads and returns to the main menu.
	if(m_gui_keys_main.ButtonCancel(PlatformUtils.GuiRect(5, 430, 152-offset, 50), "Back"))
	{
		AdsUtils.HideAds();
		m_menu_type = eMenuType.MENU_MAINMENU;
	}
}

/// <summary>
/// Shows local scores. Tabs 0 to 2 pick a difficulty for the per-mission table, with Arcade and
/// Survival columns and a totals row. Tab 3 lists the local name-and-score rows. An "Online" button
/// opens the online table when available.
/// </summary>
public virtual void GUIScore2()
{
	GUI.Box(PlatformUtils.GuiRect(0, 0, 320, 480), string.Empty, new GUIStyle("box_2_dark"));
	
	GUI.Box(PlatformUtils.GuiRect(2, 2, 316, 67), string.Empty, new GUIStyle("box_2"));
	globals.ShadowTextSmall(PlatformUtils.GuiRect(50, 7, 220, 20), "High Scores", new Color(2, 2, 2, 1));
	
	int i = 0;
	
	Color orig_col = GUI.color;
	
	// The fourth tab, the local list, is offered only once a player name has been saved.
	if(globals.s_endless_score_table_visible)
		score_type = GUI.SelectionGrid(PlatformUtils.GuiRect(0, 25, 320, 40), score_type, s_score_types_texts_4, 4, new GUIStyle("button_small"));
	else
		score_type = GUI.SelectionGrid(PlatformUtils.GuiRect(0, 25, 320, 40), score_type, s_score_types_texts_3, 3, new GUIStyle("button_small"));
	
	// Tab keys move only within 0 to 2, so the local list is reached by tapping.
	if(InputMy.GetGuiTabLeftKey() && score_type > 0)
		score_type--;
	if(InputMy.GetGuiTabRightKey() && score_type < 2)
		score_type++;
	
	MissionData mission = null;

	GUI.color = new Color(2, 2, 2, 1);

	if(score_type == 3)
	{
		// Local rows are 27 units apart starting at y = 90.
		for(i=0; i<s_score_data.length; i++)
		{
			GUI.Label(PlatformUtils.GuiRect(10, 90+(i*27), 30, 25), (i+1).ToString() + ".", new GUIStyle("text_small_right_666"));
			GUI.Label(PlatformUtils.GuiRect(50, 90+(i*27), 200, 25), (s_score_data[i] as PlayerScoreData).player_name, new GUIStyle("text_small_left"));
			GUI.Label(PlatformUtils.GuiRect(230, 90+(i*27), 80, 25), (s_score_data[i] as PlayerScoreData).score.ToString(), new GUIStyle("text_small_right_666"));
		}
	}
	else
	{
	// separate column
	GUI.color = color_score_column;
	// A tinted band behind the Survival column.
	GUI.DrawTexture(PlatformUtils.GuiRect(250, 88, 65, 340), m_gui_settings.white_texture);
	
	//title - mode and score
	int total_arcade_score = 0;
	int total_surv_score = 0;
	GUI.color = new Color(1.2f, 0.8f, 0.4f, 1);
	GUI.Label(PlatformUtils.GuiRect(180, 85, 60, 20), "Arcade", new GUIStyle("text_2_right_666"));
	GUI.Label(PlatformUtils.GuiRect(250, 85, 65, 20), "Survival", new GUIStyle("text_2"));
	GUI.color = new Color(2, 2, 2, 1);
	GUI.Label(PlatformUtils.GuiRect(195, 65, 120, 20), "Score", new GUIStyle("text_2"));
	GUI.color = new Color(1, 0.3f, 0, 1);
	GUI.Label(PlatformUtils.GuiRect(195, 75, 120, 20), "Kill Percentage", new GUIStyle("text_small_2"));
	GUI.color = new Color(2, 2, 2, 1);
	
	// Mission rows are 30 units apart starting at y = 100, with the score above the kill
	// percentage. Odd rows get the row tint.
	for(i=0; i<=globals.s_last_missions_ix; i++)
	{
		mission = m_missions[i];
		
		// special background for even rows
		if(i % 2 != 0)
		{
			GUI.color = color_score_row;
			GUI.DrawTexture(PlatformUtils.GuiRect(5, 100+(i*30), 310, 30), m_gui_settings.white_texture);
			GUI.color = new Color(2, 2, 2, 1);
		}
		
		GUI.Label(PlatformUtils.GuiRect(10, 100+(i*30), 200, 30), mission.mission_name, new GUIStyle("text_2_left"));
		GUI.Label(PlatformUtils.GuiRect(190, 100+(i*30), 50, 20), mission.score[0, score_type].ToString(), new GUIStyle("text_2_right_666"));
		GUI.Label(PlatformUtils.GuiRect(260, 100+(i*30), 50, 20), mission.score[1, score_type].ToString(), new GUIStyle("text_2_right_666"));
		GUI.color = new Color(1, 0.3f, 0, 1);
		GUI.Label(PlatformUtils.GuiRect(190, 110+(i*30), 50, 20), mission.kill_percentage[0, score_type].ToString() + "%", new GUIStyle("text_small_2_right_666"));
		GUI.Label(PlatformUtils.GuiRect(260, 110+(i*30), 50, 20), mission.kill_percentage[1, score_type].ToString() + "%", new GUIStyle("text_small_2_right_666"));
		
		GUI.color = new Color(2, 2, 2, 1);
		
		// Totals add each mission's score for the selected difficulty.
		total_arcade_score += mission.score[0, score_type];
		total_surv_score += mission.score[1, score_type];
	}
	
	GUI.Box(PlatformUtils.GuiRect(5, 400, 310, 30), string.Empty, new GUIStyle("box_2_empty"));
	GUI.color = new Color(1.2f, 0.8f, 0.4f, 1);
	GUI.Label(PlatformUtils.GuiRect(10, 405, 200, 20), "Total", new GUIStyle("text_2_left"));
	GUI.Label(PlatformUtils.GuiRect(170, 405, 70, 20), total_arcade_score.ToString(), new GUIStyle("text_2_right_666"));
	GUI.Label(PlatformUtils.GuiRect(240, 405, 70, 20), total_surv_score.ToString(), new GUIStyle("text_2_right_666"));
	}

	GUI.color = orig_col;

	if(m_gui_keys_main.ButtonCancel(PlatformUtils.GuiRect(5, 435, 140, 40), "Back", "button_small"))
	{
		m_menu_type = eMenuType.MENU_MAINMENU;
		PlatformUtils.GuiAdsOffsetReset();
		AdsUtils.HideAds();
	}

	// The button responds to a click, the accept key, or an accept button drawn with an icon,
	// depending on the input type.
	if(PlatformUtils.IsOnlineScoreAvailable())
	{
		GUI.enabled = true;
		bool pressed = false;
		if(InputMy.HasButtonIcon())
			pressed = m_gui_keys_main.ButtonAccept(PlatformUtils.GuiRect(155, 435, 160, 40), " Online", "button_small");
		else
		{
			pressed = GUI.Button(PlatformUtils.GuiRect(155, 435, 160, 40), new GUIContent(" Online", online_score_icon), new GUIStyle("button_small"));
			if(!pressed)
				pressed = m_gui_keys_main.GetAcceptKeyDown();
		}
		
		if(pressed)
		{
			// With no online name yet, the local name is used as the starting text and the name
			// screen opens first. Otherwise the table reloads from the start.
			if(s_player_name_online == string.Empty)
			{
				s_player_name_online = s_player_name;
				m_first_focus_player_name_text_field = true;
				m_menu_type = eMenuType.MENU_CHANGE_NAME_ONLINE;
			}
			else
			{
				StartCoroutine(LoadOnlineScore(true));
				m_menu_type = eMenuType.MENU_ONLINE_SCORE;
			}
		}
		GUI.enabled = true;
	}
}

/// <summary>
/// Per-frame scrolling for the online table, the same as the achievement list except that axis
/// input scrolls at twice the view height per second. Reaching the bottom, or scrolling the wheel
/// within 10 pixels of it, requests the next page.
/// </summary>
public virtual void UpdateOnlineScoreSelect()
{
	int mouse_y = (int)(PlatformUtils.GetScreenHeight() - Input.mousePosition.y);
	// Despite its name, this is the content height: one row per loaded entry plus one spare.
	int list_width = (int)PlatformUtils.GuiRect(0, 0, 0, (m_online_score_data.length + 1) * m_online_score_row_height).height;
	
	Rect list_rect = PlatformUtils.GuiRect(0, 102, 320, 300);
	
	// Axis scrolling runs at two view heights per second while held and stops on release.
	float axisInput = InputMy.GetVerticalAxisRaw();
	if(axisInput != 0)
	{
		m_list_scrolling = true;
		m_list_scroll_speed = axisInput * list_rect.height * 2;
		m_list_was_axis_input = true;
	}
	else
	if(m_list_was_axis_input)
	{
		m_list_was_axis_input = false;
		m_list_scroll_speed = 0;
		m_list_scrolling = false;
	}
	
	// Any press stops motion, and only a press inside the list starts a drag.
	if(Input.GetMouseButtonDown(0)) // start touch
	{
		if(m_list_scroll_speed != 0)
			m_list_wait_button_up = true;
		m_list_scroll_speed = 0;
		m_list_scrolling = false;
		
		if(mouse_y > list_rect.y && mouse_y < (list_rect.y + list_rect.height))
		{
			m_list_mouse_down = true;
			m_list_prev_mouse_pos_y = mouse_y;
			m_list_start_mouse_pos_y = mouse_y;
		}
	}
	
	float time = Time.deltaTime;

	if(m_list_mouse_down && !PlatformUtils.IsStandalone()) // touch detected, move list
	{
		if(!m_list_scrolling && Mathf.Abs(m_list_start_mouse_pos_y - mouse_y) > 5)
			m_list_scrolling = true;
		
		if(m_list_scrolling)
		{
			int mouse_delta_y = mouse_y - m_list_prev_mouse_pos_y;
			m_score_list_scroll_pos.y -= mouse_delta_y;
			m_list_prev_mouse_pos_y = mouse_y;
			
			if(time != 0)
				m_list_scroll_speed = Mathf.Lerp(m_list_scroll_speed, mouse_delta_y / time, 0.2f);
		}
	}
	
	// Glides after release with the same (1 − dt) decay, and stops below 10 px/s.
	if(!m_list_mouse_down && m_list_scroll_speed != 0) // calculate scroll when touch or axis input finished
	{
		float delta_pos = m_list_scroll_speed * time;
		m_score_list_scroll_pos.y -= delta_pos;

		m_list_scroll_speed -= 1.0f * m_list_scroll_speed * time;
		if(Mathf.Abs(m_list_scroll_speed) < 10.0f)
			m_list_scroll_speed = 0;
	}
	
	// Clamps at the top and stops any glide.
	if(m_score_list_scroll_pos.y < 0){ m_score_list_scroll_pos.y = 0; m_list_scroll_speed = 0; }
	// At the bottom the next page is requested. LoadOnlineScore itself refuses past 200 rows or
	// once all rows are loaded.
	if(m_score_list_scroll_pos.y > list_width - list_rect.height || Input.GetAxis("Mouse ScrollWheel") < -0.001f && m_score_list_scroll_pos.y >= list_width - list_rect.height - 10)
	{
		if(!m_inside_loading_score)
			StartCoroutine(LoadOnlineScore(false));
		m_score_list_scroll_pos.y = list_width - list_rect.height;
		m_list_scroll_speed = 0;
	}
	
	if(Input.GetMouseButtonUp(0) && m_list_mouse_down) // stop touch
	{
		m_list_mouse_down = false;
		m_list_wait_button_up = false;
	}
}

/// <summary>
/// Loads one page of the online table. A fresh load (_clear) also resets the position and count and
/// fetches them again. Before the first read of the session, or after a name change, it posts every
/// total and waits for that to finish. After the page is parsed, the player's own row is searched
/// for among the loaded rows.
/// </summary>
public virtual IEnumerator LoadOnlineScore(bool _clear)
{
	// Only one load runs at a time, and a later request made during a load is dropped.
	if(m_inside_loading_score) yield break;
	
	// Paging stops at 200 rows or once every row the server reported is loaded.
	if(!_clear)
		if(m_online_score_data.length >= 200 || m_online_score_data.length == m_online_score_total_count)
			yield break;

	// A fresh load forgets the rows, position and count before fetching.
	if(_clear)
	{
		m_online_score_my_pos = -1;
		m_online_score_my_score = -1;
		m_online_score_total_count = -1;
		m_online_score_data.Clear();
	}
	
	// Set before any yield, so callers checking it see the load as started.
	m_inside_loading_score = true;
	
	// wait when post score is performed
	if(!m_score_posted)
	{
		// The read waits for the posts, so the table includes the player's latest totals.
		yield return StartCoroutine(PostOnlineAllPlayerScores());
		m_score_posted = true;
	}

	// Requests m_online_score_row_count rows starting after those already loaded.
	string www_request =
		globals.GetOnlineScoreLink() + "read_score.php?score_id=" + globals.GetOnlineTotalScoreID(s_online_score_game_mode, s_online_score_diff).ToString()
		+ "&from=" + m_online_score_data.length.ToString() + "&count=" + m_online_score_row_count.ToString();
			
	WWW www_score = new WWW(www_request);
	yield return www_score;

	// On a network error an empty marker pair is used, so parsing adds no rows and the empty-table
	// message may show.
	if(www_score.error == null)
		online_score = www_score.text;
	else
		online_score = "_score_begin__score_end_";

	// The rows sit between two markers. The 13 characters of "_score_begin_" are skipped to reach
	// the content.
	int score_begin_ix = online_score.IndexOf("_score_begin_");
	int score_end_ix = online_score.IndexOf("_score_end_");
	if(score_begin_ix != -1 && score_end_ix != -1)
	{
		string score_substr = online_score.Substring(score_begin_ix + 13, score_end_ix - score_begin_ix - 13);

		Array score_splited = new Array();
		// Splits on the '?' character into alternating name and score items.
		score_splited = (Array)(System.Array)score_substr.Split("?"[0]);

		// Rounds the item count down to an even number, so 5 items become 4, which is two rows.
		int tmp_length = score_splited.length >> 1;
		int length = tmp_length + tmp_length;
			
		for(int i=0; i<length; i+=2)
		if(score_splited.length > i + 1)
		{
			PlayerScoreData data = new PlayerScoreData();
			data.player_name = score_splited[i].ToString();
			data.score = 0;
			// A row whose score does not parse as an integer is dropped. For example, "a?120?b?x"
			// yields only the row for a.
			if(int.TryParse(score_splited[i + 1].ToString(), out data.score))
				m_online_score_data.Add(data);
		}
	}
	
	// On a fresh load, the player's stored total for this mode and difficulty and the server's
	// total count are fetched.
	if(_clear)
	{
		// The player's total is read from the same key that PostOnlineAllPlayerScores fills.
		m_online_score_my_score = PlayerPrefs.GetInt(globals.GetTotalScoreID(s_online_score_game_mode, s_online_score_diff), 0);
		
		www_request =
			globals.GetOnlineScoreLink() + "get_pos.php?score_id=" + globals.GetOnlineTotalScoreID(s_online_score_game_mode, s_online_score_diff).ToString()
			+ "&score=" + m_online_score_my_score.ToString() + "&player_name=" + "Tester";
		WWW www_position = new WWW(www_request);
		yield return www_position;
		if(www_position.error == null)
			int.TryParse(www_position.text, out m_online_score_my_pos);

		www_request =
			globals.GetOnlineScoreLink() + "get_count.php?score_id=" + globals.GetOnlineTotalScoreID(s_online_score_game_mode, s_online_score_diff).ToString();
		WWW www_count = new WWW(www_request);
		yield return www_count;
		if(www_count.error == null)
			int.TryParse(www_count.text, out m_online_score_total_count);
	}
	
	// If a loaded row matches both the online name and the total, its zero-based index replaces
	// the position from the server.
	for(int i=0; i<m_online_score_data.length; i++)
	{
		PlayerScoreData online_score_data = m_online_score_data[i] as PlayerScoreData;
		if(online_score_data.player_name == s_player_name_online && online_score_data.score == m_online_score_my_score)
		{
			m_online_score_my_pos = i;
			break;
		}
	}
	
	// Clears the flag after the last request. A fresh load then resets the scroll state for the
	// new table.
	m_inside_loading_score = false;
	if(_clear)
		InitOnlineScoreView();
}

/// <summary>
/// Draws the online table with difficulty and mode pickers. Only rows near the visible range are
/// drawn, and the player's row is highlighted. Below the table it shows the player's rank and
/// percentile, or status text while loading or when nothing was received.
/// </summary>
public virtual void GUIOnlineScore()
{
	GUI.Box(PlatformUtils.GuiRect(0, 0, 320, 480), string.Empty, new GUIStyle("box_2_dark"));
	GUI.Box(PlatformUtils.GuiRect(2, 2, 316, 100), string.Empty, new GUIStyle("box_2"));
	GUIMy.Rectangle(PlatformUtils.GuiRect(0, 100, 320, 306));
	globals.ShadowTextSmall(PlatformUtils.GuiRect(50, 7, 220, 20), "Online High Scores", new Color(2, 2, 2, 1));
	
	Color orig_col = GUI.color;
	
	// The pickers draw the static selection. A change is applied only when no load is running.
	// Otherwise the change is dropped and the picker shows the old value on the next pass.
	int difficulty = GUI.SelectionGrid(PlatformUtils.GuiRect(0, 25, 320, 40), s_online_score_diff, s_score_types_texts_3, 3, new GUIStyle("button_small"));
	int game_mode = GUI.SelectionGrid(PlatformUtils.GuiRect(0, 62, 320, 40), s_online_score_game_mode, s_game_mode_texts_translated, 2, new GUIStyle("button_small"));
	
	// Tab keys cross from Survival Easy to Arcade Hard and back, as on mission select.
	if(InputMy.GetGuiTabLeftKey())
	if(difficulty > 0)
		difficulty--;
	else
	if(game_mode == 1) // swap game mode
	{
		game_mode = 0;
		difficulty = 2;
	}
	
	if(InputMy.GetGuiTabRightKey())
	if(difficulty < 2)
		difficulty++;
	else
	if(game_mode == 0) // swap game mode
	{
		game_mode = 1;
		difficulty = 0;
	}
	
	if(s_online_score_diff != difficulty || s_online_score_game_mode != game_mode)
	if(!m_inside_loading_score)
	{
		s_online_score_diff = difficulty;
		s_online_score_game_mode = game_mode;
		StartCoroutine(LoadOnlineScore(true));
	}
	
	if(m_gui_keys_main.ButtonCancel(PlatformUtils.GuiRect(5, 435, 140, 40), "Back", "button_small"))
		m_menu_type = eMenuType.MENU_SCORE;
	
	// Renaming is blocked while a load runs.
	GUI.enabled = !m_inside_loading_score;
	if(m_gui_keys_main.ButtonAccept(PlatformUtils.GuiRect(155, 435, 160, 40), "Change name", "button_small"))
	{
		m_first_focus_player_name_text_field = true;
		m_menu_type = eMenuType.MENU_CHANGE_NAME_ONLINE;
	}
	GUI.enabled = true;
	
	// Rows are drawn only after at least one has loaded.
	if(m_online_score_data.length != 0)
	{
		int list_height = (int)((m_online_score_data.length + 1) * m_online_score_row_height);
		// The first visible row is the offset divided by the row height in pixels. Drawing covers
		// one row before it through row_count + 1 rows after it.
		int first_visible_ix = (int)(m_score_list_scroll_pos.y / PlatformUtils.GuiRect(0, 0, 0, m_online_score_row_height).height);
		
		GUI.color = new Color(2, 2, 2, 1);
		// Standalone sizes the content for the full 200 rows, so the scrollbar does not jump as
		// pages arrive.
		if(PlatformUtils.IsStandalone())
			m_score_list_scroll_pos = GUI.BeginScrollView(PlatformUtils.GuiRect(0, 102, 317, 300),
				m_score_list_scroll_pos,
				PlatformUtils.GuiRect(0, 0, 305,  m_online_score_row_height * 200));
		else
			m_score_list_scroll_pos = GUI.BeginScrollView(PlatformUtils.GuiRect(0, 102, 320, 300),
				m_score_list_scroll_pos,
				PlatformUtils.GuiRect(0, 0, 310, list_height),
				new GUIStyle("vertical_scrolbar_hidden"),
				new GUIStyle("vertical_scrolbar_hidden"));
		
		int start_ix = Mathf.Clamp(first_visible_ix - 1, 0, m_online_score_data.length - 1);
		int end_ix = Mathf.Clamp(first_visible_ix + m_online_score_row_count + 1, 0, m_online_score_data.length - 1);
		
		// Standalone narrows the name and score columns by 15 units to leave room for the
		// scrollbar.
		int lst_reserved = !PlatformUtils.IsStandalone() ? 0 : 15;
		
		for(int i=start_ix; i<=end_ix; i++)
		{
			// The player's row is orange. Other odd rows get the row tint.
			if(i == m_online_score_my_pos)
				GUIMy.BoxColored(PlatformUtils.GuiRect(5, i * m_online_score_row_height + 2, 310, m_online_score_row_height), new Color(1, 0.5f, 0.1f, 0.35f));
			else
			if(i % 2 != 0)
				GUIMy.BoxColored(PlatformUtils.GuiRect(5, i * m_online_score_row_height + 2, 310, m_online_score_row_height), color_score_row);
			
			PlayerScoreData score_data = m_online_score_data[i] as PlayerScoreData;
			GUI.Label(PlatformUtils.GuiRect(5, i * m_online_score_row_height + 2, 70, m_online_score_row_height), (i+1).ToString() + ".", new GUIStyle("text_2"));
			GUI.Label(PlatformUtils.GuiRect(75, i * m_online_score_row_height + 2, 155 - lst_reserved, m_online_score_row_height), score_data.player_name, new GUIStyle("text_2_left_no_word_wrap"));
			
			GUI.Label(PlatformUtils.GuiRect(230 - lst_reserved, i * m_online_score_row_height + 2, 80, m_online_score_row_height), score_data.score.ToString(), new GUIStyle("text_2_right_666"));
		}
		
		GUI.EndScrollView();
		
		// The "vvv" strip on touch builds shows that scrolling past the last row will load more:
		// the last row is visible, a full page exists, and fewer than 200 rows and fewer than the
		// total are loaded.
		if(!PlatformUtils.IsStandalone() && !m_inside_loading_score && end_ix == m_online_score_data.length - 1 && m_online_score_data.length >= m_online_score_row_count && m_online_score_data.length < 200 && m_online_score_data.length != m_online_score_total_count)
		{
			GUIMy.BoxColored(PlatformUtils.GuiRect(100, 406 - m_online_score_row_height, 120, m_online_score_row_height), new Color(0.5f, 1, 0, 0.25f));
			GUI.Label(PlatformUtils.GuiRect(100, 406 - m_online_score_row_height, 120, m_online_score_row_height), "vvv", new GUIStyle("text_2"));
		}
	
		// draw info about my position
		if(m_online_score_my_pos != -1 && m_online_score_my_score > 0)
		{
			// The player's rank line is pinned under the list, shown once a position and a
			// positive total are known.
			GUIMy.BoxColored(PlatformUtils.GuiRect(5, 406, 310, m_online_score_row_height), new Color(1, 0.5f, 0.1f, 0.35f));
			GUI.Label(PlatformUtils.GuiRect(5, 406, 70, m_online_score_row_height), (m_online_score_my_pos+1).ToString() + ".", new GUIStyle("text_2"));
			GUI.Label(PlatformUtils.GuiRect(75, 406, 155, m_online_score_row_height), s_player_name_online, new GUIStyle("text_2_left_no_word_wrap"));
			GUI.Label(PlatformUtils.GuiRect(230, 406, 80, m_online_score_row_height), m_online_score_my_score.ToString(), new GUIStyle("text_2_right_666"));
			
			if(m_online_score_total_count > 0)
			{
				GUIMy.BoxColored(PlatformUtils.GuiRect(5, 406 + m_online_score_row_height, 310, m_online_score_row_height), new Color(1, 0.2f, 0.2f, 0.35f));
				// Percentile is 100 × (position + 1) / total. Position 9 of 200 gives 5, which
				// reads as "Top 5 %". Each threshold allows 0.01 of slack, and anything above
				// 95.01 reads "Bottom 5 %".
				float my_percentage = 100.0f * (m_online_score_my_pos + 1) / m_online_score_total_count;
				string position_text = "Bottom 5 %";
				if(my_percentage < 5.0f + 0.01f)
					position_text = "Top 5 %";
				else
				if(my_percentage < 10.0f + 0.01f)
					position_text = "Top 10 %";
				else
				if(my_percentage < 25.0f + 0.01f)
					position_text = "Top 25 %";
				else
				if(my_percentage < 50.0f + 0.01f)
					position_text = "Top 50 %";
				else
				if(my_percentage < 75.0f + 0.01f)
					position_text = "Bottom 50 %";
				else
				if(my_percentage < 90.0f + 0.01f)
					position_text = "Bottom 25 %";
				else
				if(my_percentage < 95.0f + 0.01f)
					position_text = "Bottom 10 %";
				GUI.Label(PlatformUtils.GuiRect(0, 406 + m_online_score_row_height, 320, m_online_score_row_height), "All players: " + m_online_score_total_count.ToString() + "    Me: " + position_text, new GUIStyle("text_2"));
			}
		}
		else
		if(m_online_score_total_count > 0)
		{
			// With no known position but a known total, the line reports the player as not ranked.
			GUIMy.BoxColored(PlatformUtils.GuiRect(5, 406 + m_online_score_row_height, 310, m_online_score_row_height), new Color(1, 0.2f, 0.2f, 0.35f));
			GUI.Label(PlatformUtils.GuiRect(0, 406 + m_online_score_row_height, 320, m_online_score_row_height), "All players: " + m_online_score_total_count.ToString() + "    Me: not ranked", new GUIStyle("text_2"));
		}
	}
	else
	if(!m_inside_loading_score)
	{
		// An empty table with no load running means the request failed or the server returned no
		// rows.
		GUIMy.BoxColored(PlatformUtils.GuiRect(5, 406 - m_online_score_row_height, 310, m_online_score_row_height), new Color(0.5f, 1, 0, 0.25f));
		GUI.Label(PlatformUtils.GuiRect(5, 406 - m_online_score_row_height, 300, m_online_score_row_height), "Problem with Connection...", new GUIStyle("text_2"));
	}
	
	if(m_inside_loading_score)
	{
		GUIMy.BoxColored(PlatformUtils.GuiRect(100, 406 - m_online_score_row_height, 120, m_online_score_row_height), new Color(0.5f, 1, 0, 0.25f));
		GUI.Label(PlatformUtils.GuiRect(100, 406 - m_online_score_row_height, 120, m_online_score_row_height), "Loading...", new GUIStyle("text_2"));
	}
	
	GUI.color = orig_col;
}

/// <summary>
/// Edits the online name. On the keys-or-gamepad path it opens the on-screen keyboard and confirms
/// through Back. On the pointer path it confirms through OK, which is disabled while the field is
/// empty. Confirming cleans the name, saves it and reloads the table, which posts the totals again
/// under the new name.
/// </summary>
public virtual void GUIChangeNameOnline()
{
	GUI.Box(PlatformUtils.GuiRect(0, 0, 320, 480), string.Empty, new GUIStyle("box_2_dark"));
	GUI.Box(PlatformUtils.GuiRect(0, 0, 320, 80), string.Empty, new GUIStyle("box_2"));	
	globals.ShadowText(PlatformUtils.GuiRect(0, 0, 320, 80), "Change name", new Color(1, 1, 1, 1));
	
	globals.ShadowTextSmall(PlatformUtils.GuiRect(50, 80, 220, 50), (!PlatformUtils.IsStandalone() && !InputMy.s_keys_or_gamepad) ? "Tap to edit name" : " ", new Color(2, 2, 2, 1), eTextAlign.TA_CENTER);
	
	// The field is limited to 16 characters.
	s_player_name_online = GUI.TextField(PlatformUtils.GuiRect(10, 130, 300, 30), s_player_name_online, 16);
	
	bool pressed = false;
	if(InputMy.s_keys_or_gamepad)
	{
		if(m_gui_keys_main.ButtonAccept(PlatformUtils.GuiRect(155, 435, 160, 40), "Edit name", "button_small"))
			m_keyboard = TouchScreenKeyboard.Open(s_player_name_online);
		// While the on-screen keyboard is open, its text replaces the field's text each pass.
		if(m_keyboard != null && m_keyboard.active)
			s_player_name_online = m_keyboard.text;
		pressed = m_gui_keys_main.ButtonCancel(PlatformUtils.GuiRect(5, 435, 140, 40), "Back", "button_small");
	}
	else
	{
		GUI.enabled = s_player_name_online != string.Empty;
		pressed = m_gui_keys_main.ButtonAccept(PlatformUtils.GuiRect(60, 400, 200, 50), "OK");
		GUI.enabled = true;
	}
	
	if(pressed)
	{
		// PostOnlineAllPlayerScores joins the name into a URL without escaping, so query-string
		// characters are replaced. "Al & Bo?" becomes "Al_-_Bo-", and an empty name falls back to
		// "Player".
		if(s_player_name_online == string.Empty) s_player_name_online = "Player";
		
		// replace '&', '?', '\'', '`', '"', '%', '\\', '#' with '-' and ' ' with '_'
		s_player_name_online = s_player_name_online.Replace("&", "-");
		s_player_name_online = s_player_name_online.Replace("?", "-");
		s_player_name_online = s_player_name_online.Replace("'", "-");
		s_player_name_online = s_player_name_online.Replace("`", "-");
		s_player_name_online = s_player_name_online.Replace(" ", "_");
		s_player_name_online = s_player_name_online.Replace("\"", "-");
		s_player_name_online = s_player_name_online.Replace("%", "-");
		s_player_name_online = s_player_name_online.Replace("\\", "-");
		s_player_name_online = s_player_name_online.Replace("#", "-");
		
		// Saving the name lets later Awake calls skip the name prompt.
		PlayerPrefs.SetString("PlayerNameOnline", s_player_name_online);
		m_menu_type = eMenuType.MENU_ONLINE_SCORE;
		
		// Clearing the posted flag makes the reload post the totals under the new name first.
		m_score_posted = false;
		StartCoroutine(LoadOnlineScore(true));
	}
}

/// <summary>
/// Posts one total for each of the 2 modes × 3 difficulties, and each total is computed once. A
/// total with no stored key is the sum of that mode and difficulty's mission scores and is saved,
/// so later posts read the saved value. Only positive totals are sent. The first short reply
/// carrying the name marker supplies the name to keep.
/// </summary>
public virtual IEnumerator PostOnlineAllPlayerScores()
{
	bool name_set = false;
	for(int gmi=0; gmi<2; gmi++)
	for(int difi=0; difi<3; difi++)
	{
		int total_score = 0;
		// A stored total is used as it is, without adding up the mission scores again.
		if(PlayerPrefs.HasKey(globals.GetTotalScoreID(gmi, difi)))
			total_score = PlayerPrefs.GetInt(globals.GetTotalScoreID(gmi, difi), 0);
		else
		{
			for(int i=0; i<=globals.s_last_missions_ix; i++)
				total_score += PlayerPrefs.GetInt(globals.GetScoreID(i, gmi, difi), 0);
			PlayerPrefs.SetInt(globals.GetTotalScoreID(gmi, difi), total_score);
		}
		
		// send score only when it is positive
		if(total_score > 0)
		{
			// The query carries the name, total, device ID and score table ID.
			string www_request =
				globals.GetOnlineScoreLink() + "post_score.php?" +
				"n=" + s_player_name_online +
				"&s=" + total_score.ToString() +
				"&d=" + PlatformUtils.GetDeviceID() +
				"&sid=" + globals.GetOnlineTotalScoreID(gmi, difi).ToString() +
				"&u=0";

			WWW www_score = new WWW(www_request);
			yield return www_score;
			
			// The name is taken only from a reply shorter than 32 characters, and only once per
			// call.
			if(!name_set && www_score.error == null && www_score.text != null && www_score.text.Length < 32)
			{
				string www_name_string = www_score.text;
				int name_begin_ix = www_name_string.IndexOf("_player_name_");
				
				if(name_begin_ix != -1)
				{
					name_set = true;
					// The text after the 13-character marker becomes the online name and is saved.
					s_player_name_online = www_name_string.Substring(name_begin_ix + 13);
					PlayerPrefs.SetString("PlayerNameOnline", s_player_name_online);
				}
			}
		}
	}
}

/// <summary>
/// Debug screen. Each button jumps to a screen, loads a level, or changes saved progress,
/// achievements or statistics. Every pass also sets the player's coins to 5000 and score to 1000.
/// </summary>
public virtual void GUIDebug()
{
	player_controller.s_player_coins = 5000;
	player_controller.s_player_score = 1000;

	GUI.DrawTexture(PlatformUtils.GuiRect(50, 10, 220, 50), debug_texture.texture);

	int btn_y = 10;
	int btn_height = 35;
	int btn_mom_height = 0;
	int vari_button_width = 280;
	int x_pos = 20;
	
	if(GUI.Button(PlatformUtils.GuiRect(x_pos, btn_y, vari_button_width, btn_height), "Mission Select"))
	{
		// Unlocks every mission for this session only, without saving it, then opens mission
		// select with the scroll state reset.
		s_mission_unlocked_ix = m_missions.Length - 1;
		InitMissionSelect();
		m_menu_type = eMenuType.MENU_MISSION_SELECT;
	}
	btn_y += btn_height + btn_mom_height;
	
	if(GUI.Button(PlatformUtils.GuiRect(x_pos, btn_y, vari_button_width, btn_height), "Enter High Score"))
		m_menu_type = eMenuType.MENU_ENTER_SCORE;
	btn_y += btn_height + btn_mom_height;
	
	if(GUI.Button(PlatformUtils.GuiRect(x_pos, btn_y, vari_button_width, btn_height), "Report Scores"))
		Achievements.ReportTestScores();
	btn_y += btn_height + btn_mom_height;
	
	if(GUI.Button(PlatformUtils.GuiRect(x_pos, btn_y, vari_button_width, btn_height), "Clear Checkpoint"))
	{
		globals.ClearCheckpoint(eGameMode.GM_ARCADE);
		globals.ClearCheckpoint(eGameMode.GM_SURVIVE);
		// Clears both checkpoints and the saved unlock and pass progress.
		PlayerPrefs.DeleteKey("MissionUnlockedIx");
		PlayerPrefs.DeleteKey("MissionPassedIx");
	}
	btn_y += btn_height + btn_mom_height;
	
	if(GUI.Button(PlatformUtils.GuiRect(x_pos, btn_y, vari_button_width, btn_height), "Unlock all missions"))
	{
		// Unlocks up to the last mission but keeps Survival locked. The +1 button below unlocks
		// Survival as well.
		s_mission_unlocked_ix = globals.s_last_missions_ix;
		PlayerPrefs.SetInt("MissionUnlockedIx", s_mission_unlocked_ix);
	}
	btn_y += btn_height + btn_mom_height;
	
	if(GUI.Button(PlatformUtils.GuiRect(x_pos, btn_y, vari_button_width, btn_height), "Unlock v.1.0 missions"))
	{
		s_mission_unlocked_ix = globals.s_last_mission_ix_ver_1_0;
		PlayerPrefs.SetInt("MissionUnlockedIx", s_mission_unlocked_ix);
	}
	btn_y += btn_height + btn_mom_height;

	if(GUI.Button(PlatformUtils.GuiRect(x_pos, btn_y, vari_button_width, btn_height), "Unlock all missions +1"))
	{
		s_mission_unlocked_ix = globals.s_last_missions_ix + 1;
		PlayerPrefs.SetInt("MissionUnlockedIx", s_mission_unlocked_ix);
	}
	btn_y += btn_height + btn_mom_height;

	if(GUI.Button(PlatformUtils.GuiRect(x_pos, btn_y, vari_button_width, btn_height), "Clear Stats"))
		globals.ClearStatistics();
	btn_y += btn_height + btn_mom_height;

	if(GUI.Button(PlatformUtils.GuiRect(x_pos, btn_y, vari_button_width, btn_height), "Clear Notifications"))
		PlayerPrefs.DeleteKey("push_notification_index");
	btn_y += btn_height + btn_mom_height;

	if(GUI.Button(PlatformUtils.GuiRect(x_pos, btn_y, vari_button_width, btn_height), "Clear Achvmts"))
		Achievements.ClearAllAchievements();
	btn_y += btn_height + btn_mom_height;

	if(GUI.Button(PlatformUtils.GuiRect(x_pos, btn_y, vari_button_width, btn_height), "Complete Achvmts"))
		Achievements.CompleteAllAchievements();
	btn_y += btn_height + btn_mom_height;

	if(GUI.Button(PlatformUtils.GuiRect(x_pos, btn_y, vari_button_width, btn_height), "Load Victory Level"))
		globals.LoadLevelMy(globals.s_victory_level_ix, false);
	btn_y += btn_height + btn_mom_height;

	if(GUI.Button(PlatformUtils.GuiRect(x_pos, btn_y, vari_button_width, btn_height), "Back"))
		m_menu_type = eMenuType.MENU_MAINMENU;
	btn_y += btn_height + btn_mom_height;
}

/// <summary>
/// Help starts at page 0 and ignores input for the first 5 calls.
/// </summary>
public virtual void InitGUIHelp()
{
	m_help_screen_ix = 0;
	m_help_screen_delay_frames_cnt = 5;
}

/// <summary>
/// Shows the tutorial once per install: a counter stored in PlayerPrefs must still be 0, and at
/// least two help pages must exist. It starts at page 1, skipping the general page, and OnGUI loads
/// the level after the last page.
/// </summary>
public virtual void InitTutorial()
{
	int val = PlayerPrefs.GetInt("tutorial_views_cnt3", 0);
	if(val < 1 && help_screen_textures.Length > 1)
	{
		m_menu_type = eMenuType.MENU_TUTORIAL;
		m_help_screen_ix = 1;
		m_help_screen_delay_frames_cnt = 5;
		PlayerPrefs.SetInt("tutorial_views_cnt3", val + 1);
	}
}

/// <summary>
/// Runs as a new coroutine on each OnGUI event, and each run draws the current page before its
/// first yield. Once the delay count runs out, a tap or key advances one page. After the last page
/// it waits for two yields, and on standalone for keys to be released for up to two seconds, then
/// returns to the main menu.
/// </summary>
public virtual IEnumerator GUIHelp()
{
	// Landscape pages use the wide layout, which is switched back at the end.
	if(PlatformUtils.IsLandscape()) PlatformUtils.SetWideGui(true);

	if(m_help_screen_ix < help_screen_textures.Length)
	{
		if(PlatformUtils.IsLandscape())
		{
			// On the listed controller setups, page 1 keeps its aspect ratio on the full screen
			// instead of stretching.
			if((globals.s_nvidia_shield || InputMy.s_controller_type == ControllerType.CT_MOGA) && m_help_screen_ix == 1)
				GUI.DrawTexture(PlatformUtils.GuiRectFull(), help_screen_textures[m_help_screen_ix], ScaleMode.ScaleToFit, false);
			else
			{
				GUI.DrawTexture(PlatformUtils.GuiRectWide(0, 0, 854, 480), help_screen_textures[m_help_screen_ix], ScaleMode.StretchToFill, false);
				GUIMy.Rectangle(PlatformUtils.GuiRectWide(0, 0, 854, 480));
			}
		}
		else
		if(m_help_screen_ix == 0)
		{
			GUI.Box(PlatformUtils.GuiRect(-4, -3, 326, 486), string.Empty, new GUIStyle("box_2_empty"));
			GUI.DrawTexture(PlatformUtils.GuiRect(0, 0, 320, 480), help_screen_textures[m_help_screen_ix]);
		}
		else
			GUI.DrawTexture(PlatformUtils.GuiRect(0, 66, 320, 347), help_screen_textures[m_help_screen_ix]);
		
		// Blinks the prompt: it shows while int(t × 2) is even, so it is on for half a second and
		// off for half a second.
		int help_timer = (int)(Time.realtimeSinceStartup * 2);
		if(help_timer % 2 == 0)
		if(PlatformUtils.IsStandalone())
			globals.ShadowTextSmall(PlatformUtils.GuiRectFullY(0, 460, 320, 20), "Press any key to continue", new Color(2, 2, 2, 1), eTextAlign.TA_CENTER);
		else
		if(!InputMy.HasButtonIcon())
			globals.ShadowTextSmall(PlatformUtils.GuiRectFullY(0, 460, 320, 20), "Tap to continue", new Color(2, 2, 2, 1), eTextAlign.TA_CENTER);
	}

	// Each call uses up one unit of the delay, so the first 5 GUI events after a page change only
	// draw.
	if(m_help_screen_delay_frames_cnt > 0)
	{
		m_help_screen_delay_frames_cnt--;
		yield break;
	}

	// Touch builds advance on release, accept or cancel. Standalone advances on any key. Builds
	// with button icons also get a Next button.
	if(!PlatformUtils.IsStandalone() && (Input.GetMouseButtonUp(0) || InputMy.GetAcceptKey() || InputMy.GetCancelKey()) || PlatformUtils.IsStandalone() && Input.anyKeyDown || InputMy.HasButtonIcon() && m_gui_keys_main.ButtonAccept(PlatformUtils.GuiRect(455, 430, 130, 50), "Next"))
	{
		m_help_screen_delay_frames_cnt = 5;
		m_help_screen_ix++;
		// Past the last page the index steps back, so the last page keeps drawing while the exit
		// waits.
		if(m_help_screen_ix >= help_screen_textures.Length)
		{
			m_help_screen_ix--;

			// Waits two frames so the advancing input is not seen again by the main menu.
			yield return 0;
			yield return 0;

			if(PlatformUtils.IsStandalone())
			{
				// Waits until the keys are released, for at most two seconds, so the held key does
				// not press a main menu button.
				float delta = 2.0f; // up to two seconds
				
				while(Input.anyKey && delta > 0)
				{
					delta -= Time.deltaTime;
					yield return 0;
				}

				yield return 0;
				yield return 0;
			}

			// In tutorial mode this change lets OnGUI go on to load the pending level.
			m_menu_type = eMenuType.MENU_MAINMENU;
		}
	}

	if(PlatformUtils.IsLandscape())
		PlatformUtils.SetWideGui(false);
}

/// <summary>
/// Uses plain Rect values that are not passed through GuiRect, so positions are screen pixels.
/// </summary>
public virtual void GUIFullVersionInfo()
{
	if(GUI.Button(new Rect(120, 420, 200, 60), "Visit AirAttack\nweb page", new GUIStyle("button_small")))
		Application.OpenURL("http://www.talroren.example/airattacklite.html");
	else
	if(GUI.Button(new Rect(5, 420, 110, 60), "Back", new GUIStyle("button_small")))
		m_menu_type = eMenuType.MENU_MAINMENU;
}

/// <summary>
/// Lets the player enter a name for the last score. It adds the entry to the local list, sorts the
/// list, drops the last row so it keeps s_max_score_cnt entries, and writes every slot back to
/// PlayerPrefs. The Chinese build shows the stored best total and has no name field.
/// </summary>
public virtual void GUIEnterScore()
{
	GUI.Box(PlatformUtils.GuiRectFull(), " ");
	GUI.Box(PlatformUtils.GuiRectFull(), " ");

	GUI.Box(PlatformUtils.GuiRect(-3, -3, 320+6, 480+6), string.Empty, new GUIStyle("box_2_empty"));
	GUI.Box(PlatformUtils.GuiRect(0, 0, 320, 480), " ");
	GUI.Box(PlatformUtils.GuiRect(0, 0, 320, 480), " ");

	GUI.Box(PlatformUtils.GuiRect(0, 0, 320, 80), string.Empty, new GUIStyle("box_2"));
	
	globals.ShadowText(PlatformUtils.GuiRect(50, 15, 220, 50), "New High Score", new Color(1, 1, 1, 1));

	// The Chinese build shows the total best score instead of the last game's score.
	if(globals.s_chinese_version)
	{
		GUI.Box(PlatformUtils.GuiRect(90, 205, 140, 40), string.Empty, new GUIStyle("box_2_empty"));
		globals.ShadowText(PlatformUtils.GuiRect(110, 200, 100, 50), globals.s_total_highest_score.ToString(), new Color(2, 2, 2, 1), false);
	}
	else
		globals.ShadowText(PlatformUtils.GuiRect(50, 100, 220, 50), "Score: " + player_controller.s_player_score, new Color(2, 2, 2, 1));
	
	if(!globals.s_chinese_version)
	{
		globals.ShadowTextSmall(PlatformUtils.GuiRect(50, 240, 220, 50), "Tap to edit name", new Color(2, 2, 2, 1), eTextAlign.TA_CENTER);
		// The name field is limited to 13 characters.
		s_player_name = GUI.TextField(PlatformUtils.GuiRect(50, 280, 220, 50), s_player_name, 13);
	}

	if(m_gui_keys_main.ButtonAccept(PlatformUtils.GuiRect(60, 400, 200, 50), !globals.s_chinese_version ? "OK" : "Done"))
	{
		// A saved name also makes the fourth score tab visible on later Awake calls.
		PlayerPrefs.SetString("PlayerName", s_player_name);
		
		PlayerScoreData new_score_data = new PlayerScoreData();
		new_score_data.player_name = s_player_name;
		new_score_data.score = player_controller.s_player_score;
		
		// Zeroes the game score so reopening the screen does not add it again.
		player_controller.s_player_score = 0;
		
		s_score_data.Add(new_score_data);
		// Copies the rows into an ArrayList so ScoreComparer can sort them.
		ArrayList sorted_array = new ArrayList();
		for(int i=0; i<s_score_data.length; i++)
			sorted_array.Add(s_score_data[i]);
		sorted_array.Sort(new ScoreComparer());

		s_score_data = new Array(sorted_array);
		// Pop removes the row the comparer sorts last. The list, which grew to 11, is back to 10.
		s_score_data.Pop(); // trim array

		// Every slot is rewritten because the insert shifts the rows below it.
		for(int i=0; i<s_score_data.length; i++)
		{
			PlayerPrefs.SetString("ScoreName" + i, (s_score_data[i] as PlayerScoreData).player_name);
			PlayerPrefs.SetInt("ScoreValue" + i, (s_score_data[i] as PlayerScoreData).score);
		}
		
		// Opens the scores screen so the new entry is visible.
		m_menu_type = eMenuType.MENU_SCORE;
	}
}

/// <summary>
/// Input state is updated before the list handlers read it. Only the active list is scrolled. The
/// fade eases toward its target, and the banner download starts once.
/// </summary>
public virtual void Update()
{
	// Must run before the screen handlers, which read the keys and axes it refreshes.
	InputMy.UpdateState();
	
	if(m_menu_type == eMenuType.MENU_MISSION_SELECT)
		UpdateMissionSelect3();
	
	if(m_menu_type == eMenuType.MENU_ACHIEVEMENTS)
		UpdateAchievementSelect();
	
	if(m_menu_type == eMenuType.MENU_ONLINE_SCORE)
		UpdateOnlineScoreSelect();
	
	// fade in fade out makes screen brighter or darker
	m_dest_fade_alpha = m_menu_type != eMenuType.MENU_MAINMENU ? 0.25f : 1.0f;
	
	// Fades at 4 units per second, so going from 1 to 0.25 takes about 0.19 s. The clamp stops it
	// exactly at the target.
	if(Mathf.Abs(m_dest_fade_alpha - m_fade_alpha) > 0.01f)
	if(m_dest_fade_alpha > m_fade_alpha)
	{
		m_fade_alpha += 4.0f * Time.deltaTime;
		m_fade_alpha = Mathf.Clamp(m_fade_alpha, 0, m_dest_fade_alpha);
	}
	else
	{
		m_fade_alpha -= 4.0f * Time.deltaTime;
		m_fade_alpha = Mathf.Clamp(m_fade_alpha, m_dest_fade_alpha, 1);
	}
	
	// main menu notification starts loading its texture if texture is not obtained yet
	if(s_notification_try_load_texture && !s_inside_loading_notification_texture)
	if(!m_notification_texture)
	{
		// Cleared before the coroutine starts, so the next frame does not start it again.
		s_notification_try_load_texture = false;
		StartCoroutine(NotificationLoadTextureCR ());
	}
}

public virtual void OnLeaveSettings()
{
	m_menu_type = eMenuType.MENU_MAINMENU;
}

/// <summary>
/// Handles a portrait and landscape switch. It blocks drawing, then waits 0.2 s and polls every 0.1
/// s, for up to 1 s, until Screen.orientation agrees with PlatformUtils.IsLandscape. It then saves
/// the orientation, reloads fonts, textures and button layout, and notifies the ads code.
/// </summary>
public virtual IEnumerator OnOrientationChangedCR()
{
	// While set, OnGUI returns at once, so nothing is drawn with a half-changed layout.
	ScreenOrientationHandler.s_wait_for_orientation_change = true;

	PlatformUtils.SetWideGui(false);

	// Gives the orientation request time to start before polling.
	yield return new WaitForSeconds(0.2f);

	float orientation_timer = 0;
	
	// Keeps waiting while Screen.orientation and PlatformUtils.IsLandscape disagree, and gives up
	// after 1 s.
	while(orientation_timer < 1.0f && ((Screen.orientation == ScreenOrientation.LandscapeLeft ||
			Screen.orientation == ScreenOrientation.LandscapeRight) && !PlatformUtils.IsLandscape() ||
			(Screen.orientation == ScreenOrientation.Portrait ||
			Screen.orientation == ScreenOrientation.PortraitUpsideDown) && PlatformUtils.IsLandscape()))
	{
		yield return new WaitForSeconds(0.1f);
		orientation_timer += 0.1f;
	}

	// Stores 0 for landscape and 1 for portrait, the same encoding used on the first Start.
	PlayerPrefs.SetInt("xperia_screen_orientation", PlatformUtils.IsLandscape() ? 0 : 1);
	
	PlatformUtils.SetWideGui(false);
	
	ScreenOrientationHandler.s_wait_for_orientation_change = false;

	// Re-checks the device setup for the new orientation.
	globals.CheckSonyXperiaPlay();
	
	m_font_set.SetGuiFonts(mySkin);

	// Landscape loads each help page's variant by its original name. Portrait restores the
	// original asset, and a missing variant keeps the current texture.
	for(int i=0; i<help_screen_textures.Length; i++)
	{
		Texture tex = PlatformUtils.IsLandscape() ? GUIMy.LoadGUITexture(m_orig_help_textures[i].name) : m_orig_help_textures[i];
		if(tex) help_screen_textures[i] = tex;
	}

	// Same rule for the background.
	Texture tex2 = PlatformUtils.IsLandscape() ? GUIMy.LoadGUITexture(m_orig_background_texture.name) : m_orig_background_texture;
	if(tex2) background_texture = tex2;
	
	// Reloads button positions for the new orientation before assets are freed.
	gui_settings.ReadButtonsLayout();
	
	Resources.UnloadUnusedAssets();
	
	// Tells the ads code about the new orientation.
	AdsUtils.OrientationChangedMy();
}

/// <summary>
/// Draws the achievement list, one 60-unit row per achievement with icon, short name and
/// description. Locked entries show the locked icon and the first description. Only rows near the
/// scroll offset are drawn.
/// </summary>
public virtual void GUIAchievements()
{
	Color orig_guicol = GUI.color;

	int list_height_per_item = 60;
	// Despite its name, this is the content height: one row per achievement plus one spare.
	int list_width = (Achievements.s_achievements.Length + 1) * list_height_per_item;
	// The first visible row is the offset divided by one row's height in pixels.
	int first_visible_ix = (int)(m_ach_list_scroll_pos.y / PlatformUtils.GuiRect(0, 0, 0, list_height_per_item).height);
	
	GUI.Box(PlatformUtils.GuiRect(0, 30, 320, 400), string.Empty, new GUIStyle("box_2_dark"));
	GUI.Box(PlatformUtils.GuiRect(0, 0, 320, 30), string.Empty, new GUIStyle("box_2"));
	globals.ShadowTextSmall(PlatformUtils.GuiRect(50, 0, 220, 30), "Achievements", new Color(2, 2, 2, 2), eTextAlign.TA_CENTER);
	GUI.Box(PlatformUtils.GuiRect(0, 430, 320, 50), string.Empty, new GUIStyle("box_2_dark"));
	
	// Both branches write the scroll view's result back. Standalone shows a scrollbar, and touch
	// hides it and scrolls through UpdateAchievementSelect.
	if(PlatformUtils.IsStandalone())
		m_ach_list_scroll_pos = GUI.BeginScrollView(PlatformUtils.GuiRect(0, 33, 317, 394),
			m_ach_list_scroll_pos,
			PlatformUtils.GuiRect(0, 0, 305, list_width));
	else
		m_ach_list_scroll_pos = GUI.BeginScrollView(PlatformUtils.GuiRect(0, 33, 320, 394),
			m_ach_list_scroll_pos,
			PlatformUtils.GuiRect(0, 0, 310, list_width),
			new GUIStyle("vertical_scrolbar_hidden"),
			new GUIStyle("vertical_scrolbar_hidden"));
	
	// Draws from one row before the first visible row to ten rows after it, clamped to the list.
	int start_ix = Mathf.Clamp(first_visible_ix - 1, 0, Achievements.s_achievements.Length - 1);
	int end_ix = Mathf.Clamp(first_visible_ix + 10, 0, Achievements.s_achievements.Length - 1);
	
	AchievementMy ach = null;
	
	for(int i=start_ix; i<=end_ix; i++)
	{
		ach = Achievements.s_achievements[i];
		
		GUI.color = new Color(2, 2, 2, 1);
		GUI.Label(PlatformUtils.GuiRect(64, list_height_per_item * i + 20, 256, 20), ach.short_name, new GUIStyle("text_2_low_left"));
		
		GUI.color = new Color(1.2f, 0.8f, 0.4f, 1);
		GUI.Label(PlatformUtils.GuiRect(64, list_height_per_item * i + 38, 254, 40), !ach.done ? ach.text_1_long : ach.text_2_long, new GUIStyle("text_small_2_up_left"));
		
		GUI.color = orig_guicol;
		
		// Done achievements show their own icon, and others show the locked icon.
		GUI.DrawTexture(PlatformUtils.GuiRect(5, list_height_per_item * i + 17, 56, 56), !ach.done ? achievement_locked_icon : ach.icon);
	}
	
	GUI.EndScrollView();
	
	if(m_gui_keys_main.ButtonCancel(PlatformUtils.GuiRect(5, 435, 140, 40), "Back", "button_small"))
	{
		m_menu_type = eMenuType.MENU_MAINMENU;
		PlatformUtils.GuiAdsOffsetReset();
		AdsUtils.HideAds();
	}
}

/// <summary>
/// Downloads the current notification index. When it is positive and differs from the last stored
/// index, it downloads the banner image and its link. The index is then stored, so a notification
/// is fetched only once. The flags are cleared at the end so Update does not try again.
/// </summary>
public virtual IEnumerator NotificationLoadTextureCR()
{
	// The folder depends on the build: demo, flag set by Start, or full.
	string notif_link = "http://www.talroren.example/notifications/";

	if(globals.s_demo)
		notif_link += "android_lite";
	else
	if(globals.s_piracy_check)
		notif_link += "android_p_1_5_1";
	else
		notif_link += "android";
	
	// Set before the first yield, so Update sees the load as running.
	s_inside_loading_notification_texture = true;
	
	// A short wait after the menu starts.
	yield return new WaitForSeconds(0.25f);

	WWW www_notif = new WWW(notif_link + "/notification.txt");
	yield return www_notif;

	int notif_index = 0;
	// Only a successful reply of 1 to 9 bytes that parses is used. Anything else leaves the index
	// at 0, meaning no notification.
	if(www_notif != null && www_notif.error == null && www_notif.isDone &&
		www_notif.size != 0 && www_notif.size < 10 && !int.TryParse(www_notif.text, out notif_index))
		notif_index = 0;
	
	// The last index already stored, so a notification is not shown twice.
	int last_notification_index = PlayerPrefs.GetInt("push_notification_index", 0);

	// Loads only a notification newer than, or different from, the one already stored.
	if(notif_index > 0 && last_notification_index != notif_index)
	{
		WWW www_texture = new WWW(notif_link + "/notification_" + notif_index + ".jpg");
		yield return www_texture;

		// Replies of 10000 bytes or less are treated as failed and give no banner.
		if(www_texture != null && www_texture.error == null && www_texture.isDone &&
			www_texture.size > 10000)
		{
			// The image is loaded into a new texture, and any pending push message is cleared.
			m_notification_texture = new Texture2D(1024, 256, TextureFormat.RGB24, false);
			www_texture.LoadImageIntoTexture((Texture2D)m_notification_texture);
			s_push_notification_msg = string.Empty;
		}
		
		WWW www_link = new WWW(notif_link + "/notification_" + notif_index + ".txt");
		yield return www_link;
		
		// The link is reset before checking, so a bad or missing link leaves taps as dismiss-only.
		m_notification_link = string.Empty;
		// The link must be over 5 bytes, must not start with '<' (such as an HTML error page), and
		// must pass IsWebLink.
		if(www_link != null && www_link.error == null && www_link.isDone &&
			www_link.size > 5 && www_link.text.IndexOf("<") != 0 && IsWebLink(www_link.text))
			m_notification_link = www_link.text;

		// The index is stored even when the image failed, so the same notification is not fetched
		// again.
		PlayerPrefs.SetInt("push_notification_index", notif_index);
		if(m_notification_texture)
			Analytics.PostEvent("Notifications", "Notification_" + notif_index + "_Shown", 1);

	}

	s_inside_loading_notification_texture = false;
	s_notification_try_load_texture = false;
}

/// <summary>
/// Checks for a trimmed absolute URL with an http or https scheme and a non-empty host. Null, empty
/// or relative text returns false.
/// </summary>
private static bool IsWebLink(string _link)
{
	System.Uri uri;
	// Leading and trailing whitespace is trimmed before parsing, so a link text ending in a
	// newline still passes.
	if(string.IsNullOrEmpty(_link) || !System.Uri.TryCreate(_link.Trim(), System.UriKind.Absolute, out uri))
		return false;
	return (uri.Scheme == System.Uri.UriSchemeHttp || uri.Scheme == System.Uri.UriSchemeHttps) && !string.IsNullOrEmpty(uri.Host);
}

/// <summary>
/// Runs synchronously despite its name. It logs the click with the index NotificationLoadTextureCR
/// stored before the banner could be shown.
/// </summary>
public virtual void NotificationClickedCR()
{
	Analytics.PostEvent("Notifications", "Notification_" + PlayerPrefs.GetInt("push_notification_index", 0) + "_Clicked", 1);
}
}
