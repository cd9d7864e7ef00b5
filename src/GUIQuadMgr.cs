using UnityEngine;

/// <summary>
/// Draws the HUD quads under it from one texture atlas. DoMeshUpdate rebuilds what is drawn from
/// the quads' state, as the quads' mesh is rebuilt; OnGUI draws it.
/// </summary>
[System.Serializable]
public class GUIQuadMgr : MonoBehaviour
{
	public Texture texture;

	private Rect[] m_rects = new Rect[0];
	private Color[] m_colors = new Color[0];
	private int m_quads_cnt;

	public void DoMeshUpdate()
	{
		Component[] quads = GetComponentsInChildren(typeof(GUIQuadObj));
		m_rects = new Rect[quads.Length];
		m_colors = new Color[quads.Length];
		m_quads_cnt = 0;
		float screen_h = PlatformUtils.GetScreenHeight();
		foreach (Component c in quads)
		{
			GUIQuadObj quad = (GUIQuadObj)c;
			if (!quad.Visible || quad.Width == 0)
				continue;
			// GUI rects have y down.
			Rect r = quad.GetScreenRectMy();
			m_rects[m_quads_cnt] = new Rect(r.x, screen_h - r.yMax, r.width, r.height);
			Color col = quad.Tint;
			col.a *= quad.Alpha;
			m_colors[m_quads_cnt] = col;
			m_quads_cnt++;
		}
	}

	public virtual void OnGUI()
	{
		if (!texture || Event.current.type != EventType.Repaint)
			return;
		Color prev_color = GUI.color;
		for (int i = 0; i < m_quads_cnt; i++)
		{
			GUI.color = m_colors[i];
			GUI.DrawTexture(m_rects[i], texture);
		}
		GUI.color = prev_color;
	}
}
