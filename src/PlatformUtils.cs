using UnityEngine;
using System.Collections;

/// <summary>
/// Platform questions, the GUI's 320x480 design space mapped to the screen, and touch tracking.
/// In portrait the design space is stretched over the screen (below the ad banner when the ads
/// offset is on); in landscape it is a column of the screen's height in the middle, and with the
/// wide GUI it sits in the middle of an 854x480 space that fits the screen.
/// </summary>
[System.Serializable]
public class PlatformUtils
{
	[System.NonSerialized]
	static bool s_wide_gui;
	[System.NonSerialized]
	static bool s_ads_offset;
	[System.NonSerialized]
	static float s_gui_offset_y;

	// Touch state, rebuilt from Input each frame by UpdateTouches and UpdateMovingTouch.
	[System.NonSerialized]
	static bool s_touch_began, s_touch_locked, s_double_tap, s_second_tap, s_began_from_weapon;
	[System.NonSerialized]
	static int s_began_finger_id = -1, s_finger_id = -1, s_locked_finger_id = -1;
	[System.NonSerialized]
	static Vector2 s_began_pos, s_moving_pos;
	[System.NonSerialized]
	static float s_last_tap_time = -1;
	[System.NonSerialized]
	static float s_double_tap_time = 0.3f;
	[System.NonSerialized]
	static bool s_secondary_touch_pad_visible;

	public static int GetScreenWidth() { return Screen.width; }

	public static int GetScreenHeight() { return Screen.height; }

	public static bool IsLandscape() { return Screen.width > Screen.height; }

	public static bool IsAndroid() { return Application.platform == RuntimePlatform.Android; }

	public static bool IsIPhoneOrIPad() { return Application.platform == RuntimePlatform.IPhonePlayer; }

	// iPads have a short side of 768 pixels or more.
	public static bool IsiPad() { return IsIPhoneOrIPad() && Mathf.Min(Screen.width, Screen.height) >= 768; }

	public static bool IsIPhone() { return IsIPhoneOrIPad() && !IsiPad(); }

	public static bool IsStandalone()
	{
		RuntimePlatform p = Application.platform;
		return p == RuntimePlatform.OSXPlayer || p == RuntimePlatform.WindowsPlayer || p == RuntimePlatform.LinuxPlayer;
	}

	public static bool IsPortraitLandsapeChangeAllowed() { return IsAndroid(); }

	// The 30/60 FPS choice is offered where devices differ in speed.
	public static bool IsPerformanceOptionAvailable() { return IsAndroid(); }

	public static bool IsOnlineScoreAvailable() { return Application.internetReachability != NetworkReachability.NotReachable; }

	public static string GetPackageName() { return IsAndroid() ? Application.bundleIdentifier : string.Empty; }

	/// <summary>
	/// An id made once per install and kept in PlayerPrefs.
	/// </summary>
	public static string GetDeviceID()
	{
		if (!PlayerPrefs.HasKey("device_id"))
			PlayerPrefs.SetString("device_id", System.Guid.NewGuid().ToString("N"));
		return PlayerPrefs.GetString("device_id");
	}

	public static void EnableScreenSaver(bool enable)
	{
		Screen.sleepTimeout = enable ? SleepTimeout.SystemSetting : SleepTimeout.NeverSleep;
	}

	/// <summary>
	/// Devices with an accelerometer give its reading; the others leave acc alone and answer false.
	/// </summary>
	public static bool GetAccelerationInput(ref Vector3 acc)
	{
		if (!IsAndroid() && !IsIPhoneOrIPad())
			return false;
		acc = Input.acceleration;
		return true;
	}

	// ---- GUI rects ----

	public static void SetWideGui(bool wide) { s_wide_gui = wide; }

	public static void SetGuiOffsetY(float y) { s_gui_offset_y = y; }

	/// <summary>
	/// Makes room for an ad banner above the GUI where the layout has it (portrait); true when it did.
	/// </summary>
	public static bool GuiAdsOffset()
	{
		s_ads_offset = !IsLandscape();
		return s_ads_offset;
	}

	public static void GuiAdsOffsetReset() { s_ads_offset = false; }

	// A 320x50 banner scaled with the screen's short side.
	static float AdsBannerHeight() { return 50f * Mathf.Min(Screen.width, Screen.height) / 320f; }

	static void GuiScale(out float sx, out float sy, out float ox, out float oy)
	{
		float w = Screen.width, h = Screen.height;
		if (!IsLandscape())
		{
			oy = s_ads_offset ? AdsBannerHeight() : 0;
			ox = 0;
			sx = w / 320f;
			sy = (h - oy) / 480f;
			return;
		}
		sx = sy = s_wide_gui ? Mathf.Min(h / 480f, w / 854f) : h / 480f;
		ox = (w - 320f * sx) * 0.5f;
		oy = (h - 480f * sy) * 0.5f;
	}

	public static Rect GuiRect(float x, float y, float w, float h)
	{
		float sx, sy, ox, oy;
		GuiScale(out sx, out sy, out ox, out oy);
		return new Rect(ox + x * sx, oy + (y + s_gui_offset_y) * sy, w * sx, h * sy);
	}

	/// <summary>
	/// Like GuiRect, with y and height spread over the whole screen height.
	/// </summary>
	public static Rect GuiRectFullY(float x, float y, float w, float h)
	{
		Rect r = GuiRect(x, y, w, h);
		r.y = y * Screen.height / 480f;
		r.height = h * Screen.height / 480f;
		return r;
	}

	/// <summary>
	/// Like GuiRect but not stretched: one scale for both sides, about the same centre.
	/// </summary>
	public static Rect GuiRectNS(float x, float y, float w, float h)
	{
		float sx, sy, ox, oy;
		GuiScale(out sx, out sy, out ox, out oy);
		float s = Mathf.Min(sx, sy);
		float cx = ox + (x + w * 0.5f) * sx, cy = oy + (y + s_gui_offset_y + h * 0.5f) * sy;
		return new Rect(cx - w * s * 0.5f, cy - h * s * 0.5f, w * s, h * s);
	}

	/// <summary>
	/// The 854x480 wide space fitted into the screen and centred.
	/// </summary>
	public static Rect GuiRectWide(float x, float y, float w, float h)
	{
		float s = Mathf.Min(Screen.height / 480f, Screen.width / 854f);
		return new Rect((Screen.width - 854f * s) * 0.5f + x * s, (Screen.height - 480f * s) * 0.5f + y * s, w * s, h * s);
	}

	public static Rect GuiRectFull() { return new Rect(0, 0, Screen.width, Screen.height); }

	/// <summary>
	/// The whole screen, below the ad banner when ads are on.
	/// </summary>
	public static Rect GuiRectFull(bool ads)
	{
		float top = ads ? AdsBannerHeight() : 0;
		return new Rect(0, top, Screen.width, Screen.height - top);
	}

	/// <summary>
	/// The design y that lands at y/480 of the whole screen's height.
	/// </summary>
	public static float GetGuiInvYPos(float y)
	{
		float sx, sy, ox, oy;
		GuiScale(out sx, out sy, out ox, out oy);
		return (y * Screen.height / 480f - oy) / sy;
	}

	/// <summary>
	/// How many design units fit across the screen.
	/// </summary>
	public static float GetGuiMaxSizeX()
	{
		float sx, sy, ox, oy;
		GuiScale(out sx, out sy, out ox, out oy);
		return Screen.width / sx;
	}

	public static bool IsGuiScaled()
	{
		float sx, sy, ox, oy;
		GuiScale(out sx, out sy, out ox, out oy);
		return sx != 1 || sy != 1;
	}

	// ---- touches ----

	public static void InitTouch()
	{
		TouchInternalReset();
		s_last_tap_time = -1;
	}

	public static void TouchInternalReset()
	{
		s_touch_began = s_touch_locked = s_double_tap = s_second_tap = s_began_from_weapon = false;
		s_began_finger_id = s_finger_id = s_locked_finger_id = -1;
	}

	/// <summary>
	/// Reads this frame's touches: a touch that began (with double and second taps), and fingers
	/// that lifted.
	/// </summary>
	public static void UpdateTouches()
	{
		s_touch_began = s_touch_locked = s_double_tap = s_second_tap = s_began_from_weapon = false;
		foreach (Touch t in Input.touches)
		{
			if (t.phase == TouchPhase.Began && !s_touch_began)
			{
				s_touch_began = true;
				s_began_pos = t.position;
				s_began_finger_id = t.fingerId;
				// A finger landing while another steers is a second tap; otherwise two taps close
				// together are a double tap.
				if (s_finger_id != -1 && s_finger_id != t.fingerId)
					s_second_tap = true;
				else if (s_last_tap_time >= 0 && Time.realtimeSinceStartup - s_last_tap_time < s_double_tap_time)
					s_double_tap = true;
				s_last_tap_time = s_double_tap ? -1 : Time.realtimeSinceStartup;
			}
			if ((t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) && t.fingerId == s_locked_finger_id)
				s_locked_finger_id = -1;
		}
	}

	/// <summary>
	/// Picks the steering finger (any finger not locked on a button) and follows it. A locked finger
	/// that slides off its button starts steering.
	/// </summary>
	public static void UpdateMovingTouch()
	{
		Touch[] touches = Input.touches;
		if (s_finger_id == -1)
			foreach (Touch t in touches)
			{
				if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
					continue;
				if (t.fingerId != s_locked_finger_id)
					s_finger_id = t.fingerId;
				else if (t.phase == TouchPhase.Moved)
				{
					s_finger_id = t.fingerId;
					s_locked_finger_id = -1;
					s_began_from_weapon = true;
				}
				if (s_finger_id != -1)
					break;
			}
		bool found = false;
		foreach (Touch t in touches)
			if (t.fingerId == s_finger_id && t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled)
			{
				s_moving_pos = t.position;
				found = true;
			}
		if (!found)
			s_finger_id = -1;
	}

	public static bool GetTouchBegan() { return s_touch_began; }

	public static Vector2 GetBeganTouchPos() { return s_began_pos; }

	public static int GetTouchFingerId() { return s_finger_id; }

	public static Vector2 GetMovingTouchPos() { return s_moving_pos; }

	public static bool GetTouchDoubleTap() { return s_double_tap; }

	public static bool GetTouchSecondTap() { return s_second_tap; }

	public static bool GetTouchBeganFromWeaponButton() { return s_began_from_weapon; }

	/// <summary>
	/// The touch that began this frame is on a button: it neither steers nor drops a bomb.
	/// </summary>
	public static void LockFingerId()
	{
		if (!s_touch_began)
			return;
		s_locked_finger_id = s_began_finger_id;
		s_touch_locked = true;
		if (s_finger_id == s_began_finger_id)
			s_finger_id = -1;
	}

	public static int GetLockedFingerId() { return s_locked_finger_id; }

	public static bool GetTouchLocked() { return s_touch_locked; }

	public static void ClearDoubleTapTimer()
	{
		s_last_tap_time = -1;
		s_double_tap = false;
	}

	// ---- the touch pad of a phone with a slide-out game pad ----

	/// <summary>
	/// The touch pad can be used while the game pad is slid out, which puts the screen in landscape.
	/// </summary>
	public static IEnumerator CheckSecondaryTouchPad()
	{
		while (true)
		{
			s_secondary_touch_pad_visible = globals.IsSonyXperiaPlay() && IsLandscape();
			yield return new WaitForSeconds(0.5f);
		}
	}

	public static bool IsSecondaryTouchPadVisible() { return s_secondary_touch_pad_visible; }

	/// <summary>
	/// The left half of the touch pad as a stick: x right, z forward.
	/// </summary>
	public static void GetSecondaryTouchJoypadLeft(ref Vector3 dir)
	{
		dir.x = Input.GetAxisRaw("TouchPadLeftX");
		dir.z = Input.GetAxisRaw("TouchPadLeftY");
	}
}
