// Stands in for the engine's input devices (Input, Touch, KeyCode, DeviceOrientation, TouchScreenKeyboard).
// There are no devices: the host queues keys, taps, drags, tilt, axes and text (EngineHost.Input.cs), and
// BeginFrameInternal turns them into the state this frame reads. Screen points have y up.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		Tab, Return, Escape, Space, Pause, Menu, KeypadEnter,
		UpArrow, DownArrow, RightArrow, LeftArrow, LeftShift, RightShift, LeftControl, RightControl,
		Alpha1, Alpha2, Alpha3, Alpha4,
		JoystickButton0, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4,
		JoystickButton5, JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9,
		JoystickButton10, JoystickButton11, JoystickButton12, JoystickButton13, JoystickButton14,
		JoystickButton15, JoystickButton16, JoystickButton17, JoystickButton18, JoystickButton19,
	}

	public enum DeviceOrientation { Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight }

	public enum TouchPhase { Began, Moved, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	// An on-screen keyboard: it stays active until the host types text, which becomes its text.
	public class TouchScreenKeyboard
	{
		internal static TouchScreenKeyboard s_open;

		public string text { get; set; }
		public bool active { get; set; }

		public static TouchScreenKeyboard Open(string text)
		{
			s_open = new TouchScreenKeyboard { text = text, active = true };
			return s_open;
		}
	}

	public static class Input
	{
		// One frame of the queued finger (and mouse button 0): its phase and GUI point, and whether the frame
		// also runs a GUI click pass there.
		internal struct Step
		{
			public TouchPhase phase;
			public Vector2 point;
			public bool click;
		}

		// What the host has set: frames left for each held key and the tilt.
		internal static readonly Dictionary<KeyCode, int> s_keyFrames = new Dictionary<KeyCode, int>();
		internal static readonly Queue<Step> s_steps = new Queue<Step>();
		internal static Vector3 s_tilt;
		internal static int s_tiltFrames;

		// The frame's state.
		static HashSet<KeyCode> s_held = new HashSet<KeyCode>(), s_heldBefore = new HashSet<KeyCode>();
		static bool s_mouseHeld, s_mouseDown, s_mouseUp, s_reset;
		static Vector3 s_mouse;
		static Touch[] s_touches = new Touch[0];

		internal static void ResetAll()
		{
			s_keyFrames.Clear();
			s_steps.Clear();
			s_tilt = Vector3.zero;
			s_tiltFrames = 0;
			s_held.Clear();
			s_heldBefore.Clear();
			s_mouseHeld = s_mouseDown = s_mouseUp = s_reset = false;
			s_mouse = Vector3.zero;
			s_touches = new Touch[0];
			TouchScreenKeyboard.s_open = null;
		}

		internal static void BeginFrameInternal()
		{
			s_reset = false;
			s_heldBefore = s_held;
			s_held = new HashSet<KeyCode>(s_keyFrames.Keys);
			s_mouseDown = s_mouseUp = false;
			s_touches = new Touch[0];
			if (s_steps.Count == 0)
				return;
			Step step = s_steps.Dequeue();
			Vector2 at = new Vector2(step.point.x, Screen.height - step.point.y);
			// A desktop has a mouse and no touch screen.
			if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
				s_touches = new[] { new Touch { position = at, phase = step.phase } };
			s_mouse = new Vector3(at.x, at.y, 0);
			s_mouseDown = step.phase == TouchPhase.Began;
			s_mouseUp = step.phase == TouchPhase.Ended;
			s_mouseHeld = !s_mouseUp;
			if (step.click)
				GUI.s_click = step.point;
		}

		// The frame is over: every hold has one frame less.
		internal static void EndFrameInternal()
		{
			foreach (KeyCode k in new List<KeyCode>(s_keyFrames.Keys))
				if (--s_keyFrames[k] <= 0)
					s_keyFrames.Remove(k);
			if (s_tiltFrames > 0 && --s_tiltFrames == 0)
				s_tilt = Vector3.zero;
		}

		public static bool GetKey(KeyCode key)
		{
			return !s_reset && s_held.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return GetKey(key) && !s_heldBefore.Contains(key);
		}

		// Mouse buttons count as keys here, as on the engine.
		public static bool anyKey
		{
			get { return !s_reset && (s_held.Count > 0 || s_mouseHeld); }
		}

		public static bool anyKeyDown
		{
			get
			{
				if (s_reset)
					return false;
				foreach (KeyCode k in s_held)
					if (!s_heldBefore.Contains(k))
						return true;
				return s_mouseDown;
			}
		}

		public static Vector3 mousePosition
		{
			get { return s_mouse; }
		}

		public static bool GetMouseButton(int button)
		{
			return button == 0 && s_mouseHeld;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && s_mouseDown;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && s_mouseUp;
		}

		public static Touch[] touches
		{
			get { return (Touch[])s_touches.Clone(); }
		}

		public static Vector3 acceleration
		{
			get { return s_tilt; }
		}

		// The device is held upright.
		public static DeviceOrientation deviceOrientation
		{
			get { return DeviceOrientation.Portrait; }
		}

		// The game's own buttons, as its input settings bind them to keys: a special weapon each, and the weapon
		// selection.
		static readonly Dictionary<string, KeyCode> s_buttonKeys = new Dictionary<string, KeyCode> {
			{ "swTimewarp2", KeyCode.Alpha1 }, { "swRockets2", KeyCode.Alpha2 }, { "swLighting2", KeyCode.Alpha3 },
			{ "swShield2", KeyCode.Alpha4 }, { "swSelectKey", KeyCode.Tab } };

		// "Horizontal" and "Vertical" follow the arrow keys, and the game's buttons their keys; other axes are at
		// rest. There is no smoothing, so GetAxis and GetAxisRaw agree.
		public static float GetAxisRaw(string axisName)
		{
			if (s_reset)
				return 0;
			KeyCode key;
			if (s_buttonKeys.TryGetValue(axisName, out key))
				return GetKey(key) ? 1 : 0;
			if (axisName == "Horizontal")
				return (GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) ? 1 : 0);
			if (axisName == "Vertical")
				return (GetKey(KeyCode.UpArrow) ? 1 : 0) - (GetKey(KeyCode.DownArrow) ? 1 : 0);
			return 0;
		}

		public static float GetAxis(string axisName)
		{
			return GetAxisRaw(axisName);
		}

		// A virtual button is pressed while its key is held.
		public static bool GetButton(string buttonName)
		{
			return GetAxisRaw(buttonName) != 0;
		}

		public static bool GetButtonDown(string buttonName)
		{
			KeyCode key;
			bool before = s_buttonKeys.TryGetValue(buttonName, out key) && s_heldBefore.Contains(key);
			return GetButton(buttonName) && !before;
		}

		public static string[] GetJoystickNames()
		{
			return new string[0];
		}

		// Keys, buttons and axes read as released for the rest of the frame.
		public static void ResetInputAxes()
		{
			s_reset = true;
		}
	}
}
