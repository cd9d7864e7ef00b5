/*
 * A companion plane that is placed each frame at a position given by a caller. It copies the
 * player's rotation and model pose and positions its shadow. On damage it explodes and
 * deactivates. OnActivate prepares it again: it resets the rotation, sets shadow visibility from
 * the graphics setting and turns the cannon weapons on or off.
 */
using UnityEngine;

public class SidePlane : MonoBehaviour 
{
	public explosion m_explosion;
	public Transform plane_model;

	public Transform shadow;
	public Vector3 shadow_offset = Vector3.zero;

private    weapons      m_active_weapons;
private    Transform    m_transform;

	public void    Awake()
	{ 
		m_active_weapons	= (weapons) gameObject.GetComponent(typeof(weapons));
		m_transform			= transform;
	}

	public void    UpdateInternal(Vector3 side_pos)
	{
		m_transform.position = side_pos;
		
		// The body rotation is copied only while the spline camera is active or the player's lerp
		// timer is nonzero; otherwise the current rotation is kept.
		if(camera_movement.s_spline_cam || player_controller.s_lerp_timer != 0)
			m_transform.rotation = player_controller.s_player_transform.rotation;
		
		plane_model.rotation = player_controller.s_instance.GetPlaneModelTransform().rotation;
		
		if(shadow && shadow.gameObject.active)
		{
			// The offset comes from the player, not from this object's own shadow_offset field.
			Vector3 shadow_pos = m_transform.position + player_controller.s_instance.shadow_offset;
			shadow_pos.y = player_controller.s_instance.shadow_offset.y;
			shadow.position = shadow_pos;
		}
	}

	public void    OnActivate()
	{
		m_transform.rotation	= player_controller.s_player_transform.rotation;
		if(shadow)
			shadow.gameObject.active = gui_settings.s_graphic_quality > 0;

		if(m_active_weapons)
			if (PlayerSpecialWeapon.IsCannonEnabled() )
			{
				m_active_weapons.enabled      = true;
				m_active_weapons.OnSpawn();
			}
			else
				m_active_weapons.enabled      = false;
	}

	public void    SetShootDelay(float _shoot_delay)
	{
		if(m_active_weapons)
			m_active_weapons.SetShootDelay(_shoot_delay);
	}

	public void    OnDamage(float damage)
	{
		if (m_explosion)
			m_explosion.OnExplosion(m_transform.position);
		
		// Deactivates this plane and all its children; OnActivate does not reactivate them.
		gameObject.SetActiveRecursively(false);
	}

	public void    OnTriggerEnter(Collider other)
	{
		
	}

}
