using UnityEngine;

/// <summary>
/// The pause menu of a mission (player_controller.gui_pause_menu): open, with the world paused,
/// when a mission starts from the main menu and on every pause (player_controller.WorldPause
/// sends OnShowPauseMenu). Its shop sells the upgrades of player_controller.UpdateWeaponsFromShop
/// for coins; Resume goes back to play, Settings shows the gui_settings on this object, Exit goes
/// to the main menu.
/// </summary>
[System.Serializable]
public class gui_pause_menu : MonoBehaviour
{
	public GUISkin mySkin;

	/// <summary>
	/// The price of one step of each shop slot; slot 0 is not used.
	/// </summary>
	public int[] prices = new int[] { 0, 300, 200, 250, 400, 500, 600, 150, 150, 150, 150 };

	[System.NonSerialized]
	public static string[] s_item_names = { string.Empty, "Cannon", "Bombs", "Rockets", "Turret", "SidePlanes", "Lifes", "Timewarp", "Shield", "Lightning", "SuperRockets" };

	/// <summary>
	/// The player_controller.special_weapons index sold in shop slots 7 to 10.
	/// </summary>
	[System.NonSerialized]
	private static int[] s_special_weapon_ix = { 0, 3, 2, 1 };

	private gui_settings m_gui_settings;
	private bool m_in_settings;
	private bool m_first_start;
	private bool m_shown_by_pause;
	private bool m_exit;
	private GUIMy m_gui_my;

	public virtual void Awake()
	{
		m_gui_settings = GetComponent(typeof(gui_settings)) as gui_settings;
		m_gui_my = gameObject.AddComponent(typeof(GUIMy)) as GUIMy;
	}

	public virtual void Start()
	{
		if (m_shown_by_pause)
			return;
		// player_controller.Awake leaves the world paused when the mission comes from the main
		// menu: the menu waits for the first Resume. Otherwise play starts at once.
		if (!player_controller.s_paused)
		{
			gameObject.active = false;
			return;
		}
		OnShowPauseMenu();
		m_first_start = true;
		AdsUtils.ShowAdsInterstitial(AdPlaceType.APT_PAUSE_MENU);
	}

	// The world is paused, so player_controller does not read the keys: the menu does.
	public virtual void Update()
	{
		InputMy.UpdateState();
	}

	public virtual void OnShowPauseMenu()
	{
		m_shown_by_pause = true;
		m_in_settings = false;
		player_controller.PauseMusicAndSounds();
		player_controller.s_instance.ShopStatsStore();
	}

	public virtual void OnLeaveSettings()
	{
		m_in_settings = false;
	}

	/// <summary>
	/// The level bought in a shop slot and the highest one, as UpdateWeaponsFromShop takes them.
	/// </summary>
	private int GetUpgrade(int slot, out int max_upgrade)
	{
		player_controller pc = player_controller.s_instance;
		switch (slot)
		{
		case 1:
			max_upgrade = pc.GetMaxWeaponUpgrade();
			return pc.weapon_upgrade;
		case 2:
			max_upgrade = pc.player_weapons2.transform.childCount - 1;
			return pc.weapon_upgrade_2;
		case 3:
			max_upgrade = pc.player_weapons3.transform.childCount - 1;
			return pc.weapon_upgrade_3;
		case 4:
			max_upgrade = 0;
			return pc.weapon_upgrade_turret;
		case 5:
			max_upgrade = 1;
			return pc.weapon_upgrade_side_planes;
		case 6:
			max_upgrade = player_controller.s_max_lifes_cnt - 1;
			return pc.lifes_cnt - 1;
		}
		// A special weapon at -1, or whose object is inactive (the lightning is active only with the plane
		// that carries it), is not carried by this plane and cannot be bought.
		PlayerSpecialWeapon weapon = pc.special_weapons[s_special_weapon_ix[slot - 7]];
		max_upgrade = weapon.CanUpgrade() && weapon.gameObject.active ? weapon.max_upgrade : weapon.upgrade;
		return weapon.upgrade;
	}

	private void Resume()
	{
		player_controller pc = player_controller.s_instance;
		pc.ShopStatsPost();
		gameObject.active = false;
		player_controller.WorldPause(false);
		player_controller.PlayMusicAndSounds(false);
		if (m_first_start)
		{
			m_first_start = false;
			camera_movement.s_instance.StartLerp();
			pc.StartPositionLerp();
		}
	}

	public virtual void OnGUI()
	{
		GUI.skin = mySkin;
		// The load is started in the pass after the one whose button asked for it.
		if (m_exit)
		{
			globals.ShadowTextSmall(PlatformUtils.GuiRect(0, 50, 320, 50), "Loading...", new Color(2, 2, 2, 1));
			Time.timeScale = 1;
			globals.LoadLevelMy(globals.s_first_mission_level_ix - 2);
			return;
		}
		if (m_in_settings)
		{
			m_gui_settings.GUIPlayerSettings();
			return;
		}
		GUI.Box(PlatformUtils.GuiRect(0, 0, 320, 480), string.Empty, new GUIStyle("box_2_dark"));
		globals.ShadowText(PlatformUtils.GuiRect(50, 5, 220, 50), m_first_start ? globals.GetMissionName(globals.s_mission_ix) : "Paused", new Color(2, 2, 2, 1));
		globals.ShadowTextSmall(PlatformUtils.GuiRect(0, 50, 320, 30), "Coins: " + player_controller.s_player_coins, new Color(2, 2, 2, 1), eTextAlign.TA_CENTER);
		// Before the first Resume the plane is chosen beside the coins, each model by its picture (the chosen one
		// disabled); the model brings its special weapon.
		PlayerPlaneModel[] models = player_controller.s_instance.plane_models_list;
		m_gui_my.BeginKeys();
		for (int i = 0; m_first_start && i < models.Length; i++)
		{
			GUI.enabled = i != player_controller.s_plane_model_ix;
			if (m_gui_my.Button(PlatformUtils.GuiRect(i < 2 ? 5 + 35 * i : 180 + 35 * i, 50, 30, 30), new GUIContent(string.Empty, models[i].selection_texture)))
			{
				player_controller.s_plane_model_ix = i;
				player_controller.s_instance.UpdatePlaneModel();
			}
			GUI.enabled = true;
		}
		for (int slot = 1; slot <= 10; slot++)
		{
			int max_upgrade;
			int upgrade = GetUpgrade(slot, out max_upgrade);
			GUI.enabled = upgrade < max_upgrade && player_controller.s_player_coins >= prices[slot];
			string price = (upgrade < max_upgrade) ? prices[slot].ToString() : "-";
			if (m_gui_my.Button(PlatformUtils.GuiRect(20, 50 + slot * 33, 280, 30), s_item_names[slot] + "   " + price, "button_small"))
			{
				player_controller.s_player_coins -= prices[slot];
				player_controller.s_instance.UpdateWeaponsFromShop(slot, upgrade + 1);
				// The cannons, bombs, rockets, turret and side planes switch to the new level.
				if (slot <= 5)
					player_controller.s_instance.OnWeaponUpgrade();
			}
			GUI.enabled = true;
		}
		if (m_gui_my.Button(PlatformUtils.GuiRect(5, 425, 100, 50), "Exit to menu", "button_small"))
		{
			player_controller.s_instance.ShopStatsPost();
			m_exit = true;
		}
		if (m_gui_my.Button(PlatformUtils.GuiRect(110, 425, 100, 50), "Settings", "button_small"))
			m_in_settings = true;
		if (m_gui_my.Button(PlatformUtils.GuiRect(215, 425, 100, 50), "Resume", "button_small"))
			Resume();
		m_gui_my.EndKeys();
	}
}
