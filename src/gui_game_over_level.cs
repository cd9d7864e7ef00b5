/*
 * Runs the game-over screen. Awake plays the music at the saved volume, may swap in a replacement
 * texture, and sets up ads and the cursor. OnGUI draws the background, a scaled Game Over title
 * and two buttons. A press only sets a flag, and later OnGUI calls act on it by restoring time
 * scale and loading either the checkpoint or the menu scene.
 */
using UnityEngine;

[System.Serializable]
public class gui_game_over_level : MonoBehaviour
{
	public GUISkin 	mySkin;
	public	Texture	gui_game_over_texture;
	bool m_load_main_menu = false;
	bool m_retry		  = false;

	GUIMy m_gui_my;

	public
	void Awake() 
	{
		m_gui_my = gameObject.AddComponent(typeof(GUIMy)) as GUIMy;

		// Falls back to full volume when no music_volume preference has been saved.
		float music_volume = 1.0f;
		if(PlayerPrefs.HasKey("music_volume"))
			music_volume = PlayerPrefs.GetFloat("music_volume");
	
		GameObject music = GameObject.Find("Music");
		AudioSource music_audio = music==null ? null : music.audio as AudioSource;
		if(music_audio != null)
		{
			music_audio.ignoreListenerVolume = true;
			music_audio.volume = music_volume;
			// Setting both distances this large keeps distance from attenuating the music.
			music_audio.minDistance = 20000.0f;
			music_audio.maxDistance = 20000.0f;
			music_audio.Play();
		}



		if(globals.s_chinese_version || PlatformUtils.IsLandscape())
		{
			Texture new_texture = GUIMy.LoadGUITexture(gui_game_over_texture.name);
			if(new_texture != null)
				gui_game_over_texture = new_texture;
		}

		AdsUtils.ShowAds();
		AdsUtils.RequestFreshAd();
		AdsUtils.ShowAdsInterstitial(AdPlaceType.APT_GAME_OVER);

		GUIMy.ShowCursor();

		if(PlatformUtils.IsLandscape())
			PlatformUtils.SetWideGui(true);
	}
	
	public
	void Start()
	{
		InputMy.ClearState();
	}
	
	public
	void Update()
	{
		InputMy.UpdateState();
	}
	
	public
	void OnGUI()
	{
		GUI.skin = mySkin;
		
		GUI.Label(PlatformUtils.GuiRect(160, 240, 20, 20), " ");
		if(gui_game_over_texture)
		{
			if(PlatformUtils.IsLandscape())
				GUI.DrawTexture(PlatformUtils.GuiRectWide(0,0, 854,480), gui_game_over_texture );
			else
				GUI.DrawTexture(PlatformUtils.GuiRectFull(globals.s_ads_enabled), gui_game_over_texture );
		}
		
		// The buttons below only set these flags, so the loads happen on a later OnGUI call,
		// outside the button pass.
		if(m_load_main_menu)
		{
			globals.ShadowTextSmall (PlatformUtils.GuiRect(0, 50, 320,50), "Loading...", new Color(2.0f, 2.0f, 2.0f, 1.0f));
			Time.timeScale = 1.0f;
			
			if(globals.s_chinese_version)
			{
				gui_game_over_texture = null;
				Resources.UnloadUnusedAssets();
			}
			globals.LoadLevelMy(globals.s_first_mission_level_ix-2);
		}
		else if(m_retry)
		{
			Time.timeScale = 1.0f;
			
			if(globals.s_chinese_version)
			{
				gui_game_over_texture = null;
				Resources.UnloadUnusedAssets();
			}
			globals.LoadCheckpointAndLevel();
		}
		else
		{
			Matrix4x4 old_matrix = GUI.matrix;
			Rect my_rect = PlatformUtils.GuiRect(0, 50, 320,80);
			// Scaling by 1.5 about the origin shifts the rect, and this offset recentres it: for x
			// 0 and width 320 the shift is -80, so the 480-wide scaled rect spans -80 to 400,
			// still centred on 160.
			Vector3 translation = new Vector3( -my_rect.x*0.5f - my_rect.width*0.25f,  -my_rect.y*0.5f - my_rect.height*0.25f,  0.0f );
			GUI.matrix = Matrix4x4.TRS(translation, Quaternion.identity, new Vector3(1.5f, 1.5f, 1.5f));
			
			globals.EmbosedText(my_rect,"Game Over", new Color(0.0f, 0.0f, 0.0f, 1.0f), true);
			
			GUI.matrix = old_matrix;
		
			m_gui_my.BeginKeys();
			
			if(m_gui_my.Button(PlatformUtils.GuiRect(50, 350, 220,50), "Retry" ))
				m_retry = true;
			if(m_gui_my.Button(PlatformUtils.GuiRect(50, 420, 220,50), "Exit to menu" ))
			{
				AdsUtils.HideAds();
				m_load_main_menu = true;
			}

			m_gui_my.EndKeys();
			
		}

		// Drawn last, so the cursor sits above the rest of the screen.
		GUIMy.RenderCursor();
	}
}
