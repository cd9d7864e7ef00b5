/*
 * Turns this object smoothly toward a target on the horizontal plane every frame, easing with
 * Slerp. Whether a target exists is fixed once in Awake, and OnDestroyMy switches the rotation off
 * for good.
 */
using UnityEngine;

[System.Serializable]
public class LookAtTarget : MonoBehaviour {
	
	public float smooth = 1;
	public int axis_xyz = 0; // 0 - x axis, 1 - y axis, 2 - z axis
	
	public Transform target_transform;
	private bool m_alive;
	private Vector3 m_rot_axis;
	private Transform m_transform;
	
	void Awake() 
	{
		m_alive = (target_transform != null);
		if (axis_xyz == 0)
			m_rot_axis = Vector3.right;
		else if (axis_xyz == 1)
			m_rot_axis = Vector3.up;
		else
			m_rot_axis = Vector3.forward;
		
		m_transform = transform as Transform;
	}
	
	public new void Update() {
		if (!m_alive)
			return;
		
		Vector3 target_pos = target_transform.position - m_transform.position;
		// Zeroing the height makes the turn a yaw only, so the object never tilts up or down.
		target_pos.y = 0;
		Quaternion look_rot = new Quaternion();
		look_rot.SetLookRotation(target_pos.normalized);
		
		// Each frame closes deltaTime times smooth of the remaining angle: at 60 fps and smooth 1,
		// about one sixtieth.
		m_transform.rotation = Quaternion.Slerp(m_transform.rotation, look_rot, Time.deltaTime * smooth);
	}
	
	public new void StopRotation(GameObject _sender) {
		if (!m_alive)
			return;
	}
	
	public new void StopRotationNull() {
		if (!m_alive)
			return;
	}
	
	public new void OnDestroyMy() {
		m_alive = false;
	}
}
