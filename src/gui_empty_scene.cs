/*
 * Shows a Loading... caption, then loads the scene numbered by the static s_load_level_ix, which
 * defaults to 1.
 */
using UnityEngine;

[System.Serializable]
public class gui_empty_scene : MonoBehaviour
{
	[System.NonSerialized]
	public static int s_load_level_ix = 1;
	
	public GUISkin mySkin;
	
	int frame_cnt;
	
	public void Awake() 
	{
		frame_cnt = 0;
	}
    
	public 
	void OnGUI()
	{
		if(mySkin) GUI.skin = mySkin;

		globals.ShadowTextSmall (PlatformUtils.GuiRect(0, 50, 320,50), "Loading...", new Color(2.0f, 2.0f, 2.0f, 1.0f));
		
		// The counter counts every OnGUI call, not frames; it keeps rising, so the load fires only
		// on the sixth call.
		if(frame_cnt == 5)
			Application.LoadLevel(s_load_level_ix);
		frame_cnt++;
	}
}
