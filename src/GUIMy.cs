/*
 * Wraps Unity immediate-mode GUI calls with keyboard and gamepad focus navigation, localized text,
 * per-language content offsets and platform-specific texture loading. Each instance Button call in
 * a GUI pass takes the next index in m_button_ix, so buttons must be drawn between BeginKeys and
 * EndKeys, which then moves and clamps m_focus_ix. Any accept, cancel or direction key that is
 * consumed starts LockKeys, which sets the shared static s_locked for two frames so one press is
 * not taken by several widgets or passes. The static helpers draw labels, boxes and outlines, pick
 * textures through a folder fallback chain, draw a software cursor and derive the screen's aspect
 * scale.
 */
using System.Collections;
using UnityEngine;
using UnityScript;

[System.Serializable]
public class GUIMy : MonoBehaviour
{
	/// <summary>
	/// Index of the focused button among this pass's instance Button calls; set by a mouse click or
	/// InitFocus and moved by EndKeys.
	/// </summary>
	private int m_focus_ix = 0;
	/// <summary>
	/// Counts instance Button calls since BeginKeys while keys are active; after a full pass it
	/// equals the number of navigable buttons.
	/// </summary>
	private int m_button_ix = 0;
	/// <summary>
	/// Selects left/right (true) or up/down (false) as the keys EndKeys uses to move focus.
	/// </summary>
	private bool m_is_horizontal;

	/// <summary>
	/// Shared by every GUIMy instance: while true, the key-reading methods return false and EndKeys
	/// does nothing.
	/// </summary>
	[System.NonSerialized]
	public static bool s_locked = false;

	/// <summary>
	/// Aspect ratio relative to 16:9, set by UpdateByScreenResolution; a 4:3 screen gives 1.333 /
	/// 1.778 = 0.75.
	/// </summary>
	[System.NonSerialized]
	public static float s_wide_scale = 1f;

	[System.NonSerialized]
	public static float s_aspect_ratio = 16f / 9f;

	/// <summary>
	/// Filled lazily by RenderCursor from the "icon_cursor" style's background.
	/// </summary>
	[System.NonSerialized]
	private static Texture s_cursor_texture;
	[System.NonSerialized]
	private static bool s_cursor_visible;

	/// <summary>
	/// Focus highlighting and key navigation are active on standalone builds or when InputMy
	/// reports keys or a gamepad.
	/// </summary>
	public static bool HasKeys()
	{
		return PlatformUtils.IsStandalone() || InputMy.s_keys_or_gamepad;
	}

	public virtual void Awake()
	{
		// Coroutines stop with their MonoBehaviour, so a LockKeys that never resumed could leave
		// the static lock set; clearing it here keeps keys usable.
		s_locked = false;
	}

	public virtual bool Button(
		Rect _rect,
		string _text)
	{
		return Button(_rect, _text, "button");
	}

	/// <summary>
	/// In key mode the focused button uses the style name plus "_focused", so each style used here
	/// needs that variant in the skin.
	/// </summary>
	public virtual bool Button(Rect _rect, string _text, string style_name)
	{
		bool click = false;
		if (HasKeys() && GUI.enabled)
		{
			if (m_button_ix == m_focus_ix) style_name += "_focused";
		}
		// The string converts to the skin's named style and the constructor copies it, so the
		// offset changes below touch only this copy.
		GUIStyle gui_style = new GUIStyle(style_name);

		if (globals.s_chinese_version)
		{
			_text = TextsLibrary.LocalizeText(_text);
			// With s_chinese_version, localized text of odd length is shifted 16 px left;
			// landscape "_small" styles are also moved 4 px down.
			if (_text.Length % 2 != 0)
			{
				float offset_x = -16f;
				Vector2 offset = gui_style.contentOffset;
				offset.x = offset_x;
				gui_style.contentOffset = offset;
			}
			if (PlatformUtils.IsLandscape() && gui_style.name.IndexOf("_small") != -1)
			{
				float offset_y = 4f;
				Vector2 offset = gui_style.contentOffset;
				offset.y = offset_y;
				gui_style.contentOffset = offset;
			}
		}

		if (HasKeys() && GUI.enabled)
		{
			// Read before GUI.Button, because a click moves focus to this button.
			bool focused = m_button_ix == m_focus_ix;
			click = GUI.Button(_rect, _text, gui_style);
			if (click) m_focus_ix = m_button_ix;
			else click = focused && GetAcceptKeyDown() ? true : false;
			// Indices advance only in key mode; EndKeys clamps focus to the count gathered here.
			++m_button_ix;
		}
		else
		{
			click = GUI.Button(_rect, _text, gui_style);
		}

		// restore style
		if (globals.s_chinese_version)
		{
			float offset_x = 0;
			Vector2 offset = gui_style.contentOffset;
			offset.x = offset_x;
			gui_style.contentOffset = offset;

			float offset_y = 0;
			offset = gui_style.contentOffset;
			offset.y = offset_y;
			gui_style.contentOffset = offset;
		}

		return click;
	}

	public virtual bool Button(Rect _rect, GUIContent _content)
	{
		bool click = false;
		// This GUIContent overload skips localization and offsets and always uses "button" or
		// "button_focused".
		GUIStyle gui_style = new GUIStyle(HasKeys() && GUI.enabled && m_button_ix == m_focus_ix ? "button_focused" : "button");

		if (HasKeys() && GUI.enabled)
		{
			bool focused = m_button_ix == m_focus_ix;
			click = GUI.Button(_rect, _content, gui_style);
			if (click) m_focus_ix = m_button_ix;
			else click = focused && GetAcceptKeyDown() ? true : false;
			++m_button_ix;
		}
		else
		{
			click = GUI.Button(_rect, _content, gui_style);
		}

		// restore style
		if (globals.s_chinese_version)
		{
			float offset_x = 0;
			Vector2 offset = gui_style.contentOffset;
			offset.x = offset_x;
			gui_style.contentOffset = offset;

			float offset_y = 0;
			offset = gui_style.contentOffset;
			offset.y = offset_y;
			gui_style.contentOffset = offset;
		}

		return click;
	}

	/// <summary>
	/// Caller supplies the focus flag; this static overload neither uses the index counter nor
	/// reads the accept key, so it returns true only for a real click.
	/// </summary>
	public static bool Button(
		Rect _rect,
		string _text,
		string style_name,
		bool _focused)
	{
		bool click = false;
		if (GUI.enabled)
		{
			if (_focused) style_name += "_focused";
		}
		GUIStyle gui_style = new GUIStyle(style_name);

		if (globals.s_chinese_version)
		{
			_text = TextsLibrary.LocalizeText(_text);
			if (_text.Length % 2 != 0)
			{
				float offset_x = -16f;
				Vector2 offset = gui_style.contentOffset;
				offset.x = offset_x;
				gui_style.contentOffset = offset;
			}
			if (PlatformUtils.IsLandscape() && gui_style.name.IndexOf("_small") != -1)
			{
				float offset_y = 4f;
				Vector2 offset = gui_style.contentOffset;
				offset.y = offset_y;
				gui_style.contentOffset = offset;
			}
		}

		click = GUI.Button(_rect, _text, gui_style);

		// restore style
		if (globals.s_chinese_version)
		{
			float offset_x = 0;
			Vector2 offset = gui_style.contentOffset;
			offset.x = offset_x;
			gui_style.contentOffset = offset;

			float offset_y = 0;
			offset = gui_style.contentOffset;
			offset.y = offset_y;
			gui_style.contentOffset = offset;
		}

		return click;
	}

	public virtual bool ButtonAccept(
		Rect _rect,
		string _text)
	{
		return ButtonAccept(_rect, _text, "button");
	}

	public virtual bool ButtonAccept(
		Rect _rect,
		string _text,
		string style_name)
	{
		if (globals.s_chinese_version) _text = TextsLibrary.LocalizeText(_text);
		bool click = false;

		GUIStyle gui_style = new GUIStyle(style_name);
		GUIStyle icon_style;
		if (InputMy.s_controller_type == ControllerType.CT_XPERIA ||
			InputMy.s_controller_type == ControllerType.CT_PS3)
		{
			// For XPERIA/PS3 controllers with s_chinese_version, text up to 3 characters uses the
			// "_offset" icon and a 16 px left shift; longer text uses "_offset2" and 32 px.
			icon_style = new GUIStyle(globals.s_chinese_version ?
				(_text.Length <= 3 ? "icon_zeus_accept_offset" : "icon_zeus_accept_offset2") :
				"icon_zeus_accept");
			if (globals.s_chinese_version)
			{
				float offset_x = _text.Length <= 3 ? -16f : -32f;
				Vector2 offset = gui_style.contentOffset;
				offset.x = offset_x;
				gui_style.contentOffset = offset;
				if (PlatformUtils.IsLandscape() && gui_style.name.IndexOf("_small") != -1)
				{
					float offset_y = 4f;
					offset = gui_style.contentOffset;
					offset.y = offset_y;
					gui_style.contentOffset = offset;
				}
			}

			click = GUI.Button(_rect, new GUIContent(_text, icon_style.normal.background), gui_style);

			// restore style
			if (globals.s_chinese_version)
			{
				float offset_x = 0;
				Vector2 offset = gui_style.contentOffset;
				offset.x = offset_x;
				gui_style.contentOffset = offset;

				float offset_y = 0;
				offset = gui_style.contentOffset;
				offset.y = offset_y;
				gui_style.contentOffset = offset;
			}
		}
		else if (InputMy.HasXBoxIcons())
		{
			icon_style = new GUIStyle("icon_nvidia_shield_accept");
			click = GUI.Button(_rect, new GUIContent(_text, icon_style.normal.background), gui_style);
		}
		else
		{
			click = GUI.Button(_rect, _text, gui_style);
		}

		// Unlike Button, the accept key fires this regardless of focus; the lock makes the first
		// such button reached in the frame the one that returns true.
		if (!click && GUI.enabled) click = GetAcceptKeyDown();
		return click;
	}

	public virtual bool ButtonCancel(
		Rect _rect,
		string _text)
	{
		return ButtonCancel(_rect, _text, "button");
	}

	public virtual bool ButtonCancel(
		Rect _rect,
		string _text,
		string style_name)
	{
		if (globals.s_chinese_version) _text = TextsLibrary.LocalizeText(_text);
		bool click = false;

		GUIStyle gui_style = new GUIStyle(style_name);
		if (InputMy.s_controller_type == ControllerType.CT_XPERIA ||
			InputMy.s_controller_type == ControllerType.CT_PS3)
		{
			if (globals.s_chinese_version)
			{
				// Cancel uses a fixed 14 px left shift with a single offset icon, independent of
				// text length.
				float offset_x = -14f;
				Vector2 offset = gui_style.contentOffset;
				offset.x = offset_x;
				gui_style.contentOffset = offset;
				if (PlatformUtils.IsLandscape() && gui_style.name.IndexOf("_small") != -1)
				{
					float offset_y = 4f;
					offset = gui_style.contentOffset;
					offset.y = offset_y;
					gui_style.contentOffset = offset;
				}
			}

			GUIStyle icon_style = new GUIStyle(globals.s_chinese_version ?
				"icon_zeus_cancel_offset" : "icon_zeus_cancel");
			click = GUI.Button(_rect, new GUIContent(_text, icon_style.normal.background), gui_style);

			// restore style
			if (globals.s_chinese_version)
			{
				float offset_x = 0;
				Vector2 offset = gui_style.contentOffset;
				offset.x = offset_x;
				gui_style.contentOffset = offset;

				float offset_y = 0;
				offset = gui_style.contentOffset;
				offset.y = offset_y;
				gui_style.contentOffset = offset;
			}
		}
		else if (InputMy.HasXBoxIcons())
		{
			GUIStyle icon_style = new GUIStyle("icon_nvidia_shield_cancel");
			click = GUI.Button(_rect, new GUIContent(_text, icon_style.normal.background), gui_style);
		}
		else
		{
			click = GUI.Button(_rect, _text, gui_style);
		}

		if (!click && GUI.enabled) click = GetCancelKeyDown();
		return click;
	}

	/// <summary>
	/// Returns true once per press and then locks every key read for two frames.
	/// </summary>
	public virtual bool GetAcceptKeyDown()
	{
		if (!s_locked && InputMy.GetAcceptKey())
		{
			StartCoroutine(LockKeys());
			return true;
		}
		return false;
	}

	public virtual bool GetCancelKeyDown()
	{
		if (!s_locked && InputMy.GetCancelKey())
		{
			StartCoroutine(LockKeys());
			return true;
		}
		return false;
	}

	public virtual bool GetKeyDown(KeyCode _key_code)
	{
		if (!s_locked && Input.GetKeyDown(_key_code))
		{
			StartCoroutine(LockKeys());
			return true;
		}
		return false;
	}

	/// <summary>
	/// Must run before the pass's instance Button calls so indices restart at 0.
	/// </summary>
	public virtual void BeginKeys()
	{
		m_button_ix = 0;
	}

	public virtual void EndKeys()
	{
		// Returning while locked also skips the clamp, leaving focus as the last click or move set
		// it.
		if (s_locked || !HasKeys()) return;

		if ((m_is_horizontal && InputMy.GetLeftKey()) || (!m_is_horizontal && InputMy.GetUpKey()))
		{
			--m_focus_ix;
			StartCoroutine(LockKeys());
		}
		else if ((m_is_horizontal && InputMy.GetRightKey()) || (!m_is_horizontal && InputMy.GetDownKey()))
		{
			++m_focus_ix;
			StartCoroutine(LockKeys());
		}

		// Keeps focus within 0..count-1; with 5 buttons, pressing down at index 4 leaves it at 4.
		m_focus_ix = Mathf.Clamp(m_focus_ix, 0, m_button_ix - 1);
	}

	public virtual void InitFocus(int _focus_ix)
	{
		m_focus_ix = _focus_ix;
	}

	/// <summary>
	/// Stays set until the coroutine has resumed twice, about two frames, covering the several
	/// OnGUI events each frame so a held key is not read again.
	/// </summary>
	IEnumerator LockKeys()
	{
		s_locked = true;
		yield return null;
		yield return null;
		s_locked = false;
	}

	public virtual void SetHorizontal(bool _horizontal)
	{
		m_is_horizontal = _horizontal;
	}

	public static void Label(Rect _rect, string _text)
	{
		if (globals.s_chinese_version)
		{
			// Newlines become spaces before localization so the lookup uses single-line text.
			_text = _text.Replace("\n", " ");
			_text = TextsLibrary.LocalizeText(_text);
		}
		GUI.Label(_rect, _text);
	}

	public static void Label(Rect _rect, string _text, GUIStyle _gui_style)
	{
		if (globals.s_chinese_version)
		{
			_text = _text.Replace("\n", " ");
			_text = TextsLibrary.LocalizeText(_text);
		}
		GUI.Label(_rect, _text, _gui_style);
	}

	public static void Box(Rect _rect, string _text, GUIStyle _gui_style)
	{
		if (globals.s_chinese_version) _text = TextsLibrary.LocalizeText(_text);
		GUI.Box(_rect, _text, _gui_style);
	}

	/// <summary>
	/// Draws a 5 px outline from four styled strips; for x=10, width=100 the left strip spans 10–15
	/// and the right 105–110.
	/// </summary>
	public static void Rectangle(Rect _rect)
	{
		Rect thick_rect = _rect;

		// left
		thick_rect.xMax = _rect.xMin + 5;
		GUI.Box(thick_rect, string.Empty, new GUIStyle("rect_left"));

		// right
		thick_rect.xMin = _rect.xMax - 5;
		thick_rect.xMax = _rect.xMax;
		GUI.Box(thick_rect, string.Empty, new GUIStyle("rect_right"));

		// Restores the left edge so the top and bottom strips span the full width, since xMax is
		// already the rect's right edge.
		thick_rect.xMin = _rect.xMin;

		// top
		thick_rect.yMax = _rect.yMin + 5;
		GUI.Box(thick_rect, string.Empty, new GUIStyle("rect_top"));

		// bottom
		thick_rect.yMin = _rect.yMax - 5;
		thick_rect.yMax = _rect.yMax;
		GUI.Box(thick_rect, string.Empty, new GUIStyle("rect_bottom"));
	}

	public static void BoxColored(Rect _rect, Color _color)
	{
		// GUI.color tints "box_white"; the previous color is put back so later widgets are
		// unaffected.
		Color old_color = GUI.color;
		GUI.color = _color;
		GUI.Box(_rect, string.Empty, new GUIStyle("box_white"));
		GUI.color = old_color;
	}

	public static bool ButtonStatic(Rect _rect, string _text, string style_name)
	{
		GUIStyle gui_style = new GUIStyle(style_name);
		bool pressed;

		// Only the vertical landscape "_small" offset applies here; there is no focus styling and
		// no odd-length shift.
		if (globals.s_chinese_version)
		{
			_text = _text.Replace("\n", " ");
			_text = TextsLibrary.LocalizeText(_text);

			if (PlatformUtils.IsLandscape() && gui_style.name.IndexOf("_small") != -1)
			{
				float offset_y = 4f;
				Vector2 offset = gui_style.contentOffset;
				offset.y = offset_y;
				gui_style.contentOffset = offset;
			}
		}

		pressed = GUI.Button(_rect, _text, gui_style);

		// restore style
		if (globals.s_chinese_version)
		{
			float offset_y = 0;
			Vector2 offset = gui_style.contentOffset;
			offset.y = offset_y;
			gui_style.contentOffset = offset;
		}

		return pressed;
	}

	public static Texture LoadGUITexture(string _texture_name)
	{
		// Landscape tries the platform folder with a language subfolder, then without, then
		// "_GuiWide" with and without language; the Nvidia Shield and Moga folders have no
		// language subfolder. The result can be null.
		if (PlatformUtils.IsLandscape())
		{
			Texture2D texture;

			string language_path = globals.s_chinese_version ? "_CHN/" : "_ENG/";

			// load fat gui
			if (PlatformUtils.IsStandalone())
			{
				texture = (Texture2D)Resources.Load("_GuiMac/" + language_path + _texture_name, typeof(Texture2D));
				if (!texture) texture = (Texture2D)Resources.Load("_GuiMac/" + _texture_name, typeof(Texture2D));
			}
			else if (globals.s_sony_xperia)
			{
				texture = (Texture2D)Resources.Load("_GuiXperiaPlay/" + language_path + _texture_name, typeof(Texture2D));
				if (!texture) texture = (Texture2D)Resources.Load("_GuiXperiaPlay/" + _texture_name, typeof(Texture2D));
			}
			else if (globals.s_nvidia_shield)
			{
				texture = (Texture2D)Resources.Load("_GuiNvidiaShield/" + _texture_name, typeof(Texture2D));
			}
			else if (InputMy.s_controller_type == ControllerType.CT_MOGA)
			{
				if (MogaController.IsMogaPro())
					texture = (Texture2D)Resources.Load("_GuiMogaPro/" + _texture_name, typeof(Texture2D));
				else
					texture = (Texture2D)Resources.Load("_GuiMoga/" + _texture_name, typeof(Texture2D));
			}
			else texture = null;

			if (!texture) texture = (Texture2D)Resources.Load("_GuiWide/" + language_path + _texture_name, typeof(Texture2D));
			if (!texture) texture = (Texture2D)Resources.Load("_GuiWide/" + _texture_name, typeof(Texture2D));

			return texture;
		}
		else
		{
			// load default one
			return (Texture2D)Resources.Load("_Gui/" + _texture_name, typeof(Texture2D));
		}
	}

	public static void RenderCursor()
	{
		if (!s_cursor_visible) return;

		if (!s_cursor_texture)
		{
			GUIStyle gui_style = new GUIStyle("icon_cursor");
			s_cursor_texture = gui_style != null ? gui_style.normal.background : null;
		}
		if (s_cursor_texture)
		{
			Rect coords = PlatformUtils.GuiRect(0, 0, 24, 24);
			// The 24×24 size comes from GuiRect; the position is overwritten because
			// Input.mousePosition has a bottom-left origin while GUI uses top-left, hence
			// Screen.height minus y.
			coords.x = Input.mousePosition.x;
			coords.y = Screen.height - Input.mousePosition.y;
			GUI.DrawTexture(coords, s_cursor_texture);
		}
	}

	public static void ShowCursor()
	{
		// The visibility flags change only on standalone builds, so RenderCursor draws nothing
		// elsewhere.
		if (PlatformUtils.IsStandalone()) s_cursor_visible = true;
	}

	public static void HideCursor()
	{
		if (PlatformUtils.IsStandalone()) s_cursor_visible = false;
	}

	public static void HideSystemCursor()
	{
		if (PlatformUtils.IsStandalone()) Screen.showCursor = false;
	}

	public static void UpdateByScreenResolution()
	{
		// Multiplying by 1f forces float division; 1920×1080 gives 1.778 and a wide scale of 1.
		s_aspect_ratio = 1f * PlatformUtils.GetScreenWidth() / PlatformUtils.GetScreenHeight();
		s_wide_scale = s_aspect_ratio / (16f / 9f);
	}
}
