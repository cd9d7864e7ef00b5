/*
 * Runs the end-of-game and credits screen. It cycles through full-screen images with a crossfade,
 * may draw two clickable device pictures, and offers buttons to return to the menu, replay on a
 * higher difficulty, rate the app or buy the full version. Awake reads saved preferences and
 * connectivity to decide on the rating button, the unlock notice and ads, then starts the music
 * and the cycling coroutine. The coroutine writes m_texture_ix, m_prev_texture_ix and m_fade_in,
 * and OnGUI reads them to blend images. Buttons only set m_load_main_menu or m_load_next_level,
 * and a later OnGUI pass does the load. s_from_main_menu is never set in this class and picks the
 * credits path or the post-game path.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Boo.Lang;

[Serializable]
public class gui_victory_finished_game_level : MonoBehaviour
{
	public  virtual void Awake()
	{
		// OnGUI takes its focus-aware buttons and cancel-key input from this component, so it has
		// to exist before InitFocus below.
		m_gui_my = gameObject.AddComponent(typeof(GUIMy)) as GUIMy;
		// A normal time scale is needed because both WaitForSeconds and Time.deltaTime in the
		// coroutine are scaled by it.
		Time.timeScale = 1;
		float mvol = 1.0f;
		if (PlayerPrefs.HasKey("music_volume"))
		{
			mvol = PlayerPrefs.GetFloat("music_volume");
		}
		bool have_internet = Application.internetReachability != NetworkReachability.NotReachable;
		// The rating button is hidden if the player already rated, if there is no network, or if a
		// standalone build runs fullscreen, since && binds tighter than ||.
		if (PlayerPrefs.HasKey("rate_this_app_done") || !have_internet || PlatformUtils.IsStandalone() && Screen.fullScreen)
		{
			m_rate_this_app_done = true;
		}
		// This key records that the unlock notice was acknowledged, so the notice is skipped and
		// ads are allowed.
		if (PlayerPrefs.HasKey("finished_game_was_shown"))
		{
			m_was_shown = true;
			m_show_adds = true;
		}
		if (!PlatformUtils.IsLandscape())
		{
			m_show_adds = true;
		}
		if (globals.s_chinese_version || PlatformUtils.IsLandscape())
		{
			// Each texture is replaced by one loaded under the same name, and the original stays
			// when nothing loads; unused assets are then released.
			for (int i = 0; i < screen_textures.Length; i++)
			{
				Texture t = GUIMy.LoadGUITexture(screen_textures[i].name);
				if (t)
				{
					screen_textures[i] = t;
				}
			}
			Resources.UnloadUnusedAssets();
		}
		GameObject music = GameObject.Find("Music");
		AudioSource music_audio = !music ? null : music.audio;
		if (music_audio)
		{
			// The music ignores the listener volume and scales only by the saved music volume, and
			// equal min and max distances of 20000 keep it from being attenuated by distance.
			music_audio.ignoreListenerVolume = true;
			music_audio.volume = music_audio.volume * mvol;
			music_audio.minDistance = 20000;
			music_audio.maxDistance = 20000;
			music_audio.Play();
		}
		// With a single image no coroutine runs, so m_prev_texture_ix stays -1 and only image 0 is
		// ever drawn.
		if (screen_textures.Length > 1)
		{
			// For credits opened from the main menu, the cycle starts at 1 and also wraps back to
			// 1, so image 0 is shown only after a finished game.
			if (globals.s_credits_in_mainmenu && s_from_main_menu)
			{
				m_texture_ix += 1;
			}
			StartCoroutine(ChangeTextureIxCR());
		}
		GUIMy.ShowCursor();
		if (PlatformUtils.IsLandscape())
		{
			PlatformUtils.SetWideGui(true);
			if (!m_rate_this_app_done)
			{
				m_gui_my.InitFocus(1);
			}
		}
		// Ads are shown only on the post-game path and only when m_show_adds was set above.
		if (globals.s_ads_enabled && !s_from_main_menu && m_show_adds)
		{
			AdsUtils.ShowAds();
			AdsUtils.RequestFreshAd();
		}
		else
		{
			AdsUtils.HideAds();
		}
		InputMy.ClearState();
	}

	/// <summary>
	/// Each cycle waits 4.2 s, moves to the next image and then lowers m_fade_in from 1 to 0 at 2
	/// per second, which takes about 0.5 s. With three images after a game the order is 0, 1, 2, 0;
	/// from the menu with credits enabled it is 1, 2, 1.
	/// </summary>
	public  virtual IEnumerator ChangeTextureIxCR()
	{
		while (true)
		{
			yield return new WaitForSeconds(4.2f);
			m_prev_texture_ix = m_texture_ix;
			m_texture_ix++;
			if (m_texture_ix >= screen_textures.Length)
			{
				m_texture_ix = globals.s_credits_in_mainmenu && s_from_main_menu ? 1 : 0;
			}
			m_fade_in = 1.0f;
			while (m_fade_in > 0)
			{
				m_fade_in -= 2 * Time.deltaTime;
				yield return null;
			}
			// The last decrement can overshoot below zero, so the value is clamped.
			m_fade_in = 0;
		}
	}

	public  virtual void Update()
	{
		InputMy.UpdateState();
	}

	public  virtual void OnGUI()
	{
		GUI.skin = mySkin;
		GUI.Label(PlatformUtils.GuiRect(160, 240, 20, 20), " ");
		// The value stays at -1 until the first advance, so the first image is drawn with no
		// blend.
		if (m_prev_texture_ix != -1)
		{
			// The old image fades out with alpha m_fade_in while the new one is drawn over it at 1
			// - m_fade_in; at 0.25 they show at 25% and 75%.
			GUI.color = new Color(1, 1, 1, m_fade_in);
			if (PlatformUtils.IsLandscape())
			{
				GUI.DrawTexture(PlatformUtils.GuiRectWide(0, 0, 854, 480), screen_textures[m_prev_texture_ix], ScaleMode.StretchToFill);
				GUIMy.Rectangle(PlatformUtils.GuiRectWide(0, 0, 854, 480));
				// The device pictures belong only to images 0 and 1.
				if (m_prev_texture_ix < 2)
				{
					DrawiPadiPhoneTextures();
				}
			}
			else
			{
				GUI.DrawTexture(PlatformUtils.GuiRectFull(), screen_textures[m_prev_texture_ix], ScaleMode.StretchToFill);
			}
			GUI.color = new Color(1, 1, 1, 1 - m_fade_in);
		}
		if (PlatformUtils.IsLandscape())
		{
			GUI.DrawTexture(PlatformUtils.GuiRectWide(0, 0, 854, 480), screen_textures[m_texture_ix], ScaleMode.StretchToFill);
			GUIMy.Rectangle(PlatformUtils.GuiRectWide(0, 0, 854, 480));
			if (m_texture_ix < 2)
			{
				// When moving from image 0 to image 1, both images carry the pictures, so they are
				// drawn fully opaque instead of fading in again.
				if (m_prev_texture_ix == 0)
				{
					GUI.color = new Color(1, 1, 1, 1);
				}
				DrawiPadiPhoneTextures();
			}
		}
		else
		{
			GUI.DrawTexture(PlatformUtils.GuiRectFull(), screen_textures[m_texture_ix], ScaleMode.StretchToFill);
		}
		// The color is reset so the dialog and buttons below draw fully opaque.
		GUI.color = new Color(1, 1, 1, 1);
		if (m_load_main_menu)
		{
			AdsUtils.HideAds();
			if (!s_from_main_menu)
			{
				// The game-over flag is raised only when arriving from gameplay, not when the
				// credits are viewed.
				gui_main_menu.s_game_over = true;
			}
			globals.LoadLevelMy(1, false);
		}
		else if (m_load_next_level)
		{
			// The saved difficulty is read under a key with the globals.GetGMSufix() suffix before
			// the checkpoint and level are loaded.
			globals.s_difficulty = PlayerPrefs.GetInt("difficulty" + globals.GetGMSufix());
			globals.LoadCheckpointAndLevel();
		}
		else if (!m_was_shown && !s_from_main_menu)
		{
			GUI.Box(PlatformUtils.GuiRect(17, 137, 286, 206), String.Empty, new GUIStyle("box_2_dark"));
			GUI.Box(PlatformUtils.GuiRect(17, 137, 286, 206), String.Empty, new GUIStyle("box_2_dark"));
			GUI.Label(PlatformUtils.GuiRect(50, 150, 220, 70), "Survival mode\nunlocked");
			if (m_gui_my.ButtonAccept(PlatformUtils.GuiRect(100, 270, 120, 50), "OK") || m_gui_my.GetCancelKeyDown())
			{
				PlayerPrefs.SetInt("finished_game_was_shown", 1);
				m_was_shown = true;
			}
			GUIMy.RenderCursor();
		}
		else
		{
			// The demo has four layouts, from the menu or after a game, on Android or elsewhere.
			// Android uses focus-aware buttons between BeginKeys and EndKeys, and the other
			// platforms use plain GUI buttons.
			if (globals.s_demo)
			{
				if (s_from_main_menu)
				{
					if (PlatformUtils.IsAndroid())
					{
						m_gui_my.BeginKeys();
						if (!m_rate_this_app_done && gui_main_menu.s_mission_unlocked_ix > 0)
						{
							// Portrait places buttons with GuiRectFullY and landscape with
							// GuiRect, at the same coordinates.
							if (m_gui_my.Button(!PlatformUtils.IsLandscape() ? PlatformUtils.GuiRectFullY(0, 370, 320, 40) : PlatformUtils.GuiRect(0, 370, 320, 40), "Rate this app", "button_small"))
							{
								Analytics.PostMissionEvent("RateThisApp_MainMenu", gui_main_menu.s_mission_unlocked_ix + 1, gui_main_menu.s_mission_unlocked_ix);
								RateThisApp();
							}
						}
						if (m_gui_my.Button(!PlatformUtils.IsLandscape() ? PlatformUtils.GuiRectFullY(0, 405, 320, 40) : PlatformUtils.GuiRect(0, 405, 320, 40), "Buy Full version", "button_small"))
						{
							Analytics.PostMissionEvent("BuyFullVersion_MainMenu", gui_main_menu.s_mission_unlocked_ix + 1, gui_main_menu.s_mission_unlocked_ix);
							Application.OpenURL("market://details?id=com.TalroRen.AirAttackHD");
							// Returning here skips the remaining buttons, EndKeys and the cursor
							// for this pass.
							return;
						}
						if (m_gui_my.Button(!PlatformUtils.IsLandscape() ? PlatformUtils.GuiRectFullY(0, 440, 320, 40) : PlatformUtils.GuiRect(0, 440, 320, 40), "Back", "button_small") || m_gui_my.GetCancelKeyDown())
						{
							m_load_main_menu = true;
						}
						m_gui_my.EndKeys();
					}
					else
					{
						if (GUI.Button(PlatformUtils.GuiRect(165, 420, 150, 62), "Get\nFull Version", new GUIStyle("button_small")))
						{
							Application.OpenURL("http://www.studio.example/airattacklite.html");
							return;
						}
						if (GUI.Button(PlatformUtils.GuiRect(5, 420, 150, 62), "Back", new GUIStyle("button_small")))
						{
							m_load_main_menu = true;
						}
					}
				}
				else if (PlatformUtils.IsAndroid())
				{
					m_gui_my.BeginKeys();
					if (m_gui_my.Button(!PlatformUtils.IsLandscape() ? PlatformUtils.GuiRectFullY(0, 370, 320, 40) : PlatformUtils.GuiRect(0, 370, 320, 40), "Buy Full version", "button_small"))
					{
						Analytics.PostMissionEvent("BuyFullVersion_Victory", gui_main_menu.s_mission_unlocked_ix + 1, gui_main_menu.s_mission_unlocked_ix);
						Application.OpenURL("market://details?id=com.TalroRen.AirAttackHD");
						return;
					}
					if (m_gui_my.Button(!PlatformUtils.IsLandscape() ? PlatformUtils.GuiRectFullY(0, 405, 320, 40) : PlatformUtils.GuiRect(0, 405, 320, 40), "Continue on higher difficulty", "button_small"))
					{
						m_load_next_level = true;
					}
					if (m_gui_my.Button(!PlatformUtils.IsLandscape() ? PlatformUtils.GuiRectFullY(0, 440, 320, 40) : PlatformUtils.GuiRect(0, 440, 320, 40), "Return to Main Menu", "button_small"))
					{
						m_load_main_menu = true;
					}
					m_gui_my.EndKeys();
				}
				else
				{
					if (GUI.Button(PlatformUtils.GuiRect(165, 406, 150, 81), "Get\nFull Version", new GUIStyle("button_small")))
					{
						Application.OpenURL("http://www.studio.example/airattacklite.html");
						return;
					}
					if (GUI.Button(PlatformUtils.GuiRect(5, 406, 150, 81), "Continue\non higher\ndifficulty", new GUIStyle("button_small")))
					{
						m_load_next_level = true;
					}
				}
			}
			else if (globals.s_credits_in_mainmenu && s_from_main_menu)
			{
				// Credits viewed from the menu in the full version offer only rating, once a
				// mission is unlocked, and Back.
				m_gui_my.BeginKeys();
				if (!m_rate_this_app_done && gui_main_menu.s_mission_unlocked_ix > 0)
				{
					if (m_gui_my.Button(!PlatformUtils.IsLandscape() ? PlatformUtils.GuiRectFullY(60, 395, 200, 40) : PlatformUtils.GuiRect(60, 395, 200, 40), "Rate this app", "button_small"))
					{
						RateThisApp();
					}
				}
				if (m_gui_my.Button(!PlatformUtils.IsLandscape() ? PlatformUtils.GuiRectFullY(60, 435, 200, 40) : PlatformUtils.GuiRect(60, 435, 200, 40), "Back", "button_small") || m_gui_my.GetCancelKeyDown())
				{
					m_load_main_menu = true;
				}
				m_gui_my.EndKeys();
			}
			else
			{
				// After a finished game in the full version the buttons are rate, replay on a
				// higher difficulty, and return to menu.
				m_gui_my.BeginKeys();
				if (!m_rate_this_app_done)
				{
					if (m_gui_my.Button(!PlatformUtils.IsLandscape() ? PlatformUtils.GuiRectFullY(10, 370, 300, 40) : PlatformUtils.GuiRect(-40, 370, 400, 40), "Rate this app", "button_small"))
					{
						RateThisApp();
					}
				}
				if (m_gui_my.Button(!PlatformUtils.IsLandscape() ? PlatformUtils.GuiRectFullY(10, 405, 300, 40) : PlatformUtils.GuiRect(-40, 405, 400, 40), "Continue on higher difficulty", "button_small"))
				{
					m_load_next_level = true;
				}
				if (m_gui_my.Button(!PlatformUtils.IsLandscape() ? PlatformUtils.GuiRectFullY(10, 440, 300, 40) : PlatformUtils.GuiRect(-40, 440, 400, 40), "Return to Main Menu", "button_small"))
				{
					m_load_main_menu = true;
				}
				m_gui_my.EndKeys();
			}
			// The cursor is drawn last so that it appears above the buttons.
			GUIMy.RenderCursor();
		}
	}

	/// <summary>
	/// Draws two tilted pictures and tests the mouse against them, but only when all four textures
	/// are assigned. Each picture is rotated about its own centre: the rectangle starts at 864 -
	/// width, so the pivot at 864 - width / 2 is its middle. For a 200-wide texture that gives a
	/// rectangle at 664 and a pivot at 764.
	/// </summary>
	public virtual  void DrawiPadiPhoneTextures()
	{
		if (ipad_texture && ipad_texture_selected && iphone_texture && iphone_texture_selected)
		{
			bool iphone_sel = false;
			bool ipad_sel = false;
			Matrix4x4 default_gui_matrix = GUI.matrix;
			Rect ipad_pivot = PlatformUtils.GuiRectWide(864 - ipad_texture.width * 0.5f, 485 - ipad_texture.height * 0.5f, 10, 10);
			GUIUtility.RotateAroundPivot(10, new Vector2(ipad_pivot.x, ipad_pivot.y));
			Rect ipad_location = PlatformUtils.GuiRectWide(864 - ipad_texture.width, 485 - ipad_texture.height, ipad_texture.width, ipad_texture.height);
			// With the rotated matrix in place, ScreenToGUIPoint maps the mouse into the picture's
			// rotated frame, so Contains tests the tilted area. The matrix is restored before each
			// new rotation.
			Vector2 mpos = GUIUtility.ScreenToGUIPoint(Event.current.mousePosition);
			if (ipad_location.Contains(mpos))
			{
				ipad_sel = true;
			}
			GUI.matrix = default_gui_matrix;
			Rect iphone_pivot = PlatformUtils.GuiRectWide(750 - iphone_texture.width * 0.5f, 495 - iphone_texture.height * 0.5f, 10, 10);
			GUIUtility.RotateAroundPivot(-20, new Vector2(iphone_pivot.x, iphone_pivot.y));
			Rect iphone_location = PlatformUtils.GuiRectWide(750 - iphone_texture.width, 495 - iphone_texture.height, iphone_texture.width, iphone_texture.height);
			mpos = GUIUtility.ScreenToGUIPoint(Event.current.mousePosition);
			if (iphone_location.Contains(mpos))
			{
				iphone_sel = true;
				// Where the two pictures overlap, the second one wins the highlight.
				ipad_sel = false;
			}
			GUI.matrix = default_gui_matrix;
			GUIUtility.RotateAroundPivot(10, new Vector2(ipad_pivot.x, ipad_pivot.y));
			GUI.DrawTexture(ipad_location, !ipad_sel ? ipad_texture : ipad_texture_selected);
			GUI.matrix = default_gui_matrix;
			GUIUtility.RotateAroundPivot(-20, new Vector2(iphone_pivot.x, iphone_pivot.y));
			GUI.DrawTexture(iphone_location, !iphone_sel ? iphone_texture : iphone_texture_selected);
			GUI.matrix = default_gui_matrix;
			// A link opens at most once per picture for each screen instance. No click counts
			// while image 2 is current, which blocks clicks during the fade from image 1 to image
			// 2.
			if (Input.GetMouseButtonUp(0) && m_texture_ix != 2)
			{
				if (iphone_sel && !m_mac_iphone_link_clicked)
				{
					m_mac_iphone_link_clicked = true;
					Application.OpenURL("http://itunes.apple.com/us/app/airattack/id381460099?mt=8");
				}
				else if (ipad_sel && !m_mac_ipad_link_clicked)
				{
					m_mac_ipad_link_clicked = true;
					Application.OpenURL("http://itunes.apple.com/us/app/airattack-hd/id383659024?mt=8");
				}
			}
		}
	}

	/// <summary>
	/// The flag is stored both in the field and in preferences, so the button disappears at once
	/// and also on later runs. The store page that opens depends on whether this is the demo, the
	/// part 2 build or the default build.
	/// </summary>
	public virtual  void RateThisApp()
	{
		m_rate_this_app_done = true;
		PlayerPrefs.SetInt("rate_this_app_done", 1);
		Analytics.PostMissionEvent("RateThisApp", 1);
		if (globals.s_demo)
		{
			Application.OpenURL("market://details?id=com.TalroRen.AirAttackHDLite");
		}
		else if (globals.s_android_part_2)
		{
			Application.OpenURL("market://details?id=com.TalroRen.AirAttackHDPart2");
		}
		else
		{
			Application.OpenURL("market://details?id=com.TalroRen.AirAttackHD");
		}
	}

	public  virtual void Main()
	{
	}

	[NonSerialized]
	public static  bool s_from_main_menu;

	public GUISkin mySkin;
	public Texture[] screen_textures;
	public Texture ipad_texture;
	public Texture ipad_texture_selected;
	public Texture iphone_texture;
	public Texture iphone_texture_selected;
	private int m_texture_ix;
	/// <summary>
	/// A value of -1 means no advance has happened yet and no previous image needs blending.
	/// </summary>
	private int m_prev_texture_ix = -1;
	private bool m_load_main_menu;
	private bool m_load_next_level;
	private float m_fade_in = 1;
	private GUIMy m_gui_my;
	private bool m_rate_this_app_done;
	private bool m_was_shown;
	private bool m_mac_iphone_link_clicked;
	private bool m_mac_ipad_link_clicked;
	private bool m_show_adds;
}
