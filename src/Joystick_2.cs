/*
 * Virtual on-screen stick driven by a single touch: the knob texture appears where a touch starts,
 * follows that finger within a circle, and UpdateInternal turns its offset into position with a
 * dead zone. InitJoystick scales both textures and calls CalcBoundaries, which derives the centre,
 * half-size offset and radius that later steps use, so it must run before UpdateInternal.
 */
using System;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(GUITexture))]
public class Joystick_2 : MonoBehaviour
{
	public Vector2 position;

	public Vector2 deadZone;

	public bool normalize;

	public int tapCount;

	public GUITexture gui_texture;

	public GUITexture gui_texture_outline;

	[NonSerialized]
	private static float tapTimeDelta = 0.3f;

	/// <summary>
	/// -1 means no finger is tracked; the next touch re-centres the stick.
	/// </summary>
	private int lastFingerId;

	private float tapTimeWindow;

	private Rect defaultRect;

	private Vector2 guiTouchOffset;

	private Vector2 guiCenter;

	/// <summary>
	/// Maximum knob travel in pixels, set by CalcBoundaries to 1.5 times half the knob width.
	/// </summary>
	private float joy_radius;

    public Joystick_2()
	{
		deadZone = Vector2.zero;
		normalize = true;
		lastFingerId = -1;
		joy_radius = 10f;
	}

	public virtual void InitJoystick()
	{
		// Scale factor is screen height over 1024, times 1.5 on iPhone or 1.25 elsewhere. Example:
		// height 768 on a non-iPhone gives 0.9375, so a 128-pixel knob becomes 120.
		float _screen_size_mult = PlatformUtils.GetScreenHeight() / 1024f;
		if (PlatformUtils.IsIPhone())
		{
			_screen_size_mult *=	1.5f;
		}
		else
		{
			_screen_size_mult *=	1.25f;
		}
		float _val = gui_texture.pixelInset.width * _screen_size_mult;
		Rect _rc = gui_texture.pixelInset;
		_rc.width =	_val;
		gui_texture.pixelInset =	_rc;
		_val =	gui_texture.pixelInset.height * _screen_size_mult;
		Rect _rc2 = gui_texture.pixelInset;
		_rc2.height =	_val;
		gui_texture.pixelInset =	_rc2;
		_val =	gui_texture_outline.pixelInset.width * _screen_size_mult;
		Rect _rc3 =	gui_texture_outline.pixelInset;
		_rc3.width =	_val;
		gui_texture_outline.pixelInset =	_rc3;
		_val =	gui_texture_outline.pixelInset.height * _screen_size_mult;
		Rect _rc4 = gui_texture_outline.pixelInset;
		_rc4.height =	_val;
		gui_texture_outline.pixelInset =	_rc4;
		CalcBoundaries();
	}

	public virtual void CalcBoundaries()
	{
		defaultRect =	gui_texture.pixelInset;
		guiTouchOffset.x =	defaultRect.width * 0.5f;
		guiTouchOffset.y =	defaultRect.height * 0.5f;
		joy_radius =	guiTouchOffset.x * 1.5f;
		// The centre comes from the knob's current inset, so calling this after moving the knob
		// re-centres the stick there.
		guiCenter.x =	defaultRect.x + guiTouchOffset.x;
		guiCenter.y =	defaultRect.y + guiTouchOffset.y;
		float _p = guiCenter.x - gui_texture_outline.pixelInset.width * 0.5f;
		Rect _rc = gui_texture_outline.pixelInset;
		_rc.x =	_p;
		gui_texture_outline.pixelInset =	_rc;
		_p =	guiCenter.y - gui_texture_outline.pixelInset.height * 0.5f;
		Rect _rc2 = gui_texture_outline.pixelInset;
		_rc2.y =	_p;
		gui_texture_outline.pixelInset =	_rc2;
	}

	public virtual void SetPositionFromTouch(Vector2 _touch_pos)
	{
		gui_texture.enabled =		true;
		gui_texture_outline.enabled =	true;
		float _val = _touch_pos.x - guiTouchOffset.x;
		Rect _rc = gui_texture.pixelInset;
		_rc.x =	_val;
		gui_texture.pixelInset =	_rc;
		_val =	_touch_pos.y - guiTouchOffset.y;
		Rect _rc3 = gui_texture.pixelInset;
		_rc3.y =	_val;
		gui_texture.pixelInset =	_rc3;
		CalcBoundaries();
		ResetInternal();
	}

	public virtual void ResetInternal()
	{
		// Snaps the knob back to the rect captured by the last CalcBoundaries.
		gui_texture.pixelInset =	defaultRect;
		lastFingerId =	-1;
	}

	public virtual void UpdateInternal()
	{
		int _finger_id =	PlatformUtils.GetTouchFingerId();
		if (_finger_id == -1)
		{
			gui_texture.enabled =		false;
			gui_texture_outline.enabled =	false;
			ResetInternal();
		}
		else
		{
			Vector2 _pos_raw =	PlatformUtils.GetMovingTouchPos();
			Vector2 _pos = _pos_raw - guiTouchOffset;
			if (lastFingerId == -1)
			{
				// A new touch moves the whole stick under the finger before the hit test, so the
				// test then passes at the centre.
				SetPositionFromTouch(_pos_raw);
			}
			if (gui_texture.HitTest(_pos_raw))
			{
				if (lastFingerId == -1 || lastFingerId != _finger_id)
				{
					lastFingerId =	_finger_id;
				}
			}
			if (lastFingerId == _finger_id)
			{
				// Offset of the touch from the centre, clamped to the circle when beyond the
				// radius. Example: a 64-pixel knob gives radius 48, so a touch 100 pixels right
				// sets a knob offset of 48 and position.x 1.
				Vector2 _finger_distance = _pos - guiCenter + guiTouchOffset;
				if (!(_finger_distance.sqrMagnitude <= joy_radius * joy_radius))
				{
					_finger_distance /=	_finger_distance.magnitude;
					_pos =	guiCenter - guiTouchOffset + _finger_distance * joy_radius;
				}
				float _val = _pos.x;
				Rect _rc = gui_texture.pixelInset;
				_rc.x =	_val;
				gui_texture.pixelInset =	_rc;
				_val =	_pos.y;
				Rect _rc3 = gui_texture.pixelInset;
				_rc3.y =	_val;
				gui_texture.pixelInset =	_rc3;
			}
			else
			{
				ResetInternal();
			}
		}
		position.x =	(gui_texture.pixelInset.x + guiTouchOffset.x - guiCenter.x) / joy_radius;
		position.y =	(gui_texture.pixelInset.y + guiTouchOffset.y - guiCenter.y) / joy_radius;
		float _at_x =	Mathf.Abs(position.x);
		float _at_y =	Mathf.Abs(position.y);
		// Values below the dead zone become 0; with normalize on, the rest are rescaled to start
		// at 0. Example: deadZone.x 0.2 and position.x 0.6 give 0.5.
		if (!(_at_x >= deadZone.x))
		{
			position.x =	0;
		}
		else
		{
			if (normalize)
			{
				position.x =	Mathf.Sign(position.x) * (_at_x - deadZone.x) / (1 - deadZone.x);
			}
		}
		if (!(_at_y >= deadZone.y))
		{
			position.y =	0;
		}
		else
		{
			if (normalize)
			{
				position.y =	Mathf.Sign(position.y) * (_at_y - deadZone.y) / (1 - deadZone.y);
			}
		}
	}
}
