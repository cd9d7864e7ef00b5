using UnityEngine;
using System.Collections;

public class ScreenOrientationHandler : MonoBehaviour
{
	static public bool s_wait_for_orientation_change;

	static private DeviceOrientation prev_orientation = DeviceOrientation.Portrait;
	static private DeviceOrientation prev2_orientation = DeviceOrientation.Portrait;

	void Awake()
	{
#if UNITY_WP8
		DontDestroyOnLoad(this);
#endif

#if UNITY_WP8 && !UNITY_EDITOR
		s_wait_for_orientation_change = true;
		StartCoroutine(CheckScreenOrientationCR());
#endif
		
	}
	
	public IEnumerator CheckScreenOrientationCR()
	{
		globals.DetectDevices();

		bool orientation_changed = false;
		if(PlatformUtils.IsPortraitLandsapeChangeAllowed() )
		{
			SetScreenOrientation(Screen.orientation);
			if( PlayerPrefs.HasKey("xperia_screen_orientation") )
			{
				if( PlayerPrefs.GetInt("xperia_screen_orientation") == 0)
				{
					if(Screen.orientation != ScreenOrientation.LandscapeLeft && Screen.orientation != ScreenOrientation.LandscapeRight)
					{
						orientation_changed = true;
						SetScreenOrientation(ScreenOrientation.LandscapeLeft);
					}
				}
				else
				{
					if(Screen.orientation != ScreenOrientation.Portrait && Screen.orientation != ScreenOrientation.PortraitUpsideDown)
					{
						orientation_changed = true;
						SetScreenOrientation(ScreenOrientation.Portrait);
					}
				}
			}
			else
			{
				if( InputMy.IsLandscapePrefered()  &&  Screen.orientation != ScreenOrientation.LandscapeLeft && Screen.orientation != ScreenOrientation.LandscapeRight)
				{
					orientation_changed = true;
					SetScreenOrientation(ScreenOrientation.LandscapeLeft);
				}
			}
		}
		
		if(orientation_changed)
		{
			yield return new WaitForSeconds(0.2f);
			float timer_wait = 0;
			while (	(((Screen.orientation == ScreenOrientation.LandscapeLeft || Screen.orientation == ScreenOrientation.LandscapeRight) && !PlatformUtils.IsLandscape()) ||
					((Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown) && PlatformUtils.IsLandscape()))
					&& timer_wait < 1)
			{	
				yield return new WaitForSeconds(0.1f);
				timer_wait += 0.1f;
			}
		}
		
		s_wait_for_orientation_change = false;
		while(true)
		{
			
			if(!s_wait_for_orientation_change)
			{
				if(prev_orientation != prev2_orientation)
				if(PlatformUtils.IsLandscape())
				{
					if(Input.deviceOrientation == DeviceOrientation.LandscapeLeft  &&  prev_orientation == DeviceOrientation.LandscapeLeft)
						Screen.orientation = ScreenOrientation.LandscapeLeft;
					else if(Input.deviceOrientation == DeviceOrientation.LandscapeRight  && prev_orientation == DeviceOrientation.LandscapeRight)
						Screen.orientation = ScreenOrientation.LandscapeRight;
				}
				else
				{
					if(Input.deviceOrientation == DeviceOrientation.Portrait && prev_orientation == DeviceOrientation.Portrait)
						Screen.orientation = ScreenOrientation.Portrait;
					else if(Input.deviceOrientation == DeviceOrientation.PortraitUpsideDown && prev_orientation == DeviceOrientation.PortraitUpsideDown)
						Screen.orientation = ScreenOrientation.PortraitUpsideDown;
				}
				
				prev2_orientation = prev_orientation;
				prev_orientation = Input.deviceOrientation;
			}
			
			yield return null;
			yield return null;
			yield return null;
			yield return null;
			yield return null;
		}
		
	}
	
	static public void SetScreenOrientation(ScreenOrientation _orientation)
	{
		Screen.orientation = _orientation;
		switch(_orientation)
		{
		case ScreenOrientation.Portrait:
			prev_orientation = DeviceOrientation.Portrait;
			break;
		case ScreenOrientation.PortraitUpsideDown:
			prev_orientation = DeviceOrientation.PortraitUpsideDown;
			break;
		default:
			prev_orientation = DeviceOrientation.LandscapeLeft;
			break;
		case ScreenOrientation.LandscapeRight:
			prev_orientation = DeviceOrientation.LandscapeRight;
			break;
		}
		prev2_orientation = prev_orientation;
	}
}
