using UnityEngine;

/// <summary>
/// One quad of the HUD, cut from its GUIQuadMgr's texture atlas. Location (its centre), Width and
/// height are in units of a 768 x 1024 page (y down) that fills the screen's height and stays
/// centred across its width; UV is the atlas pixel where its picture starts. A change shows after
/// the manager's next DoMeshUpdate.
/// </summary>
[System.Serializable]
public class GUIQuadObj : MonoBehaviour
{
	public Vector2 location;
	public Vector2 scale = new Vector2(1, 1);
	public Vector2 uv;
	public int width = 64;
	public int height = 64;
	public Color tint = new Color(1, 1, 1, 1);
	public float alpha = 1;
	public bool visible = true;

	public Vector2 Location { get { return location; } set { location = value; } }
	public Vector2 Scale { get { return scale; } set { scale = value; } }
	public Vector2 UV { get { return uv; } set { uv = value; } }
	public int Width { get { return width; } set { width = value; } }
	public Color Tint { get { return tint; } set { tint = value; } }
	public float Alpha { get { return alpha; } set { alpha = value; } }
	public bool Visible { get { return visible; } set { visible = value; } }

	/// <summary>
	/// The quad on the screen in pixels, y up.
	/// </summary>
	public Rect GetScreenRectMy()
	{
		float screen_w = PlatformUtils.GetScreenWidth();
		float screen_h = PlatformUtils.GetScreenHeight();
		float k = screen_h / 1024f;
		float w = width * scale.x * k;
		float h = height * scale.y * k;
		return new Rect(location.x * k + (screen_w - 768f * k) * 0.5f - w * 0.5f, screen_h - location.y * k - h * 0.5f, w, h);
	}

	/// <summary>
	/// p is a screen point turned into the GUI camera's space at depth 1, as player_controller does
	/// with touches; the quad's corners are turned the same way. Hidden quads answer too.
	/// </summary>
	public bool HitTest(Vector3 p)
	{
		Rect r = GetScreenRectMy();
		Camera cam = GUIManager.s_instance.gui_camera;
		Vector3 a = cam.ScreenToWorldPoint(new Vector3(r.xMin, r.yMin, 1f));
		Vector3 b = cam.ScreenToWorldPoint(new Vector3(r.xMax, r.yMax, 1f));
		return p.x >= Mathf.Min(a.x, b.x) && p.x <= Mathf.Max(a.x, b.x) && p.y >= Mathf.Min(a.y, b.y) && p.y <= Mathf.Max(a.y, b.y);
	}
}
