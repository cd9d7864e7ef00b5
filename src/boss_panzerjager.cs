/*
 * Scrolls the boss's left and right tread textures from its yaw rate and forward speed, and
 * triggers a volumetric explosion when something on a masked layer enters its trigger. Start
 * records the first pose and, one frame later, places and activates the linked model.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class boss_panzerjager : MonoBehaviour
{
	public uv_shift		uv_shift_left;
	public uv_shift		uv_shift_right;

	public Material		hit_material_left;
	public Material		hit_material_right;

	public ExplosionVolumetric	explosion_volumetric;
	public GameObject linked_model_root;
	
	float				m_prev_rot_y;
	float				m_prev_pos_z;

	Transform 			m_transform;

	public IEnumerator Start()
	{
		m_transform = transform;

		m_prev_rot_y = m_transform.eulerAngles.y;
		m_prev_pos_z = m_transform.position.z;

		// Waits one frame before moving and activating the linked model.
		yield return null;
		linked_model_root.transform.position = m_transform.position;
		linked_model_root.SetActiveRecursively( true);
    }

	public void Update()
	{
		// Skips frames with zero elapsed time so the per-second rates below never divide by zero.
		if (Time.deltaTime == 0)	return;
		float rot_y = m_transform.eulerAngles.y;
		// Yaw and forward speed per second drive the tread scrolling; turning pushes the two
		// treads in opposite directions. The yaw change is taken within -180..180, across 0/360.
		float cur_rot_y = (Mathf.Repeat(rot_y-m_prev_rot_y+180, 360)-180)/Time.deltaTime;
		m_prev_rot_y = rot_y;

		float pos_z = m_transform.position.z;
		float cur_pos_z = (pos_z-m_prev_pos_z)/Time.deltaTime;
		// Targets are clamped to -0.40..0.50 and eased at a rate of 3 per second. Moving +1 z per
		// second with no turn gives -2, which is clamped to -0.40.
		uv_shift_left.u_shift= Mathf.Lerp( uv_shift_left.u_shift, Mathf.Clamp(-cur_pos_z*2 - cur_rot_y*6, -0.40f, 0.50f), Time.deltaTime*3);
		uv_shift_right.u_shift= Mathf.Lerp( uv_shift_right.u_shift, Mathf.Clamp(-cur_pos_z*2 + cur_rot_y*6, -0.40f, 0.50f), Time.deltaTime*3);

		hit_material_left.mainTextureOffset = uv_shift_left.GetUVPos();
		hit_material_right.mainTextureOffset = uv_shift_right.GetUVPos();
		m_prev_pos_z = pos_z;
	}

	public void OnTriggerEnter( Collider other)
	{
		// Only colliders whose layer bit is set in the shared explosion mask set off the
		// explosion.
		if (explosion_volumetric)
		if ((ExplosionVolumetric.s_explosion_mask & (1<<(other.gameObject.layer)))!=0)
		{
			explosion_volumetric.StartCoroutine( explosion_volumetric.DoExplosionAsync( other.gameObject, 0));
		}
	}
}
