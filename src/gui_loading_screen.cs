/*
 * Shows a loading screen, then loads the next scene in build order. In scene 0, Awake only
 * initialises ads. In other scenes it may swap the texture, looks up the mission name and prepares
 * ads. OnGUI draws the texture, Loading..., the mission name and mode with difficulty, and counts
 * repaint events to delay the load.
 */
using UnityEngine;

[System.Serializable]
public class gui_loading_screen : MonoBehaviour
{
	public GUISkin 	mySkin;
	public	Texture	loading_texture;
	
	public bool 	show_loading_text = true;
	public bool		full_screen = true;
    
	int 	frame_cnt;
	
	string	m_mission_name = " ";
	
	public
	void Awake() 
	{
		frame_cnt = 0;
		GUIMy.HideCursor();

		if(Application.loadedLevel==0)
		{
			AdsUtils.LoadSettings();

			AdsUtils.InitAds();
			AdsUtils.LoadAdsInterstitial(AdPlaceType.APT_MAIN_MENU);
		}
		else
		{
			if(globals.s_chinese_version || PlatformUtils.IsLandscape())
			{
				Texture new_texture = GUIMy.LoadGUITexture(loading_texture.name);
				if(new_texture != null)
					loading_texture = new_texture;
			}
				

			if(show_loading_text)
			{
				// Mission entries map to every second scene index: if s_first_mission_level_ix is
				// 3 and this scene is 5, the index is 1.
				int mission_ix = (Application.loadedLevel-globals.s_first_mission_level_ix)/2;
				if(mission_ix>=0 && mission_ix<globals.s_mission_info_list.Length)
					m_mission_name = globals.s_mission_info_list[mission_ix].mission_name + "\n" + globals.s_mission_info_list[mission_ix].mission_name_2;
			}
			
			if(PlatformUtils.IsLandscape())
				PlatformUtils.SetWideGui(true);

			AdsUtils.ShowAds();
			AdsUtils.RequestFreshAd();

			AdsUtils.LoadAdsInterstitial(AdPlaceType.APT_PAUSE_MENU);
		}
	}
    
	public 
	void OnGUI()
	{
		if(mySkin) GUI.skin = mySkin;

		if(loading_texture)
		{
			GUI.Label(PlatformUtils.GuiRect(160, 240, 20, 20), " ");

			if(full_screen)
			{
				if(PlatformUtils.IsLandscape())
					GUI.DrawTexture(PlatformUtils.GuiRectWide(0,0, 854,480), loading_texture, ScaleMode.ScaleToFit, false);
				else
					GUI.DrawTexture(PlatformUtils.GuiRectFull(globals.s_ads_enabled), loading_texture, ScaleMode.ScaleToFit, false);
			}
			else
				GUI.DrawTexture(PlatformUtils.GuiRect(0, 0, 320,480), loading_texture, ScaleMode.ScaleToFit, false);

		}

		if(show_loading_text)
		{
			globals.ShadowTextSmall (PlatformUtils.GuiRect(0, 50, 320,50), "Loading...", new Color(2.0f, 2.0f, 2.0f, 1.0f));

			// A single space marks that no mission name was found.
			if(m_mission_name!=" ")
			{
				Matrix4x4 old_matrix = GUI.matrix;
				Vector3 translation = Vector3.zero;
				Rect my_rect = PlatformUtils.GuiRect( 0, (PlatformUtils.IsLandscape() ? 360 : 375), 320,60);
				// Same 1.5 scale, with an offset that keeps the rect's centre in place.
				translation = new Vector3( -my_rect.x*0.5f - my_rect.width*0.25f,  -my_rect.y*0.5f - my_rect.height*0.25f,  0.0f );
				GUI.matrix = Matrix4x4.TRS(translation, Quaternion.identity, new Vector3(1.5f, 1.5f, 1.5f));
			
				globals.EmbosedText(my_rect,m_mission_name, new Color(0.0f, 0.0f, 0.0f, 1.0f), false);
			
				GUI.matrix = old_matrix;
			}
			
			globals.EmbosedText(PlatformUtils.GuiRect(0, !PlatformUtils.IsLandscape() ? 440 : 425, 320,40),
				(globals.s_game_mode==0 ? "Arcade" : "Survival") + " - " +  globals.GetDifficultyText()
				, new Color (0.2f, 0.1f, 0.05f, 1.0f), false);
		}

		// Only repaint events reach the counter, so frame_cnt tracks drawn frames rather than
		// every OnGUI call.
		if(Event.current.type != EventType.Repaint)
			return;	

		if(frame_cnt>5)
		{
			// While an orientation change is pending, the load is held back and re-checked on each
			// later repaint.
			if(ScreenOrientationHandler.s_wait_for_orientation_change)
			{
				frame_cnt++;
				return;
			}
			
			if(globals.s_chinese_version)
			{
				// Dropping the reference lets UnloadUnusedAssets free the texture before the next
				// scene loads.
				loading_texture = null;
				Resources.UnloadUnusedAssets();
			}
			Application.LoadLevel(Application.loadedLevel+1);
		}
		frame_cnt++;
	}
}
