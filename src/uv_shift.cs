using UnityEngine;

/// <summary>
/// Scrolls its renderer's texture along u at u_shift a second (a tank's treads); GetUVPos is the
/// offset reached, for materials that must scroll along with it.
/// </summary>
[System.Serializable]
public class uv_shift : MonoBehaviour
{
	public float u_shift;

	private Vector2 m_uv_pos = Vector2.zero;
	private Renderer m_renderer;

	public virtual void Awake()
	{
		m_renderer = (Renderer)GetComponent(typeof(Renderer));
	}

	public virtual void Update()
	{
		m_uv_pos.x += u_shift * Time.deltaTime;
		// The texture repeats, so the offset is kept within 0..1.
		if (m_uv_pos.x > 1)
			m_uv_pos.x -= 1;
		else if (m_uv_pos.x < 0)
			m_uv_pos.x += 1;
		if (m_renderer)
			m_renderer.material.mainTextureOffset = m_uv_pos;
	}

	public Vector2 GetUVPos()
	{
		return m_uv_pos;
	}
}
