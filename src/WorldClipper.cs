using UnityEngine;

/// <summary>
/// Hides the renderers under it that are far ahead of the camera or behind it.
/// </summary>
[System.Serializable]
public class WorldClipper : MonoBehaviour
{
	[System.NonSerialized]
	public static WorldClipper s_instance;

	public float clip_distance_front = 400;
	public float clip_distance_back = 60;

	private Renderer[] m_renderers;

	public virtual void Awake()
	{
		s_instance = this;
	}

	/// <summary>
	/// Clipping starts once the player has placed the camera (a checkpoint load moves it).
	/// </summary>
	public void OnPlayerInitialized()
	{
		Component[] list = GetComponentsInChildren(typeof(Renderer));
		m_renderers = new Renderer[list.Length];
		for (int i = 0; i < list.Length; i++)
			m_renderers[i] = (Renderer)list[i];
		Clip();
	}

	public virtual void LateUpdate()
	{
		if (m_renderers != null)
			Clip();
	}

	private void Clip()
	{
		float cam_z = camera_movement.s_camera_transform.position.z;
		foreach (Renderer r in m_renderers)
		{
			float z = r.transform.position.z;
			r.enabled = z < cam_z + clip_distance_front && z > cam_z - clip_distance_back;
		}
	}
}
