/*
 * Registers itself statically and starts inactive; once re-enabled, each GUI call restores normal
 * time and asks to load the game-over scene.
 */
using UnityEngine;

[System.Serializable]
public class gui_game_over : MonoBehaviour
{
	public GUISkin mySkin;
	
	[System.NonSerialized]
	public static gui_game_over s_instance;
	
	public
	void Awake()
	{
		s_instance = this;
		gameObject.active = false;
	}
	
	public
	void OnGUI()
	{
		GUI.skin = mySkin;
		Time.timeScale = 1.0f;
		globals.LoadLevelMy(globals.s_gameover_level_ix, false);
	}
}
