/*
 * Damages colliders on layers in layer_mask when they enter this trigger. Each root object is hit
 * at most once per 0.2 seconds. Roots already hit sit in two parallel fixed arrays, and Update
 * counts their delays down. Expired entries are removed by moving the last entry into their slot.
 */
using UnityEngine;

[System.Serializable]
public class PlayerFireballDamage : MonoBehaviour {
	
	public GameObject particle_explosion;
	public explosion explosion_hit;
	
	public float damage;
	public LayerMask layer_mask = -1;
	
	private Transform[] m_damaged_objects_list;
	private float[] m_damaged_objects_delays;
	private int m_damaged_objects_cnt = 0;
	
	public PlayerFireballDamage() {
		m_damaged_objects_list = new Transform[20];
		m_damaged_objects_delays  = new float[20];
	}
	
	public new void Update() {
		if (m_damaged_objects_cnt == 0)
			return;
		
		int i = 0;
		for (; i<m_damaged_objects_cnt; i++) {
			m_damaged_objects_delays[i] = m_damaged_objects_delays[i] - Time.deltaTime;
			
			if (m_damaged_objects_delays[i] >= 0)
				continue;
			
			// Swap-remove: the last entry fills slot i, and i-- makes the loop examine that moved
			// entry this same pass.
			m_damaged_objects_cnt--;
			
			if (m_damaged_objects_cnt == 0)
				return;
			
			m_damaged_objects_list[i] = m_damaged_objects_list[m_damaged_objects_cnt];
			m_damaged_objects_delays[i] = m_damaged_objects_delays[m_damaged_objects_cnt];
			i--;
		}
	}
	
	public void OnTriggerEnter(Collider other) {		
		// Tests the collider's layer bit against the mask, e.g. layer 9 needs bit 512 set.
		if ((1 << other.gameObject.layer & layer_mask.value) == 0)
			return;
		
		Transform r = other.transform.root as Transform;
		
		// Matching on the root means several colliders of one object take damage only once.
		for (int i=0; i<m_damaged_objects_cnt; i++)
			if ((Object) r == (Object) m_damaged_objects_list[i])
				return;
		
		// When 19 entries are stored the damage is still sent but not recorded, so that object can
		// be hit again next frame.
		if (m_damaged_objects_cnt < 19) {
			m_damaged_objects_list[m_damaged_objects_cnt] = r;
			m_damaged_objects_delays[m_damaged_objects_cnt] = 0.2f;
			m_damaged_objects_cnt++;
		}
		
		// The weapon type is set only for the synchronous SendMessage, so receivers see
		// SWT_SPHERE, then it is reset.
		globals.s_weapon_type = eStatsWeaponType.SWT_SPHERE;
		other.gameObject.SendMessage("OnDamage", damage, SendMessageOptions.DontRequireReceiver);
		globals.s_weapon_type = eStatsWeaponType.SWT_NONE;
	}
}
