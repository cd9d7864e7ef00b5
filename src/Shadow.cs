/*
 * After other updates each frame, moves a shadow under its owner at a fixed height. The owner's
 * disable hook hides the shadow.
 */
using UnityEngine;

public class Shadow : MonoBehaviour 
{
	public Transform shadow;
	public Vector3 shadow_pos = Vector3.zero;
private        Transform        m_transform;
static public  Vector3          s_shadow_pos;
 
 	public void    Awake()        { m_transform = transform; }

	public void    OnSpawn()       { enabled = true; }
	
	public void    LateUpdate()
	{
		if (shadow)
		{
			// A static scratch vector that every instance overwrites.
			s_shadow_pos			= m_transform.position;
			// Only the height comes from shadow_pos; x and z follow the owner.
			s_shadow_pos.y			= shadow_pos.y;
			shadow.position			= s_shadow_pos;
		}
	}
	
	public void    OnDestroyMy()
	{
		enabled						= false;
		if (shadow)
			shadow.gameObject.active = false;
    }
}
