/*
 * Registers a static instance and starts inactive; once activated, its GUI pass restores normal
 * time and loads the victory level.
 */
using UnityEngine;
using System;
using Boo.Lang;

[Serializable]
public class gui_victory : MonoBehaviour
{
	[NonSerialized]
	public static  gui_victory s_instance;

	public  virtual void Awake()
	{
		s_instance = this;
		gameObject.active = false;
	}

	public  virtual void OnGUI()
	{
		GUI.skin = mySkin;
		Time.timeScale = 1;
		globals.LoadLevelMy(globals.s_victory_level_ix, false);
	}

	public  virtual void Main()
	{
	}

	public GUISkin mySkin;
}
