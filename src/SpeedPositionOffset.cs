/*
 * Offsets this object's local position by its parent's smoothed speed, then lets the offset decay
 * and clamps it on each axis. Start caches the parent and its starting position before the first
 * LateUpdate. With no parent, the object measures its own motion.
 */
using UnityEngine;

/// <summary>
/// Script offsets the selected Transform's position based on the movement speed, and then smoothly damps the transform's position back to its original spot.
/// </summary>
public class SpeedPositionOffset : MonoBehaviour
{
	public float offset_dumping = 1;
	public Vector3 axis_weight = new Vector3(0, 0, 1);
	public Vector3 offset_min = new Vector3(0, 0, 0);
	public Vector3 offset_max = new Vector3(0, 0, 50);

private Vector3             m_prev_pos = Vector3.zero;
private Vector3   			m_offset = Vector3.zero;
private Vector3             m_movement_speed = Vector3.zero;
private Transform           m_parent_transform;
private Transform			m_transform;
	
	public void Start()
	{
		m_transform = transform;

		m_parent_transform = m_transform.parent ? m_transform.parent : m_transform;
		
		m_prev_pos = m_parent_transform.position;
	}

	public void LateUpdate()
	{
		if(Time.deltaTime != 0)
			m_movement_speed = m_movement_speed * 0.2f + 0.8f * (m_parent_transform.position - m_prev_pos) / Time.deltaTime;
		
		m_prev_pos = m_parent_transform.position;
		Vector3 movement = Vector3.zero;
		
		if(axis_weight.z != 0)
		{
			movement.z = Vector3.Dot(m_parent_transform.forward, m_movement_speed);
			
			// Moving backwards gives no forward offset.
			if(movement.z < 0)
				movement.z = 0;
		}
		if(axis_weight.x != 0)
			movement.x = Vector3.Dot(m_parent_transform.right, m_movement_speed);
		
		// movement.y is never set, so the y offset only decays and is clamped.
		movement.Scale(axis_weight);
		m_offset += movement * Time.deltaTime;
		
		// The decay is proportional: with dumping 1 and a delta of 0.02, 2% of the offset is
		// removed each frame.
		m_offset -= offset_dumping * m_offset * Time.deltaTime;
		
		m_offset.x = Mathf.Clamp(m_offset.x, offset_min.x, offset_max.x);
		m_offset.y = Mathf.Clamp(m_offset.y, offset_min.y, offset_max.y);
		m_offset.z = Mathf.Clamp(m_offset.z, offset_min.z, offset_max.z);
		// Written as a local position, so the offset is measured in parent space.
		m_transform.localPosition = m_offset;
	}
}
