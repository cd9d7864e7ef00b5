// Stands in for the engine's screen-space GUI elements (GUIElement, GUIText, GUITexture): their state, and
// HitTest. An element sits at its transform's position read as viewport coordinates (0 to 1, y up).
namespace UnityEngine
{
	public class GUIElement : Behaviour
	{
		public bool HitTest(Vector3 screenPosition)
		{
			Vector3 p = transform.position;
			Rect r = ScreenInset();
			return new Rect(p.x * Screen.width + r.x, p.y * Screen.height + r.y, r.width, r.height).Contains(new Vector2(screenPosition.x, screenPosition.y));
		}

		// The element's pixel rect around its position; a text has none.
		internal virtual Rect ScreenInset()
		{
			return new Rect(0, 0, 0, 0);
		}
	}

	public class GUIText : GUIElement
	{
		Material m_material;

		public string text { get; set; }

		public Material material
		{
			get { return m_material ?? (m_material = new Material()); }
		}
	}

	public class GUITexture : GUIElement
	{
		public Texture texture { get; set; }
		// The neutral tint: half of full brightness draws the texture as it is.
		public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset { get; set; }

		internal override Rect ScreenInset()
		{
			return pixelInset;
		}
	}
}
