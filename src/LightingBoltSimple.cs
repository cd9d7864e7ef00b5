/*
 * Draws a lightning bolt from this object to a target by stretching one emitted particle across
 * the gap every LateUpdate. After a delay it raycasts along the bolt against the player layer and,
 * on a hit, sends OnPlayerTriggerEnter to destroyable_ptr. Awake caches components and the inverse
 * particle size, and Start emits the single particle and grabs the particle array. LateUpdate does
 * nothing until that array exists. PrepareBoltMovement snaps the bolt onto the target, then the
 * StartBoltMovement coroutine slides it along the target's forward axis over movement_time.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class LightingBoltSimple : MonoBehaviour {
	
	public Transform target;
	public destroyable destroyable_ptr;
	public float damage_delay = 1;
	public bool target_player_height;
	public bool damage_projected;
	
	public float movement_time;
	public float movement_dist;
	 
	private ParticleRenderer m_particle_renderer;
	private Particle[] m_particles;
	private Transform m_transform;
	private ParticleEmitter m_particle_emitter;
	
	private float m_inv_particle_size = 1.0f;
	private float m_damage_timer = 0;
	
	[System.NonSerialized]
	private static Ray s_bullet_ray;
	
	[System.NonSerialized]
	private static RaycastHit s_raycast_hit;
	
	public void Awake() {
		m_transform = transform as Transform;
		
		m_particle_emitter = particleEmitter as ParticleEmitter;
		m_particle_renderer = gameObject.GetComponent("ParticleRenderer") as ParticleRenderer;
		
		if (m_particle_emitter.maxSize == 0) {
			m_inv_particle_size = 1.0f;
		} else {
			// The inverse turns distance into a length scale: maxSize 2 and distance 10 give
			// lengthScale 5. A zero maxSize falls back to 1 to avoid dividing by zero.
			m_inv_particle_size = 1.0f / m_particle_emitter.maxSize;
		}
	}
	
	public void Start() {
		m_particle_emitter.Emit(1);
		
		// Read after Emit(1) so the array holds the emitted particle; LateUpdate edits this array
		// and writes it back each frame.
		m_particles = m_particle_emitter.particles as Particle[];
		m_damage_timer = damage_delay;
	}
	
	public new void OnEnable() {
		if (m_transform) {
			m_damage_timer = damage_delay;
			
			LateUpdate();
		}
	}
	
	public void LateUpdate() {
		if (!target || m_particles == null)
			return;
		
		Vector3 t = m_transform.position;
		
		// This moves the target transform itself to the player's height, not just a local copy.
		if (target_player_height) {
			float ph = player_controller.s_player_height;
			Vector3 tp = target.position;
			tp.y = ph;
			target.position = tp;
		}
		
		// Points from the target back toward this object; the hit ray below runs along the negated
		// vector.
		Vector3 q = (t - target.position).normalized;
			
		for (int i=0; i<m_particles.Length; i++) {
			m_particles[i].position = t;
			m_particles[i].velocity = q * 0.01f;
			// Energy cycles from 0 to 1 twice per second, e.g. Time.time 1.3 gives Repeat(2.6, 1)
			// = 0.6.
			m_particles[i].energy = Mathf.Repeat(2*Time.time,1f);
		}
		
		m_particle_emitter.particles = m_particles;
		
		float dist = (t-target.position).magnitude;
		m_particle_renderer.lengthScale = dist * m_inv_particle_size;
		
		if (destroyable_ptr) {
			m_damage_timer = Mathf.Max(0, m_damage_timer - Time.deltaTime);
			// The timer stays at zero until a ray hits, so once the delay passes the check repeats
			// every frame.
			if (m_damage_timer == 0) {
				// Both bolt ends are projected from the camera onto the player plane, so the check
				// runs where the bolt appears to lie on that plane.
				if (damage_projected) {
					Vector3 d = (t - camera_movement.s_camera_pos);
					d.Normalize();
					
					s_bullet_ray.origin = camera_movement.s_camera_pos;
					s_bullet_ray.direction = d;
					
					float re;
					if (player_controller.s_player_plane.Raycast(s_bullet_ray, out re)) {
						t = s_bullet_ray.GetPoint(re);
					}
					
					Vector3 tg = target.position;
					d = tg - camera_movement.s_camera_pos;
					d.Normalize();
					s_bullet_ray.origin = camera_movement.s_camera_pos;
					s_bullet_ray.direction = d;
					if(player_controller.s_player_plane.Raycast(s_bullet_ray, out re)) {
						tg = s_bullet_ray.GetPoint(re);
					}
					
					q = t - tg;
	
					dist = q.magnitude;
					q.Normalize();
				}
				s_bullet_ray.origin = t;
				s_bullet_ray.direction = -q;
				
				if (Physics.Raycast(s_bullet_ray, out s_raycast_hit, dist, bullet.s_player_layer_mask)) {
					m_damage_timer = damage_delay;
					// Only a hit resets the delay, which spaces out repeated damage messages.
					destroyable_ptr.SendMessage("OnPlayerTriggerEnter", null, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}
	
	public void PrepareBoltMovement() {
		if (!target || movement_time == 0)
			return;
		
		m_transform.position = target.position;
	}
	
	public IEnumerator StartBoltMovement() {
		if (!target || movement_time == 0)
			yield break;
		
		float movement_timer_w = movement_time;
		float inv_movement_time = 1.0f / movement_time;
		
		while (movement_timer_w > 0) {
			movement_timer_w = Mathf.Max(movement_timer_w - Time.deltaTime, 0);
			
			// The offset grows with elapsed fraction: movement_time 2 with 0.5 left gives 1 - 0.25
			// = 0.75 of movement_dist.
			m_transform.position = target.position + target.forward * (movement_dist * (1.0f - movement_timer_w * inv_movement_time));
			
			yield return null;
		}
	}
}
