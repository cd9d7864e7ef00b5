using UnityEngine;

/// <summary>
/// The victory scene: the result of the mission just won and Continue, to the next mission or,
/// after the last one, to the end-of-game scene (the last scene).
/// </summary>
[System.Serializable]
public class gui_victory_level : MonoBehaviour
{
	public GUISkin mySkin;
	public Texture gui_victory_texture;

	[System.NonSerialized]
	public static string s_stast_type_name = string.Empty;

	[System.NonSerialized]
	public static bool s_show_full_version_info;

	private bool m_continue;
	private GUIMy m_gui_my;

	public virtual void Awake()
	{
		m_gui_my = gameObject.AddComponent(typeof(GUIMy)) as GUIMy;
		AdsUtils.ShowAds();
		AdsUtils.RequestFreshAd();
		AdsUtils.ShowAdsInterstitial(AdPlaceType.APT_VICTORY);
		GUIMy.ShowCursor();
		if (PlatformUtils.IsLandscape())
			PlatformUtils.SetWideGui(true);
	}

	public virtual void Start()
	{
		InputMy.ClearState();
	}

	public virtual void Update()
	{
		InputMy.UpdateState();
	}

	public virtual void OnGUI()
	{
		GUI.skin = mySkin;
		if (gui_victory_texture)
		{
			if (PlatformUtils.IsLandscape())
				GUI.DrawTexture(PlatformUtils.GuiRectWide(0, 0, 854, 480), gui_victory_texture);
			else
				GUI.DrawTexture(PlatformUtils.GuiRectFull(globals.s_ads_enabled), gui_victory_texture);
		}
		// The load is started in the pass after the one whose button asked for it.
		if (m_continue)
		{
			globals.ShadowTextSmall(PlatformUtils.GuiRect(0, 50, 320, 50), "Loading...", new Color(2, 2, 2, 1));
			AdsUtils.HideAds();
			// The level saved at the win is the next mission's; after the last mission it is the
			// first one again.
			if (globals.LoadCheckpointLevelIndex((eGameMode)globals.s_game_mode) == globals.s_first_mission_level_ix)
			{
				gui_victory_finished_game_level.s_from_main_menu = false;
				globals.LoadLevelMy(Application.levelCount - 1, false);
			}
			else
				globals.LoadCheckpointAndLevel();
			return;
		}
		globals.ShadowText(PlatformUtils.GuiRect(50, 50, 220, 50), "Mission Completed", new Color(2, 2, 2, 1));
		globals.ShadowTextSmall(PlatformUtils.GuiRect(0, 130, 320, 30), "Score: " + globals.s_mission_score, new Color(2, 2, 2, 1), eTextAlign.TA_CENTER);
		globals.ShadowTextSmall(PlatformUtils.GuiRect(0, 160, 320, 30), "Killed: " + globals.GetKillPercentage() + " %", new Color(2, 2, 2, 1), eTextAlign.TA_CENTER);
		globals.ShadowTextSmall(PlatformUtils.GuiRect(0, 190, 320, 30), s_stast_type_name, new Color(2, 2, 2, 1), eTextAlign.TA_CENTER);
		if (s_show_full_version_info && globals.s_demo)
			GUI.Label(PlatformUtils.GuiRect(20, 240, 280, 90), "The full version has ten missions, the Survival mode and three difficulties.");
		m_gui_my.BeginKeys();
		if (m_gui_my.Button(PlatformUtils.GuiRect(50, 420, 220, 50), "Continue", "button_small"))
			m_continue = true;
		m_gui_my.EndKeys();
	}
}
