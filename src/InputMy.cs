/*
 * Collects keyboard, mouse, Android-forwarded and gamepad input into static queries shared across
 * the game. UpdateState must run once per frame: it copies each axis slot's direction into the
 * prev arrays, digitizes the four axis slots and two triggers, and re-detects the controller at
 * most about once a second. The Get*Key methods then report edges by comparing current and
 * previous state. s_controller_type, set by DetectJoysticks or by GetAcceptKey, selects which
 * button table or axis source the gamepad queries read. s_locked lets only one directional press
 * through between UpdateState calls, and ClearState zeroes this state.
 */
using System;
using UnityEngine;

[Serializable]
public class InputMy : MonoBehaviour
{
	/// <summary>
	/// Digitized direction per axis slot, -1, 0 or 1, written by UpdateState from GetAxisRaw with a
	/// 0.5 threshold; the index matches s_axis_name_h/v.
	/// </summary>
	[NonSerialized]
	public static int[] s_axis_button_h = new int[4];

	[NonSerialized]
	public static int[] s_axis_button_v = new int[4];

	/// <summary>
	/// Input Manager axis names for slots 0 to 2; GetAxisRaw reads them only when no
	/// controller-specific source claims the slot, and it does not read index 3.
	/// </summary>
	[NonSerialized]
	public static string[] s_axis_name_h = new string[] { "Horizontal", "HorizontalJoystick", "HorizontalDPad", "HorizontalUnused" };

	[NonSerialized]
	public static string[] s_axis_name_v = new string[] { "Vertical", "VerticalJoystick", "VerticalDPad", "VerticalUnused" };

	/// <summary>
	/// Values of s_axis_button_h/v from the previous UpdateState, so the GetAny*AxisButton methods
	/// report a direction only on the update where it first appears.
	/// </summary>
	[NonSerialized]
	public static int[] s_axis_button_h_prev_state = new int[4];

	[NonSerialized]
	public static int[] s_axis_button_v_prev_state = new int[4];

	/// <summary>
	/// Bomb triggers digitized to 0 or 1; GetBombKey fires on the 0-to-1 transition against the
	/// prev_state copy.
	/// </summary>
	[NonSerialized]
	public static int s_trigger_left;

	[NonSerialized]
	public static int s_trigger_left_prev_state;

	[NonSerialized]
	public static int s_trigger_right;

	[NonSerialized]
	public static int s_trigger_right_prev_state;

	/// <summary>
	/// Input Manager button names indexed by eWeaponSlotInput; GetSpecialWeaponKey bounds the enum
	/// value by this array's length.
	/// </summary>
	[NonSerialized]
	public static string[] s_special_weapon_input_name = new string[] { "swTimewarp2", "swRockets2", "swLighting2", "swShield2" };

	[NonSerialized]
	public static string[] s_special_weapon_input_name_mac_generic = new string[] { "swTimewarpGamepad", "swRocketsGamepad", "swLightingGamepad", "swShieldGamepad" };

	[NonSerialized]
	public static KeyCode[] s_special_weapon_keycode_mac_xbox360 = new KeyCode[] { KeyCode.JoystickButton19, KeyCode.JoystickButton18, KeyCode.JoystickButton16, KeyCode.JoystickButton17 };

	[NonSerialized]
	public static KeyCode[] s_special_weapon_keycode_mac_ps3 = new KeyCode[] { KeyCode.JoystickButton12, KeyCode.JoystickButton15, KeyCode.JoystickButton14, KeyCode.JoystickButton13 };

	/// <summary>
	/// GetGamePadKeyDown indexes these tables for the current controller type; each holds four
	/// entries in one slot order, so a new table needs exactly four, with slot 2 used as accept and
	/// slot 3 as cancel.
	/// </summary>
	[NonSerialized]
	public static KeyCode[] s_special_weapon_keycode_android_generic = new KeyCode[] { KeyCode.JoystickButton0, KeyCode.JoystickButton3, KeyCode.JoystickButton2, KeyCode.JoystickButton1 };

	[NonSerialized]
	public static KeyCode[] s_special_weapon_keycode_android_ps3 = new KeyCode[] { KeyCode.JoystickButton12, KeyCode.JoystickButton15, KeyCode.JoystickButton14, KeyCode.JoystickButton13 };

	[NonSerialized]
	public static KeyCode[] s_special_weapon_keycode_android_xbox360 = new KeyCode[] { KeyCode.JoystickButton4, KeyCode.JoystickButton3, KeyCode.JoystickButton0, KeyCode.JoystickButton1 };

	[NonSerialized]
	public static KeyCode[] s_special_weapon_keycode_android_xperia = new KeyCode[] { KeyCode.JoystickButton2, KeyCode.JoystickButton1, KeyCode.JoystickButton0, KeyCode.JoystickButton3 };

	/// <summary>
	/// MOGA codes are plain ints passed to MogaController rather than KeyCode values.
	/// </summary>
	[NonSerialized]
	public static int[] s_special_weapon_keycode_android_moga = new int[] { 100, 99, 96, 97 };

	/// <summary>
	/// Number of axis slots scanned; must not exceed the length of the per-slot arrays above, which
	/// all hold four entries.
	/// </summary>
	[NonSerialized]
	private static int s_axis_cnt = 4;

	/// <summary>
	/// Set by the first directional query that succeeds and cleared by UpdateState and ClearState,
	/// so at most one of the Up, Down, Left, Right and GuiTab queries returns true between updates.
	/// </summary>
	[NonSerialized]
	private static bool s_locked;

	/// <summary>
	/// CT_NONE until DetectJoysticks finds a MOGA or a joystick name.
	/// </summary>
	[NonSerialized]
	public static ControllerType s_controller_type = ControllerType.CT_NONE;

	/// <summary>
	/// Realtime stamp of the last periodic DetectJoysticks call made from UpdateState.
	/// </summary>
	[NonSerialized]
	private static float s_last_mac_controller_check_time;

	[NonSerialized]
	public static bool s_icade_enabled;

	/// <summary>
	/// Becomes true on the first axis movement or controller detection; ClearState does not reset
	/// it.
	/// </summary>
	[NonSerialized]
	public static bool s_keys_or_gamepad;

	/// <summary>
	/// Realtime of a left-button press awaiting a long press; 0 means none is pending.
	/// </summary>
	[NonSerialized]
	public static float s_left_mouse_down_time;

	/// <summary>
	/// False while s_controller_type is only a guess, such as the default XBOX360 for an
	/// unrecognized joystick name.
	/// </summary>
	[NonSerialized]
	public static bool s_controller_confirmed;

	/// <summary>
	/// Raised when a MOGA controller disconnects; ClearState lowers it.
	/// </summary>
	[NonSerialized]
	public static bool s_forced_game_pause;

	/// <summary>
	/// One-frame edge and held state of the Android right mouse button, driven by the
	/// OnAndroidMouseRight handlers.
	/// </summary>
	[NonSerialized]
	public static bool s_android_mouse_right_down;

	[NonSerialized]
	public static bool s_android_mouse_right;

	[NonSerialized]
	public static bool s_android_key_enter_down;

    public virtual void Awake()
	{
		// Keeps this GameObject alive across scene loads.
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// Sets the edge and held flags, then after yield null clears only the edge flag on the next
	/// frame, so s_android_mouse_right_down is true for about one frame while s_android_mouse_right
	/// stays set until OnAndroidMouseRightUp.
	/// </summary>
	public virtual System.Collections.IEnumerator OnAndroidMouseRightDown(string _result)
	{
		s_android_mouse_right_down = true;
		s_android_mouse_right = true;
		yield return null;
		s_android_mouse_right_down = false;
	}

	/// <summary>
	/// Clears both flags, including the edge flag in case release arrives before the coroutine
	/// resumes.
	/// </summary>
	public virtual void OnAndroidMouseRightUp(string _result)
	{
		s_android_mouse_right = false;
		s_android_mouse_right_down = false;
	}

	/// <summary>
	/// Same one-frame pulse as the right-mouse handler; GetAcceptKey and GetBombKey read it.
	/// </summary>
	public virtual System.Collections.IEnumerator OnAndroidKeyEnterDown(string _result)
	{
		s_android_key_enter_down = true;
		yield return null;
		s_android_key_enter_down = false;
	}

	public static bool GetAcceptKey()
	{
		// Enter, keypad Enter and Space are checked first and do not depend on controller type.
		if (UnityEngine.Input.GetKeyDown(KeyCode.Return) || UnityEngine.Input.GetKeyDown(KeyCode.KeypadEnter) || UnityEngine.Input.GetKeyDown(KeyCode.Space))
		{
			return	true;
		}
		// An unconfirmed XBOX360 guess pressing generic slot 2 (JoystickButton0) is reclassified
		// as GENERIC and confirmed, and that press still counts as accept.
		if (s_controller_type == ControllerType.CT_XBOX360 && !s_controller_confirmed && UnityEngine.Input.GetKeyDown(s_special_weapon_keycode_android_generic[2]))
		{
			s_controller_type = ControllerType.CT_GENERIC;
			s_controller_confirmed = true;
			return	true;
		}
		// Otherwise slot 2 of the current controller's table or the Android Enter pulse accepts.
		return	GetGamePadKeyDown(2) || s_android_key_enter_down;
	}

	public static bool GetCancelKey()
	{
		return	UnityEngine.Input.GetKeyDown(KeyCode.Escape) || GetGamePadKeyDown(3);
	}

	/// <summary>
	/// Returns a key-down for slot _game_pad_key_type from the table matching s_controller_type;
	/// CT_NONE and any unlisted type fall through to false. Values outside 0 to 3 throw
	/// IndexOutOfRangeException for any matched type.
	/// </summary>
	public static bool GetGamePadKeyDown(int _game_pad_key_type)
	{
		if (s_controller_type != ControllerType.CT_GENERIC)
		{
			if (s_controller_type != ControllerType.CT_XBOX360)
			{
				if (s_controller_type != ControllerType.CT_PS3)
				{
					if (s_controller_type != ControllerType.CT_XPERIA)
					{
						if (s_controller_type == ControllerType.CT_MOGA)
						{
							return MogaController.GetKeyDown(s_special_weapon_keycode_android_moga[_game_pad_key_type]);
						}
					}
					else
					{
						return UnityEngine.Input.GetKeyDown(s_special_weapon_keycode_android_xperia[_game_pad_key_type]);
					}
				}
				else
				{
					return UnityEngine.Input.GetKeyDown(s_special_weapon_keycode_android_ps3[_game_pad_key_type]);
				}
			}
			else
			{
				return UnityEngine.Input.GetKeyDown(s_special_weapon_keycode_android_xbox360[_game_pad_key_type]);
			}
		}
		else
		{
			return UnityEngine.Input.GetKeyDown(s_special_weapon_keycode_android_generic[_game_pad_key_type]);
		}
		return false;
	}

	public static bool GetPauseControllerButton()
	{
		// Pause buttons differ per type; XPERIA and NONE have no pause button here.
		return	s_controller_type == ControllerType.CT_GENERIC && (UnityEngine.Input.GetKeyDown(KeyCode.JoystickButton8) || UnityEngine.Input.GetKeyDown(KeyCode.JoystickButton9)) || s_controller_type == ControllerType.CT_XBOX360 && UnityEngine.Input.GetKeyDown(KeyCode.JoystickButton11) || s_controller_type == ControllerType.CT_PS3 && (UnityEngine.Input.GetKeyDown(KeyCode.JoystickButton0) || UnityEngine.Input.GetKeyDown(KeyCode.JoystickButton3)) || s_controller_type == ControllerType.CT_MOGA && (MogaController.GetKeyDown(108) || MogaController.GetKeyDown(109));
	}

	public static bool GetBombKey()
	{
		// Returns true at once for Ctrl, Space, Return or the Android Enter pulse, so Space and
		// Return also satisfy GetAcceptKey in the same frame.
		if (!UnityEngine.Input.GetKeyDown(KeyCode.LeftControl) && !UnityEngine.Input.GetKeyDown(KeyCode.RightControl) && !UnityEngine.Input.GetKeyDown(KeyCode.Space) && !UnityEngine.Input.GetKeyDown(KeyCode.Return) && !s_android_key_enter_down)
		{
			if (s_controller_type == ControllerType.CT_GENERIC && (UnityEngine.Input.GetKeyDown(KeyCode.JoystickButton4) || UnityEngine.Input.GetKeyDown(KeyCode.JoystickButton5) || UnityEngine.Input.GetKeyDown(KeyCode.JoystickButton6) || UnityEngine.Input.GetKeyDown(KeyCode.JoystickButton7)))
			{
				return true;
			}
			// XBOX360 also fires on a trigger's rising edge, e.g. s_trigger_left 1 with prev 0;
			// holding the trigger returns false from the next UpdateState on.
			if (s_controller_type == ControllerType.CT_XBOX360 && (UnityEngine.Input.GetKeyDown(KeyCode.JoystickButton6) || UnityEngine.Input.GetKeyDown(KeyCode.JoystickButton7) || UnityEngine.Input.GetKeyDown(KeyCode.JoystickButton13) || UnityEngine.Input.GetKeyDown(KeyCode.JoystickButton14) || s_trigger_left != 0 && s_trigger_left_prev_state == 0 || s_trigger_right != 0 && s_trigger_right_prev_state == 0))
			{
				return true;
			}
			if (s_controller_type == ControllerType.CT_PS3 && (UnityEngine.Input.GetKeyDown(KeyCode.JoystickButton8) || UnityEngine.Input.GetKeyDown(KeyCode.JoystickButton9) || UnityEngine.Input.GetKeyDown(KeyCode.JoystickButton10) || UnityEngine.Input.GetKeyDown(KeyCode.JoystickButton11)))
			{
				return true;
			}
			// XPERIA uses the Shift keys as its bomb buttons.
			if (s_controller_type == ControllerType.CT_XPERIA && (UnityEngine.Input.GetKeyDown(KeyCode.LeftShift) || UnityEngine.Input.GetKeyDown(KeyCode.RightShift)))
			{
				return true;
			}
			if (s_controller_type == ControllerType.CT_MOGA && (MogaController.GetKeyDown(102) || MogaController.GetKeyDown(103) || MogaController.GetKeyDown(104) || MogaController.GetKeyDown(105)))
			{
				return true;
			}
			return false;
		}
		return true;
	}

	/// <summary>
	/// Maps weapon slots to iCade buttons C to F; other slot values return false. Relies on
	/// iCadeBinding.updateState, which UpdateState calls only when s_icade_enabled is set.
	/// </summary>
	public static bool GetSpecialWeaponKeyICade(eWeaponSlotInput _weapon_slot_input)
	{
		switch (_weapon_slot_input)
		{
		case eWeaponSlotInput.WSI_WEAPON_1_2:
		{
			return iCadeBinding.IsDownButtonC();
		}
		case eWeaponSlotInput.WSI_SHIELD:
		{
			return iCadeBinding.IsDownButtonD();
		}
		case eWeaponSlotInput.WSI_TIMEWARP:
		{
			return iCadeBinding.IsDownButtonE();
		}
		case eWeaponSlotInput.WSI_ROCKET:
		{
			return iCadeBinding.IsDownButtonF();
		}
		}
		return false;
	}

	public static bool GetSpecialWeaponKey(eWeaponSlotInput _weapon_slot_input)
	{
		// The length check short-circuits before either array lookup, so slot values of 4 or more
		// return false instead of throwing.
		return (int)_weapon_slot_input < s_special_weapon_input_name.Length && (UnityEngine.Input.GetButtonDown(s_special_weapon_input_name[(int)_weapon_slot_input]) || GetGamePadKeyDown((int)_weapon_slot_input));
	}

	public static bool GetSelectWeaponKey()
	{
		return	UnityEngine.Input.GetButton("swSelectKey");
	}

	public static bool GetSelectWeaponKeyDown()
	{
		return	UnityEngine.Input.GetButtonDown("swSelectKey");
	}

	/// <summary>
	/// Long-press detection: the press frame only records the time and returns false; while the
	/// button stays held with no touch, the first frame past 0.5 s returns true once and zeroes the
	/// time. Example: press at 10.0, still held at 10.6, returns true; releasing earlier clears the
	/// pending time.
	/// </summary>
	public static bool GetSelectWeaponMouseDown()
	{
		if (UnityEngine.Input.GetMouseButtonDown(0) && PlatformUtils.GetTouchFingerId() == -1)
		{
			s_left_mouse_down_time =	UnityEngine.Time.realtimeSinceStartup;
		}
		else
		{
			if (s_left_mouse_down_time != 0 && UnityEngine.Input.GetMouseButton(0) && PlatformUtils.GetTouchFingerId() == -1 && s_left_mouse_down_time + 0.5f < UnityEngine.Time.realtimeSinceStartup)
			{
				// Zeroing keeps the long press from firing again and lets GetSelectWeaponMouse
				// report the held state.
				s_left_mouse_down_time = 0;
				return	true;
			}
			if (UnityEngine.Input.GetMouseButtonUp(0))
			{
				s_left_mouse_down_time = 0;
			}
			else
			{
				// The Android right-button pulse counts only on frames where the left button is
				// neither pressed, long-pressed nor released.
				if (s_android_mouse_right_down)
				{
					return	true;
				}
			}
		}
		return	false;
	}

	public static bool GetSelectWeaponMouse()
	{
		// True while the left button is held with no pending long-press time and no touch, e.g.
		// after GetSelectWeaponMouseDown fired, or while the Android right button is held.
		return	s_left_mouse_down_time == 0 && UnityEngine.Input.GetMouseButton(0) && PlatformUtils.GetTouchFingerId() == -1 || s_android_mouse_right;
	}

	public static bool GetUpKey()
	{
		// Returns true and sets s_locked when a vertical slot first turns to 1 this update; the
		// assignment inside the ternary yields true.
		return	!s_locked && GetAnyVerticalAxisButton() == 1 ? (s_locked = true) : false;
	}

	public static bool GetDownKey()
	{
		return	!s_locked && GetAnyVerticalAxisButton() == -1 ? (s_locked = true) : false;
	}

	public static bool GetLeftKey()
	{
		return	!s_locked && GetAnyHorizontalAxisButton() == -1 ? (s_locked = true) : false;
	}

	public static bool GetRightKey()
	{
		return	!s_locked && GetAnyHorizontalAxisButton() == 1 ? (s_locked = true) : false;
	}

	/// <summary>
	/// Resets Unity's axes and all edge-tracking state so no stale press or held trigger fires
	/// after the call; also pushes the next periodic controller check one second out.
	/// </summary>
	public static void ClearState()
	{
		UnityEngine.Input.ResetInputAxes();
		s_locked = false;
		s_forced_game_pause = false;
		for (int i = 0; i < s_axis_cnt; i++)
		{
			s_axis_button_h_prev_state[i] = 0;
			s_axis_button_v_prev_state[i] = 0;
			s_axis_button_h[i] = 0;
			s_axis_button_v[i] = 0;
		}
		s_trigger_left = 0;
		s_trigger_left_prev_state = 0;
		s_trigger_right = 0;
		s_trigger_right_prev_state = 0;
		GUIMy.s_locked = false;
		s_last_mac_controller_check_time =	UnityEngine.Time.realtimeSinceStartup;
		s_left_mouse_down_time = 0;
		if (s_controller_type == ControllerType.CT_MOGA)
		{
			MogaController.ClearState();
		}
	}

	/// <summary>
	/// Must run once per frame before the Get*Key queries; it both releases s_locked and shifts
	/// current states into the prev arrays.
	/// </summary>
	public static void UpdateState()
	{
		s_locked = false;
		if (s_controller_type == ControllerType.CT_MOGA)
		{
			MogaController.UpdateState();
		}
		float _val = default(float);
		for (int i = 0; i < s_axis_cnt; i++)
		{
			s_axis_button_h_prev_state[i] = s_axis_button_h[i];
			s_axis_button_v_prev_state[i] = s_axis_button_v[i];
			_val = GetAxisRaw(i, AxisType.AT_VERTICAL);
			// Digitizes with a strict 0.5 threshold: -0.7 gives -1, 0.5 gives 0, 0.51 gives 1.
			if (!(Mathf.Abs(_val) <= 0.5f))
			{
				s_axis_button_v[i] = _val <= 0 ? -1 : 1;
			}
			else
			{
				s_axis_button_v[i] = 0;
			}
			_val = GetAxisRaw(i, AxisType.AT_HORIZONTAL);
			if (!(Mathf.Abs(_val) <= 0.5f))
			{
				s_axis_button_h[i] = _val <= 0 ? -1 : 1;
			}
			else
			{
				s_axis_button_h[i] = 0;
			}
			// The first non-zero axis triggers an immediate detection instead of waiting for the
			// one-second poll.
			if (!s_keys_or_gamepad && (s_axis_button_h[i] != 0 || s_axis_button_v[i] != 0))
			{
				s_keys_or_gamepad = true;
				DetectJoysticks();
			}
		}
		s_trigger_left_prev_state = s_trigger_left;
		s_trigger_right_prev_state = s_trigger_right;
		// Trigger axes use the same 0.5 threshold with the sign ignored.
		s_trigger_left = Mathf.Abs(UnityEngine.Input.GetAxisRaw("BombTriggerLeftNvidiaShield")) <= 0.5f ? 0 : 1;
		s_trigger_right = Mathf.Abs(UnityEngine.Input.GetAxisRaw("BombTriggerRightNvidiaShield")) <= 0.5f ? 0 : 1;
		// Polls controller connection roughly once per second of real time, unaffected by time
		// scale.
		if (UnityEngine.Time.realtimeSinceStartup - s_last_mac_controller_check_time > 1)
		{
			s_last_mac_controller_check_time =	UnityEngine.Time.realtimeSinceStartup;
			DetectJoysticks();
		}
		if (s_icade_enabled)
		{
			iCadeBinding.updateState();
		}
	}

	public static bool IsLandscapePrefered()
	{
		return	globals.IsSonyXperiaPlay() || globals.s_nvidia_shield || s_controller_type == ControllerType.CT_MOGA;
	}

	public static void DetectJoysticks()
	{
		// Detection is skipped entirely when globals.s_sony_xperia is set, leaving
		// s_controller_type as it is.
		if (globals.s_sony_xperia)
		{
			return;
		}
		if (MogaController.IsConnected())
		{
			if (s_controller_type != ControllerType.CT_MOGA)
			{
				s_controller_type = ControllerType.CT_MOGA;
				s_controller_confirmed = true;
				s_keys_or_gamepad = true;
				PlatformUtils.EnableScreenSaver(false);
			}
		}
		else
		{
			// Losing a MOGA forces a pause and falls through, so a remaining joystick can be
			// detected in the same call.
			if (s_controller_type == ControllerType.CT_MOGA)
			{
				s_forced_game_pause = true;
				s_controller_confirmed = false;
				s_controller_type = ControllerType.CT_NONE;
			}
			if (UnityEngine.Input.GetJoystickNames().Length != 0)
			{
				// Only a CT_NONE type is classified, from the first joystick name alone; once set,
				// the type stays until no joysticks remain. Unrecognized names stay an unconfirmed
				// XBOX360 guess that GetAcceptKey may correct.
				if (s_controller_type == ControllerType.CT_NONE)
				{
					s_keys_or_gamepad = true;
					s_controller_type = ControllerType.CT_XBOX360;
					string _lower_case_str =	UnityEngine.Input.GetJoystickNames()[0].ToLower();
					if (_lower_case_str.IndexOf("nvidia") != -1 || _lower_case_str.IndexOf("x-box") != -1 || _lower_case_str.IndexOf("xbox") != -1)
					{
						s_controller_type = ControllerType.CT_XBOX360;
						s_controller_confirmed = true;
					}
					else
					{
						if (_lower_case_str.IndexOf("playstation(r)3") != -1)
						{
							s_controller_type = ControllerType.CT_PS3;
							s_controller_confirmed = true;
						}
					}
				}
			}
			else
			{
				if (s_controller_type != ControllerType.CT_NONE)
				{
					s_controller_confirmed = false;
					s_controller_type = ControllerType.CT_NONE;
				}
			}
		}
	}

	public static bool IsScreenSaverEnabled()
	{
		return	s_controller_type != ControllerType.CT_MOGA;
	}

	/// <summary>
	/// Returns the direction of the first slot, in index order, that is non-zero and differs from
	/// its previous value, so a held direction is reported once. Example: prev 0 and current -1
	/// gives -1; prev -1 and current -1 gives 0.
	/// </summary>
	public static int GetAnyHorizontalAxisButton()
	{
		int i = 0;
		for (; i < s_axis_cnt; i++)
		{
			if (s_axis_button_h[i] != 0 && s_axis_button_h_prev_state[i] != s_axis_button_h[i])
			{
				return	s_axis_button_h[i];
			}
		}
		return	0;
	}

	public static int GetAnyVerticalAxisButton()
	{
		int i = 0;
		for (; i < s_axis_cnt; i++)
		{
			if (s_axis_button_v[i] != 0 && s_axis_button_v_prev_state[i] != s_axis_button_v[i])
			{
				return	s_axis_button_v[i];
			}
		}
		return	0;
	}

	/// <summary>
	/// Returns the slot value with the largest magnitude; ties keep the lower index. Example: slots
	/// 0.2, -0.9, 0.9, 0 give -0.9.
	/// </summary>
	public static float GetVerticalAxisRaw()
	{
		float _val = 0;
		for (int i = 0; i < s_axis_cnt; i++)
		{
			float _val2 =	GetAxisRaw(i, AxisType.AT_VERTICAL);
			if (!(Mathf.Abs(_val2) <= Mathf.Abs(_val)))
			{
				_val = _val2;
			}
		}
		return	_val;
	}

	public static float GetHorizontalAxisRaw()
	{
		float _val = 0;
		for (int i = 0; i < s_axis_cnt; i++)
		{
			float _val2 =	GetAxisRaw(i, AxisType.AT_HORIZONTAL);
			if (!(Mathf.Abs(_val2) <= Mathf.Abs(_val)))
			{
				_val = _val2;
			}
		}
		return	_val;
	}

	public static bool GetGuiTabLeftKey()
	{
		if (!s_locked)
		{
			// GetLeftKey already sets s_locked when it succeeds; the XBOX360 JoystickButton6 path
			// is locked here.
			if (GetLeftKey() || s_controller_type == ControllerType.CT_XBOX360 && UnityEngine.Input.GetKeyDown(KeyCode.JoystickButton6))
			{
				s_locked = true;
				return	true;
			}
		}
		return	false;
	}

	public static bool GetGuiTabRightKey()
	{
		if (!s_locked)
		{
			if (GetRightKey() || s_controller_type == ControllerType.CT_XBOX360 && UnityEngine.Input.GetKeyDown(KeyCode.JoystickButton7))
			{
				s_locked = true;
				return	true;
			}
		}
		return	false;
	}

	/// <summary>
	/// True for XBOX360, MOGA, PS3 or XPERIA.
	/// </summary>
	public static bool HasButtonIcon()
	{
		bool _result = HasXBoxIcons();
		if (!_result)
		{
			_result =	s_controller_type == ControllerType.CT_PS3;
		}
		if (!_result)
		{
			_result =	s_controller_type == ControllerType.CT_XPERIA;
		}
		return	_result;
	}

	public static bool HasXBoxIcons()
	{
		bool _result = s_controller_type == ControllerType.CT_XBOX360;
		if (!_result)
		{
			_result =	s_controller_type == ControllerType.CT_MOGA;
		}
		return	_result;
	}

	/// <summary>
	/// Each controller type overrides certain slots: PS3 slot 2 from buttons 4 to 7, XBOX360 slots
	/// 2 and 3 from Nvidia Shield axes, MOGA slots 1 to 3 from MogaController, otherwise slots 0 to
	/// 2 from s_axis_name_h/v; slot 3 of other types returns 0.
	/// </summary>
	public static float GetAxisRaw(int _axis_ix, AxisType _axis_type)
	{
		float _result = 0;
		// On an Nvidia Shield held in portrait the requested axis is swapped, and the sign fix
		// below tests the swapped type.
		if (globals.s_nvidia_shield && (UnityEngine.Screen.orientation == ScreenOrientation.PortraitUpsideDown || UnityEngine.Screen.orientation == ScreenOrientation.Portrait))
		{
			_axis_type = _axis_type == AxisType.AT_HORIZONTAL ? AxisType.AT_VERTICAL : AxisType.AT_HORIZONTAL;
		}
		if (s_controller_type == ControllerType.CT_PS3 && _axis_ix == 2)
		{
			if (_axis_type == AxisType.AT_HORIZONTAL)
			{
				if (UnityEngine.Input.GetKey(KeyCode.JoystickButton5))
				{
					_result =	1;
				}
				else
				{
					if (UnityEngine.Input.GetKey(KeyCode.JoystickButton7))
					{
						_result =	-1;
					}
				}
			}
			else
			{
				if (UnityEngine.Input.GetKey(KeyCode.JoystickButton4))
				{
					_result =	1;
				}
				else
				{
					if (UnityEngine.Input.GetKey(KeyCode.JoystickButton6))
					{
						_result =	-1;
					}
				}
			}
		}
		else
		{
			if (s_controller_type == ControllerType.CT_XBOX360 && _axis_ix == 3)
			{
				_result =	UnityEngine.Input.GetAxisRaw(_axis_type == AxisType.AT_HORIZONTAL ? "HorizontalDPadNvidiaShield" : "VerticalDPadNvidiaShield");
			}
			else
			{
				if (s_controller_type == ControllerType.CT_XBOX360 && _axis_ix == 2)
				{
					_result =	UnityEngine.Input.GetAxisRaw(_axis_type == AxisType.AT_HORIZONTAL ? "HorizontalJoystickNvidiaShield" : "VerticalJoystickNvidiaShield");
				}
				else
				{
					if (s_controller_type == ControllerType.CT_MOGA && _axis_ix == 1)
					{
						if (_axis_type == AxisType.AT_HORIZONTAL)
						{
							_result =	MogaController.GetAxisValue(0);
						}
						else
						{
							_result =	-MogaController.GetAxisValue(1);
						}
					}
					else
					{
						if (s_controller_type == ControllerType.CT_MOGA && _axis_ix == 3)
						{
							if (_axis_type == AxisType.AT_HORIZONTAL)
							{
								_result =	MogaController.GetAxisValue(11);
							}
							else
							{
								_result =	-MogaController.GetAxisValue(14);
							}
						}
						else
						{
							if (s_controller_type ==	ControllerType.CT_MOGA && _axis_ix == 2)
							{
								if (_axis_type == AxisType.AT_HORIZONTAL)
								{
									if (MogaController.GetKey(21))
									{
										_result =	-1;
									}
									else
									{
										if (MogaController.GetKey(22))
										{
											_result =	1;
										}
									}
								}
								else
								{
									if (MogaController.GetKey(19))
									{
										_result =	1;
									}
									else
									{
										if (MogaController.GetKey(20))
										{
											_result =	-1;
										}
									}
								}
							}
							else
							{
								if (_axis_ix <= 2)
								{
									_result =	UnityEngine.Input.GetAxisRaw(_axis_type == AxisType.AT_HORIZONTAL ? s_axis_name_h[_axis_ix] : s_axis_name_v[_axis_ix]);
								}
							}
						}
					}
				}
			}
		}
		// In portrait a requested vertical, read from the horizontal axis, is negated, and
		// upside-down flips every value again. Example: Portrait, vertical requested, horizontal
		// stick 0.8 gives -0.8; PortraitUpsideDown gives 0.8.
		if (globals.s_nvidia_shield && (UnityEngine.Screen.orientation == ScreenOrientation.PortraitUpsideDown || UnityEngine.Screen.orientation == ScreenOrientation.Portrait))
		{
			if (_axis_type == AxisType.AT_HORIZONTAL)
			{
				_result =	-_result;
			}
			if (UnityEngine.Screen.orientation == ScreenOrientation.PortraitUpsideDown)
			{
				_result =	-_result;
			}
		}
		return	_result;
	}
}
