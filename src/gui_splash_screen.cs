/*
 * Shows a series of full-screen images, each with its own camera background color and display
 * time, then loads the next scene in build order after the last one. Awake starts a coroutine that
 * moves m_texture_ix forward, and OnGUI draws the image at that index using a wider rectangle in
 * landscape.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Boo.Lang;

[Serializable]
public class SplashTextureInfo
{
	public SplashTextureInfo()
	{
		// By default each image stays up for five seconds over opaque black.
		show_time = 5;
		background_color = new Color(0, 0, 0, 1);
	}

	public Texture splash_texture;
	public float show_time;
	public Color background_color;
}

[Serializable]
public class gui_splash_screen : MonoBehaviour
{
	public  virtual void Awake()
	{
		StartCoroutine(ChangeTextureIxCR());
	}

	public  virtual IEnumerator ChangeTextureIxCR()
	{
		while (true)
		{
			Camera.main.backgroundColor = splash_textures[m_texture_ix].background_color;
			yield return new WaitForSeconds(splash_textures[m_texture_ix].show_time);
			// The index stops at the last entry, and the next scene is requested once that entry's
			// time has run out.
			if (m_texture_ix < splash_textures.Length - 1)
			{
				m_texture_ix++;
			}
			else
			{
				Application.LoadLevel(Application.loadedLevel + 1);
			}
		}
	}

	public  virtual void OnGUI()
	{
		GUI.skin = mySkin;
		GUI.Label(PlatformUtils.GuiRect(160, 240, 20, 20), " ");
		if (PlatformUtils.IsLandscape())
		{
			GUI.DrawTexture(PlatformUtils.GuiRect(-96, 0, 512, 480), splash_textures[m_texture_ix].splash_texture, ScaleMode.ScaleToFit);
		}
		else
		{
			GUI.DrawTexture(PlatformUtils.GuiRect(0, 0, 320, 480), splash_textures[m_texture_ix].splash_texture, ScaleMode.ScaleToFit);
		}
	}

	public  virtual void Main()
	{
	}

	public GUISkin mySkin;
	public SplashTextureInfo[] splash_textures;
	private int m_texture_ix;
}
