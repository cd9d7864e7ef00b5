// Stands in for the engine's immediate-mode GUI (GUI, GUIContent, GUIStyle, GUISkin, GUIUtility, Event).
// Nothing is rendered: each OnGUI pass records what it draws. A click queued by the host runs an extra pass of
// type MouseUp first, in which the control under the point answers. GUI space has its top left at 0,0.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public enum EventType { MouseUp, ScrollWheel, Repaint, Used }

	public enum ScaleMode { StretchToFill, ScaleToFit }

	public class Event
	{
		internal static Event s_current = new Event { type = EventType.Repaint };

		public static Event current { get { return s_current; } }
		public EventType type { get; set; }
		public Vector2 mousePosition { get; set; }
		public Vector2 delta { get; set; }
	}

	// One item drawn by an OnGUI pass: its kind (the GUI method), its rect in GUI space, its text (a texture's
	// name for textures, the value for sliders) and whether GUI.enabled was off.
	public class GUIRecord
	{
		public readonly string kind;
		public readonly Rect rect;
		public readonly string text;
		public readonly bool disabled;

		internal GUIRecord(string kind, Rect rect, string text, bool disabled)
		{
			this.kind = kind;
			this.rect = rect;
			this.text = text;
			this.disabled = disabled;
		}
	}

	public class GUIContent
	{
		public string text { get; set; }
		internal Texture m_image;

		// A button drawn with content records its text, or its image's name when it has no text.
		public GUIContent(string text, Texture image)
		{
			this.text = text;
			m_image = image;
		}
	}

	public class GUIStyleState
	{
		public Texture2D background { get; set; }
	}

	public class GUIStyle
	{
		public string name { get; set; }
		public Vector2 contentOffset { get; set; }
		public GUIStyleState normal { get; set; }

		public GUIStyle()
		{
			normal = new GUIStyleState();
		}

		public GUIStyle(GUIStyle other)
		{
			name = other.name;
			contentOffset = other.contentOffset;
			normal = new GUIStyleState { background = other.normal.background };
		}

		// A style named so; the stand-in's skins hold no styles, so it is a plain one.
		public static implicit operator GUIStyle(string str)
		{
			return new GUIStyle { name = str };
		}
	}

	public class GUISkin : Object
	{
		public Font font;
	}

	public class Font : Object
	{
	}

	public static class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			Vector3 pivot = new Vector3(pivotPoint.x, pivotPoint.y, 0);
			GUI.matrix = Matrix4x4.TRS(pivot, Quaternion.Euler(0, 0, angle), Vector3.one)
				* Matrix4x4.TRS(-pivot, Quaternion.identity, Vector3.one) * GUI.matrix;
		}

		// GUI.matrix does not move what the stand-in records, so GUI points are screen points.
		public static Vector2 ScreenToGUIPoint(Vector2 screenPoint)
		{
			return screenPoint;
		}
	}

	public static class GUI
	{
		// A scroll view open in the pass: what it adds to its controls' rects, and the GUI rect it shows.
		struct View
		{
			public Vector2 offset;
			public Rect clip;
		}

		static List<GUIRecord> s_records = new List<GUIRecord>();
		static readonly List<View> s_views = new List<View>();
		internal static List<GUIRecord> s_last = new List<GUIRecord>();
		internal static Vector2? s_click;
		internal static string s_typed;

		public static GUISkin skin { get; set; }
		public static Color color { get; set; }
		public static Color contentColor { get; set; }
		public static bool enabled { get; set; }
		public static Matrix4x4 matrix { get; set; }

		static GUI()
		{
			ResetState();
		}

		static void ResetState()
		{
			color = contentColor = new Color(1, 1, 1, 1);
			enabled = true;
			matrix = Matrix4x4.identity;
			s_views.Clear();
		}

		internal static void ResetAll()
		{
			ResetState();
			skin = null;
			s_last = new List<GUIRecord>();
			s_click = null;
			s_typed = null;
			Event.s_current = new Event { type = EventType.Repaint };
		}

		// The frame's GUI: the click pass (MouseUp at the queued point) if a click is queued, then the Repaint
		// pass at the mouse position, whose records EngineHost.LastGUI keeps.
		internal static void RunFramePasses(Action callOnGUI)
		{
			if (s_click.HasValue)
			{
				Vector2 p = s_click.Value;
				s_click = null;
				Pass(EventType.MouseUp, p, callOnGUI);
			}
			Vector3 m = Input.mousePosition;
			Pass(EventType.Repaint, new Vector2(m.x, Screen.height - m.y), callOnGUI);
			s_last = s_records;
		}

		static void Pass(EventType type, Vector2 point, Action callOnGUI)
		{
			ResetState();
			s_records = new List<GUIRecord>();
			Event.s_current = new Event { type = type, mousePosition = point };
			callOnGUI();
		}

		// Records a control at its rect moved into GUI space; true when it takes the pass's click, which it then
		// uses up. Controls wholly outside their scroll view are hidden: neither recorded nor clickable.
		static bool Draw(string kind, ref Rect r, string text, bool clickable)
		{
			if (s_views.Count > 0)
			{
				View v = s_views[s_views.Count - 1];
				r = new Rect(r.x + v.offset.x, r.y + v.offset.y, r.width, r.height);
				if (r.xMax <= v.clip.x || r.x >= v.clip.xMax || r.yMax <= v.clip.y || r.y >= v.clip.yMax)
					return false;
			}
			s_records.Add(new GUIRecord(kind, r, text ?? "", !enabled));
			Event e = Event.s_current;
			if (!clickable || !enabled || e.type != EventType.MouseUp || !r.Contains(e.mousePosition))
				return false;
			if (s_views.Count > 0 && !s_views[s_views.Count - 1].clip.Contains(e.mousePosition))
				return false;
			e.type = EventType.Used;
			return true;
		}

		static string NameOf(Texture t)
		{
			return t == null ? "" : t.name;
		}

		public static void Label(Rect position, string text)
		{
			Draw("Label", ref position, text, false);
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			Draw("Label", ref position, text, false);
		}

		public static void Box(Rect position, string text)
		{
			Draw("Box", ref position, text, false);
		}

		public static void Box(Rect position, string text, GUIStyle style)
		{
			Draw("Box", ref position, text, false);
		}

		public static bool Button(Rect position, string text)
		{
			return Draw("Button", ref position, text, true);
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			return Draw("Button", ref position, text, true);
		}

		public static bool Button(Rect position, GUIContent content, GUIStyle style)
		{
			return Draw("Button", ref position, string.IsNullOrEmpty(content.text) ? NameOf(content.m_image) : content.text, true);
		}

		public static bool Button(Rect position, Texture image, GUIStyle style)
		{
			return Draw("Button", ref position, NameOf(image), true);
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			DrawTexture(position, image, ScaleMode.StretchToFill, true);
		}

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode)
		{
			DrawTexture(position, image, scaleMode, true);
		}

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend)
		{
			if (image != null)
				Draw("DrawTexture", ref position, image.name, false);
		}

		public static bool Toggle(Rect position, bool value, string text)
		{
			return Draw("Toggle", ref position, text, true) ? !value : value;
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			Rect r = position;
			if (Draw("HorizontalSlider", ref r, value.ToString("0.###", CultureInfo.InvariantCulture), true))
				value = leftValue + (rightValue - leftValue) * Mathf.Clamp01((Event.s_current.mousePosition.x - r.x) / r.width);
			return value;
		}

		// Typed text replaces the text of the next field drawn, cut to maxLength.
		public static string TextField(Rect position, string text, int maxLength)
		{
			if (s_typed != null && enabled)
			{
				text = s_typed.Length > maxLength ? s_typed.Substring(0, maxLength) : s_typed;
				s_typed = null;
			}
			Draw("TextField", ref position, text, false);
			return text;
		}

		// Each cell is recorded as its own item; the one under the click becomes the selection.
		public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount, GUIStyle style)
		{
			int rows = (texts.Length + xCount - 1) / xCount;
			float w = position.width / xCount, h = position.height / rows;
			for (int i = 0; i < texts.Length; i++)
			{
				Rect cell = new Rect(position.x + (i % xCount) * w, position.y + (i / xCount) * h, w, h);
				if (Draw("SelectionGrid", ref cell, texts[i], true))
					selected = i;
			}
			return selected;
		}

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			Draw("ScrollView", ref position, "", false);
			// The view scrolls no further than its content reaches.
			scrollPosition = new Vector2(Mathf.Clamp(scrollPosition.x, 0, Mathf.Max(0, viewRect.width - position.width)),
				Mathf.Clamp(scrollPosition.y, 0, Mathf.Max(0, viewRect.height - position.height)));
			Rect clip = position;
			if (s_views.Count > 0)
			{
				Rect outer = s_views[s_views.Count - 1].clip;
				float x = Mathf.Max(clip.x, outer.x), y = Mathf.Max(clip.y, outer.y);
				clip = new Rect(x, y, Mathf.Max(0, Mathf.Min(clip.xMax, outer.xMax) - x), Mathf.Max(0, Mathf.Min(clip.yMax, outer.yMax) - y));
			}
			// The content's coordinates count from the view rect's top left, which shows at the view's top left when unscrolled.
			s_views.Add(new View { offset = new Vector2(position.x - scrollPosition.x - viewRect.x, position.y - scrollPosition.y - viewRect.y), clip = clip });
			return scrollPosition;
		}

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar)
		{
			return BeginScrollView(position, scrollPosition, viewRect);
		}

		public static void EndScrollView()
		{
			s_views.RemoveAt(s_views.Count - 1);
		}
	}
}
