// Stands in for the device and the person using it: the host's side of input and GUI (the state lives in
// Input.cs and GUI.cs). Points are GUI points: top left 0,0.
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class EngineHost
	{
		// What the last frame's Repaint pass drew.
		public static IReadOnlyList<GUIRecord> LastGUI
		{
			get { return GUI.s_last; }
		}

		// Next frame the finger (and mouse button 0) goes down at the point; the frame after it comes up there
		// and the GUI gets the click. Taps and drags queue one after another.
		public static void QueueTap(Vector2 guiPoint)
		{
			Input.s_steps.Enqueue(new Input.Step { phase = TouchPhase.Began, point = guiPoint });
			Input.s_steps.Enqueue(new Input.Step { phase = TouchPhase.Ended, point = guiPoint, click = true });
		}

		// The finger goes down at from, moves to to in even steps over the given frames, and comes up there
		// the frame after.
		public static void QueueDrag(Vector2 from, Vector2 to, int frames)
		{
			Input.s_steps.Enqueue(new Input.Step { phase = TouchPhase.Began, point = from });
			for (int i = 1; i <= frames; i++)
				Input.s_steps.Enqueue(new Input.Step { phase = TouchPhase.Moved, point = from + (to - from) * ((float)i / frames) });
			Input.s_steps.Enqueue(new Input.Step { phase = TouchPhase.Ended, point = to });
		}

		public static void HoldKey(KeyCode key, int frames)
		{
			Input.s_keyFrames[key] = frames;
		}

		public static void SetAcceleration(Vector3 a, int frames)
		{
			Input.s_tilt = a;
			Input.s_tiltFrames = frames;
		}

		// The text goes into the next TextField drawn and into an open on-screen keyboard, which then closes.
		public static void TypeText(string text)
		{
			GUI.s_typed = text;
			TouchScreenKeyboard k = TouchScreenKeyboard.s_open;
			if (k == null)
				return;
			k.text = text;
			k.active = false;
			TouchScreenKeyboard.s_open = null;
		}

		// Forgets all input and GUI state; EngineHost.Reset calls it.
		internal static void ResetInput()
		{
			Input.ResetAll();
			GUI.ResetAll();
		}
	}
}
