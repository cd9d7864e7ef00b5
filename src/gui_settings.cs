/*
 * Runs the in-game settings menu with Unity's immediate-mode GUI and stores its choices in
 * PlayerPrefs. Awake first loads saved values over platform defaults, hands the control settings
 * to player_controller, and applies music volume, listener volume and frame rate.
 * GUIPlayerSettings is the per-pass entry point: it picks the standalone, volume-only,
 * calibration, button-layout, quality or main screen from the platform and m_menu_type. Each
 * screen reads and writes the same instance and static fields on every pass. The top-level Back
 * buttons save values and call SendMessage("OnLeaveSettings"), and the static helpers reach this
 * component through s_instance, which Awake sets.
 */
using UnityEngine;
using System;

[Serializable]
public class gui_settings : MonoBehaviour
{
	/// <summary>
	/// Drawn in the calibration screen at a height that follows the smoothed tilt value.
	/// </summary>
	public Texture plane_front;
	public Texture white_texture;
	/// <summary>
	/// Drawn behind the calibration plane only when a texture is assigned.
	/// </summary>
	public Texture calibrate_slide_bar;
	/// <summary>
	/// Played when the pointer is released after the effects volume changed, so the user hears the
	/// new level.
	/// </summary>
	public AudioSource button_sound;
	public Texture chain_texture;
	/// <summary>
	/// Drawn over whichever layout button matches s_buttons_layout.
	/// </summary>
	public Texture check_mark;
	/// <summary>
	/// Shown at half alpha while the bomb button is switched off.
	/// </summary>
	public Texture bomb_btn_texture;
	/// <summary>
	/// When true, a change to the layout or bomb visibility makes player_controller rebuild its
	/// weapon textures at once.
	/// </summary>
	public bool in_game;
	/// <summary>
	/// Indexed by layout id 0 to 5. Index 5 is read only in landscape, so portrait needs at least
	/// five entries and landscape needs six.
	/// </summary>
	public Texture[] buttons_layout_list;
    /// <summary>
    /// Set in Awake. GetMusicVolume and ApplySoundVolume dereference it directly, so they must not
    /// run before an instance has woken.
    /// </summary>
    [System.NonSerialized]
	public static gui_settings s_instance;

	/// <summary>
	/// Chooses which sub-screen GUIPlayerSettings draws on the next pass.
	/// </summary>
	eSettingsMenuType m_menu_type = eSettingsMenuType.SMT_MAIN;
    /// <summary>
    /// Tilt sensitivity. Its slider range is 0.1 to 0.6.
    /// </summary>
    float m_controls_sensitivity = 0.35f;
    /// <summary>
    /// Tilt zero angle produced by calibration, which clamps it to -0.95..0.1.
    /// </summary>
    float m_controls_zero_pos = -0.5f;
    /// <summary>
    /// Control scheme id. By the labels and sliders below, 0 is touch, 1 is tilt, 2 is relative
    /// touch and 3 is joypad.
    /// </summary>
    int m_controlls_type = 0;
	float m_music_volume = 1.0f;
	float m_sound_volume = 1.0f;
    /// <summary>
    /// Smoothing state for the calibration reading. It carries over between calls.
    /// </summary>
    float m_prev_zero_pos = 0;
	AudioSource m_music;
	/// <summary>
	/// Captured on pointer press so the release can tell whether a slider moved during the drag.
	/// </summary>
	float m_prev_music_volume = 1.0f;
	float m_prev_sound_volume = 1.0f;
	/// <summary>
	/// The Music source's volume as set in the scene. The user's music slider scales it.
	/// </summary>
	float m_original_music_volume = 1.0f;
    [System.NonSerialized]
	public static float s_volume_ratio = 0.7f;
    [System.NonSerialized]
	public static float s_touch_offset_ratio = 1.0f;
    [System.NonSerialized]
	public static float s_relative_sensitivity = 1.5f;
    [System.NonSerialized]
	public static float s_joypad_sensitivity = 1.0f;
    [System.NonSerialized]
	public static float s_keyboard_sensitivity = 1.25f;
    [System.NonSerialized]
	public static float s_mouse_sensitivity = 1.5f;
    [System.NonSerialized]
	public static bool s_mouse_use_system = true;
    [System.NonSerialized]
	public static int s_graphic_quality = 1;
    [System.NonSerialized]
	public static int s_buttons_layout = 0;
    [System.NonSerialized]
	public static bool s_bomb_btn_visible;
    [System.NonSerialized]
	public static bool s_mac_use_default_gamepad_controlls = true;
	GUIMy m_gui_my;
    [System.NonSerialized]
	public static string[] s_controls_texts = {"Touch", "Relative Touch", "Tilt", "Joypad"};
    [System.NonSerialized]
	public static string[] s_controls_texts_translated = {"Touch", "Relative Touch", "Tilt", "Joypad"};
    [System.NonSerialized]
	public static string[] s_bomb_btn_visibility_texts = {"On", "Off"};
    [System.NonSerialized]
	public static eQuality s_quality = eQuality.QUALITY_NORMAL;
	int m_slide_bar_ix = 0;
	/// <summary>
	/// Keyboard/gamepad focus in the volume block: 6 is the music row and 7 is the effects row.
	/// </summary>
	int m_button_ix = 6;
	/// <summary>
	/// Upper bound of the relative-touch sensitivity slider. Awake lowers it to 2.0 on iPhone.
	/// </summary>
	float m_relative_sensitivity_max = 4.0f;

	public virtual void Awake()
	{
		// Set first so that ApplySoundVolume, a static helper called at the end of Awake, can find
		// this instance.
		s_instance = this;

		// Added at runtime. It supplies the ButtonAccept/ButtonCancel calls used by the screens.
		m_gui_my = gameObject.AddComponent( typeof(GUIMy) ) as GUIMy;

		m_menu_type = eSettingsMenuType.SMT_MAIN;
		
		globals.CheckSonyXperiaPlay();

		// Xperia defaults to relative touch (type 2) with sensitivity 2.0. Any saved preferences
		// read below replace these defaults.
		if( globals.s_sony_xperia )
		{
			m_controlls_type = 2;
			s_relative_sensitivity = 2.0f;
			player_controller.SetControllsType( m_controlls_type );
		}
		
		// iPad gets a higher default relative sensitivity. iPhone instead caps the slider at 2.0
		// and keeps the 1.5 default.
		if( PlatformUtils.IsiPad() )
		{
			s_relative_sensitivity = 2.5f;
		}
		else if( PlatformUtils.IsIPhone() )
		{
			m_relative_sensitivity_max = 2.0f;	
		}

		// Only the Chinese version fills the translated labels. Everywhere else they stay the same
		// English strings as s_controls_texts.
		if( globals.s_chinese_version )
		{
			for( int i=0; i<s_controls_texts.Length; i++ )
				s_controls_texts_translated[i] = TextsLibrary.LocalizeText( s_controls_texts[i] );
		}

        // Each saved key overrides its default only when present, so a fresh install keeps the
        // values above. The control values are also forwarded to player_controller right away.
        if (PlayerPrefs.HasKey("controlls_type"))
        {
            m_controlls_type = PlayerPrefs.GetInt("controlls_type");
            player_controller.SetControllsType(m_controlls_type);
        }

        if (PlayerPrefs.HasKey("controlls_zero_pos"))
        {
            m_controls_zero_pos = PlayerPrefs.GetFloat("controlls_zero_pos");
            player_controller.SetControllsZeroPos(m_controls_zero_pos);
        }

        if (PlayerPrefs.HasKey("controlls_sensitivity"))
        {
            m_controls_sensitivity = PlayerPrefs.GetFloat("controlls_sensitivity");
            player_controller.SetControllsSensitivity(m_controls_sensitivity);
        }

        // Clamped to 0..1 to match the touch offset slider's range.
        if (PlayerPrefs.HasKey("touch_offset_ratio"))
            s_touch_offset_ratio = Mathf.Clamp01(PlayerPrefs.GetFloat("touch_offset_ratio"));

        if (PlayerPrefs.HasKey("relative_sensitivity"))
            s_relative_sensitivity = PlayerPrefs.GetFloat("relative_sensitivity");

        if (PlayerPrefs.HasKey("joypad_sensitivity"))
            s_joypad_sensitivity = PlayerPrefs.GetFloat("joypad_sensitivity", 1.0f);

        if (PlayerPrefs.HasKey("keyboard_sensitivity"))
            s_keyboard_sensitivity = PlayerPrefs.GetFloat("keyboard_sensitivity", 1.0f);

        if (PlayerPrefs.HasKey("mouse_sensitivity"))
            s_mouse_sensitivity = PlayerPrefs.GetFloat("mouse_sensitivity", 1.5f);

        // Booleans are stored as ints: 0 means false and any other value means true.
        if (PlayerPrefs.HasKey("mouse_use_system"))
            s_mouse_use_system = PlayerPrefs.GetInt("mouse_use_system", 1) == 0 ? false : true;

        if (PlayerPrefs.HasKey("mac_use_default_gamepad_controlls"))
            s_mac_use_default_gamepad_controlls = PlayerPrefs.GetInt("mac_use_default_gamepad_controlls", 1) == 0 ? false : true;

        if (PlayerPrefs.HasKey("music_volume"))
            m_music_volume = PlayerPrefs.GetFloat("music_volume");

        if (PlayerPrefs.HasKey("sound_volume"))
            m_sound_volume = PlayerPrefs.GetFloat("sound_volume");

        // Quality is stored as the enum's int value under this key, and GUIQuality writes the same
        // key.
        if (PlayerPrefs.HasKey("graphic_quality_new"))
            s_quality = (eQuality)PlayerPrefs.GetInt("graphic_quality_new");

        // Picks the portrait or landscape key depending on the current orientation.
        ReadButtonsLayout();

        // The bomb button defaults to visible. The Chinese version hides it whatever was saved,
        // and GUIButtonLayout does not show its toggle there.
        s_bomb_btn_visible = true;
        if (PlayerPrefs.HasKey("bomb_btn_visible"))
            s_bomb_btn_visible = !(PlayerPrefs.GetInt("bomb_btn_visible") == 0);

        if (globals.s_chinese_version)
            s_bomb_btn_visible = false;
		
		// The Music object is optional. Without it m_music stays null, and every music-volume path
		// checks for that before touching the source.
		GameObject _music = GameObject.Find( "Music" );
		m_music = _music == null ? null : _music.audio;
        if (m_music)
        {
            m_original_music_volume = m_music.volume;
            // Music ignores AudioListener.volume, so the effects slider does not change it. Its
            // loudness comes only from SetMusicVolume.
            m_music.ignoreListenerVolume = true;
            SetMusicVolume(m_music_volume);
        }

		// Other platforms keep the field's initial 0.7. For example, an iPhone with the effects
		// volume at 1 gets a listener volume of 0.55.
		if( PlatformUtils.IsiPad() )
			s_volume_ratio = 0.7f;
		else
		if( PlatformUtils.IsIPhone() )
			s_volume_ratio = 0.55f;
		else
		if( PlatformUtils.IsAndroid() )
			s_volume_ratio = 0.7f;

        // Must run after s_volume_ratio is chosen, because the ratio is part of the product.
        ApplySoundVolume();

		ApplyQualitySettings();
	}
	
	/// <summary>
	/// Calibration screen. The live reading is smoothed on each call, and pressing Done stores it
	/// as the zero angle.
	/// </summary>
	public virtual void GUICalibration()
	{
        // Uses the accelerometer's y when available. Otherwise the mouse's y over a 480-pixel
        // height maps to -1..1; for example, y = 360 gives 0.75 * 2 - 1 = 0.5.
        float temp = 0;
        Vector3 inputVec = Vector3.zero;
        if (PlatformUtils.GetAccelerationInput(ref inputVec))
        {
            temp = inputVec.y;
        } else
        {
            temp = Mathf.Clamp(Input.mousePosition.y / 480, 0, 1) * 2.0f - 1.0f;
        }
			
		// Exponential smoothing: 70% of the previous value plus 30% of the clamped new sample.
		// From 0 with a sample of -0.5, this gives -0.15.
		temp = m_prev_zero_pos * 0.7f + Mathf.Clamp(temp, -0.95f, 0.1f) * 0.3f;
		m_prev_zero_pos = temp;
		if( calibrate_slide_bar )
			GUI.DrawTexture( PlatformUtils.GuiRect(148, 58, 24, 84), calibrate_slide_bar );		
		
		// Maps -0.95..0.1 onto 0..1: -0.95 gives 0 and 0.1 gives 1, so the plane moves between y
		// 16 and 96.
		float pos2 = (temp + 0.95f) / 1.05f;
   		GUI.DrawTexture( PlatformUtils.GuiRect(120, 16 + pos2 * 80, 80, 80), plane_front, ScaleMode.ScaleToFit );
		
        GUIMy.Label(PlatformUtils.GuiRect(10, 200, 300, 150), "Hold Your Device at Desired Playing Angle");

		if( m_gui_my.ButtonAccept( PlatformUtils.GuiRect(80, 400, 160, 50), "Done" ) )
		{
			// Done only stores the value in the field. The main screen's Back button later passes
			// it to player_controller and saves it.
			m_controls_zero_pos = Mathf.Clamp(temp, -0.95f, 0.1f);
			m_menu_type = eSettingsMenuType.SMT_MAIN;
		}
	}
	
	public virtual void GUIButtonLayout()
	{
		// Debug-only reset of the stored preferences.
		if( globals.s_debug )
		{
			if( GUI.Button( PlatformUtils.GuiRect(50, 20, 220, 50), "Clear Settings", new GUIStyle("button_small") ) )
			{
				ClearSettings();
			}
		}
		
		// Snapshot taken so the end of the method can tell whether this pass changed the bomb
		// setting.
		bool bomb_btn_visible = s_bomb_btn_visible;
		
		if( !globals.s_chinese_version )
		{
            GUIMy.Rectangle(PlatformUtils.GuiRect(4, 76, 312, 58));

    		Color prev_col = GUI.color;
    		Color bomb_col = GUI.color;
    		// Only the alpha is changed for the icon. The previous alpha is put back so later
    		// drawing is not faded.
    		bomb_col.a = !s_bomb_btn_visible ? 0.5f : 1.0f;
    		GUI.color = bomb_col;
    		GUI.DrawTexture( PlatformUtils.GuiRect( 10, 85, 40, 40 ), bomb_btn_texture );
    		bomb_col = GUI.color;
    		bomb_col.a = prev_col.a;
    		GUI.color = bomb_col;
    		globals.ShadowTextSmall( PlatformUtils.GuiRect( 50, 80, 140, 50 ), "Bomb button", new Color( 2, 2, 2, 1 ), eTextAlign.TA_CENTER );
            // Grid index 0 is "On" and 1 is "Off". The result is turned back into a bool.
            s_bomb_btn_visible = GUI.SelectionGrid( PlatformUtils.GuiRect( 190, 85, 120, 40 ), (s_bomb_btn_visible) ? 0 : 1, s_bomb_btn_visibility_texts, 2, "button_small_grid" ) == 0 ? true : false;
        }

        GUIMy.Rectangle(PlatformUtils.GuiRect(4, 180, 312, 240));
		
        globals.ShadowTextSmall(PlatformUtils.GuiRect(10, 190, 300, 50), "Buttons Layout", new Color(2, 2, 2, 1), eTextAlign.TA_CENTER);

		// Snapshot of the layout so a change can be saved and reported once.
		int button_layout_ix_prev = s_buttons_layout;

        // Each button sets its own layout id. The buttons' screen positions do not follow id
        // order, and the check-mark switch below mirrors these positions.
        if (GUI.Button(PlatformUtils.GuiRect(20, 240, 88, 88), buttons_layout_list[1], new GUIStyle(s_buttons_layout == 1 ? "button_selected" : "button_small"))) s_buttons_layout = 1;
        if (GUI.Button(PlatformUtils.GuiRect(220, 240, 88, 88), buttons_layout_list[3], new GUIStyle(s_buttons_layout == 3 ? "button_selected" : "button_small"))) s_buttons_layout = 3;
        if (GUI.Button(PlatformUtils.GuiRect(20, 330, 88, 88), buttons_layout_list[2], new GUIStyle(s_buttons_layout == 2 ? "button_selected" : "button_small"))) s_buttons_layout = 2;
        if (GUI.Button(PlatformUtils.GuiRect(220, 330, 88, 88), buttons_layout_list[4], new GUIStyle(s_buttons_layout == 4 ? "button_selected" : "button_small"))) s_buttons_layout = 4;
        if (GUI.Button(PlatformUtils.GuiRect(120, 330, 88, 88), buttons_layout_list[0], new GUIStyle(s_buttons_layout == 0 ? "button_selected" : "button_small"))) s_buttons_layout = 0;

        // Layout 5 is offered only in landscape, which matches ReadButtonsLayout's landscape
        // default.
        if (PlatformUtils.IsLandscape())
            if (GUI.Button(PlatformUtils.GuiRect(120, 240, 88, 88), buttons_layout_list[5], new GUIStyle(s_buttons_layout == 5 ? "button_selected" : "button_small"))) s_buttons_layout = 5;


        Rect check_mark_rect = new Rect(0, 0, 0, 0);

        switch (s_buttons_layout)
		{
		case 3:	check_mark_rect = PlatformUtils.GuiRect(250, 270, 28, 28); break;
		case 2:	check_mark_rect = PlatformUtils.GuiRect(50, 360, 28, 28); break;
		case 4:	check_mark_rect = PlatformUtils.GuiRect(250, 360, 28, 28); break;				
		case 0:	check_mark_rect = PlatformUtils.GuiRect(150, 360, 28, 28); break;				
		case 5:	check_mark_rect = PlatformUtils.GuiRect(150, 270, 28, 28); break;				
		// Layout 1, and any unexpected id, gets the top-left check mark position.
		default: check_mark_rect = PlatformUtils.GuiRect(50, 270, 28, 28); break;
		}

		GUI.DrawTexture( check_mark_rect, check_mark, ScaleMode.ScaleToFit );
		
		if( m_gui_my.ButtonCancel( PlatformUtils.GuiRect(40, 425, 240, 50), "Back", (!globals.s_chinese_version) ? "button_small" : "button" ) )
			m_menu_type = eSettingsMenuType.SMT_MAIN;

        // Saved at once, not on Back, under the key that ReadButtonsLayout reads for the current
        // orientation.
        if (button_layout_ix_prev != s_buttons_layout)
            PlayerPrefs.SetInt(!PlatformUtils.IsLandscape() ? "buttons_layout" : "buttons_layout_landscape", s_buttons_layout);

        if (s_bomb_btn_visible != bomb_btn_visible)
            PlayerPrefs.SetInt("bomb_btn_visible", s_bomb_btn_visible ? 1 : 0);

        // Needs player_controller.s_instance to exist whenever in_game is set.
        if (in_game && (button_layout_ix_prev != s_buttons_layout || s_bomb_btn_visible != bomb_btn_visible))
            player_controller.s_instance.RecalcAllSpecialWeaponTextures((eButtonLayout)s_buttons_layout);
    }
	
	/// <summary>
	/// Lets the user pick the frame-rate mode. Both toggles read s_quality, so they behave like a
	/// pair of radio buttons.
	/// </summary>
	public virtual void GUIQuality()
	{
		GUI.Box( PlatformUtils.GuiRect( 0, 0, 320, 100 ), string.Empty, new GUIStyle("box_2_gray_75") );	
		globals.ShadowTextSmall( PlatformUtils.GuiRect( 0, 0, 320, 100 ), "Performance\n&\nBattery consumption", new Color( 2, 2, 2, 1 ), eTextAlign.TA_CENTER );
		
		Color col_orange = new Color(2.0f, 0.8f, 0.25f, 1);
		Color col_white = new Color( 2, 2, 2, 1 );

		globals.ShadowTextSmall( PlatformUtils.GuiRect( 0, 168, 250, 50 ), "Low", s_quality != eQuality.QUALITY_LOW ? col_white : col_orange, eTextAlign.TA_CENTER );
		globals.ShadowText2( PlatformUtils.GuiRect( 0, 193, 250, 50 ), "30 FPS\nLower battery consumption", s_quality != eQuality.QUALITY_LOW ? col_white : col_orange, eTextAlign.TA_CENTER );
        GUIMy.Rectangle( PlatformUtils.GuiRect( 250, 185, 40, 40 ));
		// A toggle returns true only when it is on after the click. Clicking the one already on
		// returns false, so the choice stays as it is.
		if( GUI.Toggle( PlatformUtils.GuiRect( 250, 185, 40, 40 ), s_quality == eQuality.QUALITY_LOW, string.Empty ) )
			s_quality = eQuality.QUALITY_LOW;
		
		globals.ShadowTextSmall( PlatformUtils.GuiRect( 0, 275, 250, 50 ), "Normal", s_quality != eQuality.QUALITY_NORMAL ? col_white : col_orange, eTextAlign.TA_CENTER );
		globals.ShadowText2( PlatformUtils.GuiRect( 0, 305, 250, 30 ), "60 FPS", s_quality != eQuality.QUALITY_NORMAL ? col_white : col_orange, eTextAlign.TA_CENTER );
        GUIMy.Rectangle( PlatformUtils.GuiRect( 250, 285, 40, 40 ));
		if( GUI.Toggle( PlatformUtils.GuiRect( 250, 285, 40, 40 ), s_quality == eQuality.QUALITY_NORMAL, string.Empty ) )
			s_quality = eQuality.QUALITY_NORMAL;
		
		if( m_gui_my.ButtonCancel( PlatformUtils.GuiRect( 40, 425, 240, 50 ), "Back", (!globals.s_chinese_version) ? "button_small" : "button" ) )
		{
			// s_quality changes as soon as a toggle is clicked, but it is saved and applied only
			// here.
			PlayerPrefs.SetInt( "graphic_quality_new", (int)s_quality );
			ApplyQualitySettings();
			m_menu_type = eSettingsMenuType.SMT_MAIN;
		}
	}
	
	/// <summary>
	/// Settings screen for standalone builds: mouse and keyboard/gamepad sensitivity, music and
	/// effects volume. Its Back button saves these values.
	/// </summary>
	public virtual void GUIPlayerSettingsStandalone()
	{
		if( globals.s_debug )
		{
			if( GUI.Button( PlatformUtils.GuiRect( 50, 0, 220, 30 ), "Clear Settings", new GUIStyle("button_small") ) )
			{
				ClearSettings();
			}
		}

        GUIMy.Rectangle(PlatformUtils.GuiRect(3, 20, 314, 120));

        globals.ShadowTextSmall(PlatformUtils.GuiRect(0, 30, 180, 50), "Use system mouse\nsensitivity", new Color(2, 2, 2, 1), eTextAlign.TA_CENTER);
        GUIMy.Rectangle(PlatformUtils.GuiRect(185, 40, 30, 30));
       	// While the system mouse sensitivity is in use, the label is dimmed and the slider is
       	// disabled. GUI.enabled is restored right after.
       	s_mouse_use_system = GUI.Toggle( PlatformUtils.GuiRect( 185, 40, 30, 30 ), s_mouse_use_system, string.Empty );
        globals.ShadowTextSmall(PlatformUtils.GuiRect(5, 83, 170, 50), "Mouse sensitivity", s_mouse_use_system ? new Color(2, 2, 2, 0.25f) : new Color(2, 2, 2, 1), eTextAlign.TA_CENTER);
        GUI.enabled = !s_mouse_use_system;
        s_mouse_sensitivity = GUI.HorizontalSlider(PlatformUtils.GuiRect(185, 97, 120, 22), s_mouse_sensitivity, 0.25f, 4.0f);
        GUI.enabled = true;

        GUIMy.Rectangle(PlatformUtils.GuiRect(3, 155, 314, 120));

        globals.ShadowTextSmall(PlatformUtils.GuiRect(0, 165, 180, 50), "Use default\ngamepad controls", new Color(2, 2, 2, 1), eTextAlign.TA_CENTER);
        GUIMy.Rectangle(PlatformUtils.GuiRect(185, 175, 30, 30));
        s_mac_use_default_gamepad_controlls = GUI.Toggle(PlatformUtils.GuiRect(185, 175, 30, 30), s_mac_use_default_gamepad_controlls, string.Empty);
        globals.ShadowTextSmall(PlatformUtils.GuiRect(5, 215, 170, 50), "Keyboard / Gamepad\nsensitivity", new Color(2, 2, 2, 1), eTextAlign.TA_CENTER);
        // Keyboard/gamepad sensitivity slider, range 1..2.
        s_keyboard_sensitivity = GUI.HorizontalSlider(PlatformUtils.GuiRect(185, 230, 120, 22), s_keyboard_sensitivity, 1.0f, 2.0f);

        if (globals.s_debug && Input.GetJoystickNames().Length > 0)
            globals.ShadowTextSmall(PlatformUtils.GuiRect(5, 175, 170, 20), Input.GetJoystickNames()[0], new Color(1, 0, 0, 1), eTextAlign.TA_CENTER);

        // The volume block is drawn with a -20 vertical offset, which is set back to 0 before the
        // Back button.
        PlatformUtils.SetGuiOffsetY(-20);

        GUIMy.Rectangle(PlatformUtils.GuiRect(3, 303, 314, 114));
        
        globals.ShadowTextSmall(PlatformUtils.GuiRect(5, 311, 170, 50), "Music volume", new Color(2, 2, 2, 1), eTextAlign.TA_CENTER);
		
	    // Remembering the volumes at press time lets the release check at the end of the block
	    // play a sound only when the effects slider actually moved.
	    if( Input.GetMouseButtonDown( 0 ) )
	    {
		    m_prev_music_volume = m_music_volume;
		    m_prev_sound_volume = m_sound_volume;
	    }

	    float prev_vol = m_music_volume;
	    m_music_volume = GUI.HorizontalSlider( PlatformUtils.GuiRect( 185, 325, 120, 22 ), m_music_volume, 0, 1 );
        // Music is applied live during the drag, but only when the value changed and a Music
        // source exists.
        if (m_music_volume != prev_vol && m_music)
            SetMusicVolume(m_music_volume);

        globals.ShadowTextSmall(PlatformUtils.GuiRect(5, 361, 170, 50), "Effects volume", new Color(2, 2, 2, 1), eTextAlign.TA_CENTER);
		prev_vol = m_sound_volume;
		m_sound_volume = GUI.HorizontalSlider( PlatformUtils.GuiRect( 185, 375, 120, 22 ), m_sound_volume, 0, 1 );
        if (m_sound_volume != prev_vol)
            ApplySoundVolume();
        if (Input.GetMouseButtonUp(0))
        {
            if (m_prev_sound_volume != m_sound_volume)
                button_sound.Play();
        }

        PlatformUtils.SetGuiOffsetY(0);

		if( m_gui_my.ButtonCancel( PlatformUtils.GuiRect(40, 425, 240, 50), "Back", (!globals.s_chinese_version) ? "button_small" : "button" ) )
		{
			// Saves only this screen's values. The touch, tilt and joypad settings are left as
			// they were.
			m_menu_type = eSettingsMenuType.SMT_MAIN;
            PlayerPrefs.SetFloat("music_volume", m_music_volume);
            PlayerPrefs.SetFloat("sound_volume", m_sound_volume);
            PlayerPrefs.SetFloat("mouse_sensitivity", s_mouse_sensitivity);                                 
            PlayerPrefs.SetInt("mouse_use_system", s_mouse_use_system ? 1 : 0);
            PlayerPrefs.SetInt("mac_use_default_gamepad_controlls", s_mac_use_default_gamepad_controlls ? 1 : 0);
            PlayerPrefs.SetFloat("keyboard_sensitivity", s_keyboard_sensitivity);

            SendMessage("OnLeaveSettings");
		}
	}

	/// <summary>
	/// Entry point for the settings menu, called once per GUI pass. The platform checks come first,
	/// then the sub-screens; each returns early so the main screen is not drawn over them.
	/// </summary>
	public virtual void GUIPlayerSettings()
	{
		if( PlatformUtils.IsGuiScaled() && !PlatformUtils.IsLandscape() )
			GUI.Box( PlatformUtils.GuiRect( -3, -3, 320+3+3, 480+3+3 ), string.Empty, new GUIStyle("box_2_dark") );
		else
			GUI.Box( PlatformUtils.GuiRect( 0, 0, 320, 480 ), string.Empty, new GUIStyle("box_2_dark") );

        if (PlatformUtils.IsStandalone())
        {
            GUIPlayerSettingsStandalone();
            return;
        }

        if (globals.HasOnlyVolumeSettings())
        {
            GUIVolumeSettingsOnly();
            return;
        }

        if (m_menu_type == eSettingsMenuType.SMT_CALIBRATION)
        {
            GUICalibration();
            return;
        }

        if (m_menu_type == eSettingsMenuType.SMT_BUTTON_LAYOUT)
        {
            GUIButtonLayout();
            return;
        }

        if (m_menu_type == eSettingsMenuType.SMT_QUALITY)
        {
            GUIQuality();
            return;
        }

        // Main screen: a control-scheme grid with a slider for the chosen scheme, buttons into the
        // sub-screens, and the volume sliders.
        GUI.Box( PlatformUtils.GuiRect( 0, 0, 320, (240 + 1) ), string.Empty, new GUIStyle("box_2_gray_75") );
		
        globals.ShadowTextSmall(PlatformUtils.GuiRect(50, 5, 220, 30), "Control", new Color(2, 2, 2, 1), eTextAlign.TA_CENTER);

		int grid_ix = 0;

		// The grid shows the labels in s_controls_texts order, which differs from the scheme ids:
		// grid 1 ("Relative Touch") is type 2 and grid 2 ("Tilt") is type 1. The second switch
		// maps back.
		switch( m_controlls_type )
		{
		case 0:	grid_ix = 0; break;
		case 1:	grid_ix = 2; break;
		case 2:	grid_ix = 1; break;
		case 3:	grid_ix = 3; break;
		default: break;
		}

		Color controls_col;
		controls_col.r = controls_col.g = controls_col.b = controls_col.a = 0;
		// Focus highlight used only in keyboard/gamepad mode. PingPong gives 0..0.5, so green,
		// blue and alpha pulse between 0.5 and 1 with red fixed at 1.
		if( InputMy.s_keys_or_gamepad )
		{
			controls_col.g = controls_col.b = controls_col.a = Mathf.PingPong( Time.realtimeSinceStartup * 1, 0.5f ) + 0.5f;
			controls_col.r = 1;
		}
		GUIStyle button_style = new GUIStyle( "button_small_grid" );
		// In the Chinese landscape version, the grid labels are pushed 4 units down for this grid
		// only.
		if( globals.s_chinese_version && PlatformUtils.IsLandscape() )
		{
			Vector2 content_offset = button_style.contentOffset;
			content_offset.y = 4;
			button_style.contentOffset = content_offset;
		}
		grid_ix = GUI.SelectionGrid( PlatformUtils.GuiRect( -3, 30, 326, 100 ), grid_ix, s_controls_texts_translated, 2, button_style );
		if( globals.s_chinese_version && PlatformUtils.IsLandscape() )
		{
			Vector2 content_offset = button_style.contentOffset;
			content_offset.y = 0;
			button_style.contentOffset = content_offset;
		}

		switch( grid_ix )
		{
		case 0:	m_controlls_type = 0; break;
		case 2:	m_controlls_type = 1; break;
		case 1:	m_controlls_type = 2; break;
		case 3:	m_controlls_type = 3; break;
		default: break;
        }
        // Only the chosen scheme's slider is shown. Static values update at once, but type, zero
        // angle and tilt sensitivity reach player_controller only on Back.
        if (m_controlls_type == 0)
        {
            globals.ShadowTextSmall(PlatformUtils.GuiRect(5, 153, 170, 50), "Touch offset", new Color(2, 2, 2, 1), eTextAlign.TA_CENTER);
            s_touch_offset_ratio = GUI.HorizontalSlider(PlatformUtils.GuiRect(185, 167, 120, 22), s_touch_offset_ratio, 0, 1);
            if (globals.s_debug)
                globals.ShadowTextSmall(PlatformUtils.GuiRect(185, 197, 120, 32), s_touch_offset_ratio.ToString("f2"), new Color(2, 2, 2, 1), eTextAlign.TA_CENTER);
        }
        else if (m_controlls_type == 1)
        {
            // Switching the menu type makes the next pass draw GUICalibration.
            if (GUIMy.ButtonStatic(PlatformUtils.GuiRect(40, 130, 240, 50), "Calibrate Tilt", "button_small"))
            {
                m_menu_type = eSettingsMenuType.SMT_CALIBRATION;
            }
            globals.ShadowTextSmall(PlatformUtils.GuiRect(5, 183, 170, 50), "Tilt sensitivity", new Color(2, 2, 2, 1), eTextAlign.TA_CENTER);
            m_controls_sensitivity = GUI.HorizontalSlider(PlatformUtils.GuiRect(185, 197, 120, 22), m_controls_sensitivity, 0.1f, 0.6f);
        }
        else if (m_controlls_type == 2)
        {
            globals.ShadowTextSmall(PlatformUtils.GuiRect(5, 153, 170, 50), "Touch sensitivity", new Color(2, 2, 2, 1), eTextAlign.TA_CENTER);
            // Range is 1.0 to m_relative_sensitivity_max, which is 4 by default and 2 on iPhone.
            s_relative_sensitivity = GUI.HorizontalSlider(PlatformUtils.GuiRect(185, 167, 120, 22), s_relative_sensitivity, 1.0f, m_relative_sensitivity_max);
            if (globals.s_debug)
                globals.ShadowTextSmall(PlatformUtils.GuiRect(185, 197, 120, 32), s_relative_sensitivity.ToString("f2"), new Color(2, 2, 2, 1), eTextAlign.TA_CENTER);
        }
        else if (m_controlls_type == 3)
        {
            globals.ShadowTextSmall(PlatformUtils.GuiRect(5, 153, 170, 50), "Joypad sensitivity", new Color(2, 2, 2, 1), eTextAlign.TA_CENTER);
            s_joypad_sensitivity = GUI.HorizontalSlider(PlatformUtils.GuiRect(185, 167, 120, 22), s_joypad_sensitivity, 0.5f, 1.5f);
        }

		// Each sub-screen button returns at once, so the rest of the main screen is not drawn in
		// the same pass.
		if( PlatformUtils.IsPerformanceOptionAvailable() )
		{
			GUI.Box( PlatformUtils.GuiRect( 0, 244, 320, 56 ), string.Empty, new GUIStyle("box_2_gray_75") );
			if( GUIMy.ButtonStatic( PlatformUtils.GuiRect( 0, 246, 158, 50 ), "Performance /\nBattery", "button_small" ) )
			{
				m_menu_type = eSettingsMenuType.SMT_QUALITY;
				return;
			}
			if( GUIMy.ButtonStatic( PlatformUtils.GuiRect( 162, 246, 158, 50 ), "Buttons\nLayout", "button_small" ) )
			{
				m_menu_type = eSettingsMenuType.SMT_BUTTON_LAYOUT;
				return;
			}
        }
        else
        {
            GUI.Box(PlatformUtils.GuiRect(0, 244, 320, 56), string.Empty, new GUIStyle("box_2_gray_75"));
            if (GUIMy.ButtonStatic(PlatformUtils.GuiRect(40, 246, 240, 50), "Buttons Layout", "button_small"))
            {
                m_menu_type = eSettingsMenuType.SMT_BUTTON_LAYOUT;
                return;
            }
        }

        GUI.Box(PlatformUtils.GuiRect(0, 303, 320, 114), string.Empty, new GUIStyle("box_2_gray_75"));
        
        globals.ShadowTextSmall(PlatformUtils.GuiRect(5, 311, 170, 50), "Music volume", new Color(2, 2, 2, 1), eTextAlign.TA_CENTER);
		
	    if( Input.GetMouseButtonDown( 0 ) )
	    {
		    m_prev_music_volume = m_music_volume;
		    m_prev_sound_volume = m_sound_volume;
	    }
		
		float prev_vol = m_music_volume;
		// Keyboard/gamepad handling for the focused music row: left/right step 0.1 within 0..1
		// (0.95 + 0.1 clamps to 1). Down moves focus to effects; otherwise the pulsing box marks
		// the row.
		if( InputMy.s_keys_or_gamepad && (m_button_ix == 6) )
		{
			if( InputMy.GetLeftKey() )
				m_music_volume = Mathf.Clamp( m_music_volume - 0.1f, 0, 1 );
			else
			if( InputMy.GetRightKey() )
				m_music_volume = Mathf.Clamp( m_music_volume + 0.1f, 0, 1 );
			if( InputMy.GetDownKey() )
				m_button_ix = 7;
			else
			{
				Color prev_col = GUI.color;
				GUI.color = controls_col;
				GUI.Box( PlatformUtils.GuiRect( 5, 310, 312, 52 ), string.Empty, new GUIStyle("box_2_empty") );
				GUI.color = prev_col;

			}
		}
		
	    // The slider is drawn after the key handling so it shows the key-adjusted value. Either
	    // input path counts as a change against prev_vol.
	    m_music_volume = GUI.HorizontalSlider( PlatformUtils.GuiRect( 185, 325, 120, 22 ), m_music_volume, 0, 1 );
        if (m_music_volume != prev_vol && m_music)
            SetMusicVolume(m_music_volume);

        globals.ShadowTextSmall( PlatformUtils.GuiRect( 5, 361, 170,50 ), "Effects volume", new Color( 2, 2, 2, 1 ), eTextAlign.TA_CENTER );
		prev_vol = m_sound_volume;
		// Effects row, same scheme as the music row; Up moves focus back to music.
		if( InputMy.s_keys_or_gamepad && (m_button_ix == 7) )
		{
			if( InputMy.GetLeftKey() )
				m_sound_volume = Mathf.Clamp( m_sound_volume - 0.1f, 0, 1 );
			else
			if( InputMy.GetRightKey() )
				m_sound_volume = Mathf.Clamp( m_sound_volume + 0.1f, 0, 1 );
			if( InputMy.GetUpKey() )
				m_button_ix = 6;
			else
			{
				Color prev_col = GUI.color;
				GUI.color = controls_col;
				GUI.Box( PlatformUtils.GuiRect( 5, 360, 312, 52 ), string.Empty, new GUIStyle("box_2_empty") );
				GUI.color = prev_col;
			}
		}

		m_sound_volume = GUI.HorizontalSlider( PlatformUtils.GuiRect( 185, 375, 120, 22 ), m_sound_volume, 0, 1 );
        if (m_sound_volume != prev_vol)
            ApplySoundVolume();
        if (Input.GetMouseButtonUp(0))
        {
            if (m_prev_sound_volume != m_sound_volume)
                button_sound.Play();
        }

		// Pushes the control settings to player_controller and saves them with the volumes.
		// Quality and button layout are saved by their own screens.
		if( m_gui_my.ButtonCancel( PlatformUtils.GuiRect(40, 425, 240, 50), "Back", (!globals.s_chinese_version) ? "button_small" : "button" ) )
		{
			m_menu_type = eSettingsMenuType.SMT_MAIN;
            player_controller.SetControllsType(m_controlls_type);
            PlayerPrefs.SetInt("controlls_type", m_controlls_type); 
			player_controller.SetControllsZeroPos( m_controls_zero_pos );
			PlayerPrefs.SetFloat("controlls_zero_pos", m_controls_zero_pos); 
			player_controller.SetControllsSensitivity( m_controls_sensitivity );
			PlayerPrefs.SetFloat("controlls_sensitivity", m_controls_sensitivity); 
			PlayerPrefs.SetFloat("touch_offset_ratio", s_touch_offset_ratio);
            PlayerPrefs.SetFloat("relative_sensitivity", s_relative_sensitivity);
            PlayerPrefs.SetFloat("joypad_sensitivity", s_joypad_sensitivity);
            PlayerPrefs.SetFloat("music_volume", m_music_volume);
            PlayerPrefs.SetFloat("sound_volume", m_sound_volume);
            
			SendMessage( "OnLeaveSettings" );
		}
	}

	/// <summary>
	/// Volume-only variant of the main screen. The pulse colour is always computed because this
	/// screen has no mode check before it.
	/// </summary>
	public virtual void GUIVolumeSettingsOnly()
	{
		Color controls_col;
		controls_col.r = controls_col.g = controls_col.b = controls_col.a = 0;
		controls_col.g = controls_col.b = controls_col.a = Mathf.PingPong( Time.realtimeSinceStartup * 1, 0.5f ) + 0.5f;
		controls_col.r = 1;

		// Moves the whole volume block up 150 units; for example, the music box's top moves from
		// 303 to 153.
		float pos_index = -150.0f;

		GUI.Box( PlatformUtils.GuiRect( 0, 303 + pos_index, 320, 114 ), string.Empty, new GUIStyle("box_2_gray_75") );
		
        globals.ShadowTextSmall( PlatformUtils.GuiRect( 5, 311 + pos_index, 170,50 ), "Music volume", new Color(2, 2, 2, 1), eTextAlign.TA_CENTER );
		
	    if( Input.GetMouseButtonDown( 0 ) )
	    {
		    m_prev_music_volume = m_music_volume;
		    m_prev_sound_volume = m_sound_volume;
	    }
		
		float prev_vol = m_music_volume;
		if( InputMy.s_keys_or_gamepad && (m_button_ix == 6) )
		{
			if( InputMy.GetLeftKey() )
				m_music_volume = Mathf.Clamp( m_music_volume - 0.1f, 0, 1 );
			else
			if( InputMy.GetRightKey() )
				m_music_volume = Mathf.Clamp( m_music_volume + 0.1f, 0, 1 );
			if( InputMy.GetDownKey() )
				m_button_ix = 7;
			else
			{
				Color prev_col = GUI.color;
				GUI.color = controls_col;
				GUI.Box( PlatformUtils.GuiRect( 5, 310 + pos_index, 312, 52 ), string.Empty, new GUIStyle("box_2_empty") );
				GUI.color = prev_col;

			}
		}
		
	    m_music_volume = GUI.HorizontalSlider( PlatformUtils.GuiRect( 185, 325 + pos_index, 120, 22 ), m_music_volume, 0, 1 );
        if (m_music_volume != prev_vol && m_music)
            SetMusicVolume(m_music_volume);

        globals.ShadowTextSmall( PlatformUtils.GuiRect( 5, 361 + pos_index, 170,50 ), "Effects volume", new Color( 2, 2, 2, 1 ), eTextAlign.TA_CENTER );
		prev_vol = m_sound_volume;
		if( InputMy.s_keys_or_gamepad && (m_button_ix == 7) )
		{
			if( InputMy.GetLeftKey() )
				m_sound_volume = Mathf.Clamp( m_sound_volume - 0.1f, 0, 1 );
			else
			if( InputMy.GetRightKey() )
				m_sound_volume = Mathf.Clamp( m_sound_volume + 0.1f, 0, 1 );
			if( InputMy.GetUpKey() )
				m_button_ix = 6;
			else
			{
				Color prev_col = GUI.color;
				GUI.color = controls_col;
				GUI.Box( PlatformUtils.GuiRect( 5, 360 + pos_index, 312, 52 ), string.Empty, new GUIStyle("box_2_empty") );
				GUI.color = prev_col;
			}
		}

		m_sound_volume = GUI.HorizontalSlider( PlatformUtils.GuiRect( 185, 375 + pos_index, 120, 22 ), m_sound_volume, 0, 1 );
        if (m_sound_volume != prev_vol)
            ApplySoundVolume();
        if (Input.GetMouseButtonUp(0))
        {
            if (m_prev_sound_volume != m_sound_volume)
                button_sound.Play();
        }

		// Back saves only the two volumes before leaving.
		if( m_gui_my.ButtonCancel( PlatformUtils.GuiRect(40, 425, 240, 50), "Back", (!globals.s_chinese_version) ? "button_small" : "button" ) )
		{
			m_menu_type = eSettingsMenuType.SMT_MAIN;
            PlayerPrefs.SetFloat("music_volume", m_music_volume);
            PlayerPrefs.SetFloat("sound_volume", m_sound_volume);
            
			SendMessage( "OnLeaveSettings" );
		}
	}

	public static AudioSource GetMusic()
	{
		// Returns null when no instance exists, unlike the other static getters.
		return (!s_instance) ? null : s_instance.m_music;		
	}

	public static float GetMusicVolume()
	{
		return s_instance.m_music_volume;
	}
	
	public static void ApplySoundVolume()
	{
		// Effects volume reaches the listener scaled by the platform ratio; for example, 0.55 *
		// 0.5 gives 0.275.
		AudioListener.volume = s_volume_ratio * s_instance.m_sound_volume;
	}
	
	public virtual void SetMusicVolume( float _volume )
	{
        if (m_music)
        {
            // The slider scales the scene's original music volume: with 0.8 originally and the
            // slider at 0.5, the volume is 0.4. The large distances stop the listener's distance
            // from quietening the music.
            m_music.volume = _volume * m_original_music_volume;
            m_music.minDistance = 20000;
            m_music.maxDistance = 20000;
        }
	}
	
	public virtual void ApplyQualitySettings()
	{
		// The frame rate is changed only where the performance option is offered; on other
		// platforms it is left as it is.
		if( PlatformUtils.IsPerformanceOptionAvailable() )
		{
            if (s_quality == eQuality.QUALITY_LOW)
            {
				Application.targetFrameRate = 30;
            }
            else
			{
				Application.targetFrameRate = 60;
			}
		}
	}
	
	public static void ClearSettings()
	{
        // Does nothing outside debug builds. Only the listed keys are removed; for example,
        // touch_offset_ratio, graphic_quality_new and the mouse settings stay. Values already in
        // memory stay until the next Awake reads the preferences again.
        if (!globals.s_debug)
            return;

        PlayerPrefs.DeleteKey("controlls_type");
        PlayerPrefs.DeleteKey("controlls_zero_pos");
        PlayerPrefs.DeleteKey("controlls_sensitivity");
        PlayerPrefs.DeleteKey("relative_sensitivity");
        PlayerPrefs.DeleteKey("joypad_sensitivity");
        PlayerPrefs.DeleteKey("keyboard_sensitivity");
        PlayerPrefs.DeleteKey("music_volume");
        PlayerPrefs.DeleteKey("sound_volume");
        PlayerPrefs.DeleteKey("buttons_layout");
        PlayerPrefs.DeleteKey("buttons_layout_landscape");
		PlayerPrefs.DeleteKey("bomb_btn_visible");
		PlayerPrefs.DeleteKey("tutorial_views_cnt3");
        PlayerPrefs.DeleteKey("rate_this_app_done");
        PlayerPrefs.DeleteKey("finished_game_was_shown");
        PlayerPrefs.DeleteKey("VersionCode");
        PlayerPrefs.DeleteKey("PlayerNameOnline");
        PlayerPrefs.DeleteKey("aig_device_id");
        PlayerPrefs.DeleteKey("bomb_damage_inc_a");
        PlayerPrefs.DeleteKey("bomb_damage_inc_d");
        PlayerPrefs.DeleteKey("xperia_screen_orientation");
    }

    public static void ReadButtonsLayout()
    {
        // Without a saved value, landscape defaults to layout 5 and portrait to layout 0. Each
        // orientation keeps its own key.
        if (PlatformUtils.IsLandscape())
        {
            if (PlayerPrefs.HasKey("buttons_layout_landscape"))
                s_buttons_layout = PlayerPrefs.GetInt("buttons_layout_landscape");
            else
                s_buttons_layout = 5;
        }
        else
        {
            if (PlayerPrefs.HasKey("buttons_layout"))
                s_buttons_layout = PlayerPrefs.GetInt("buttons_layout");
            else
                s_buttons_layout = 0;
        }
    }

	public virtual void Main()
	{
	}	
}
