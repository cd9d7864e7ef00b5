/*
 * Drives particle emitters from this object's speed relative to camera_movement.s_speed. Each
 * Update measures the speed from the position change since the last frame. It then maps that speed
 * through every ParticleSpeedInfo entry to set its emitter's emission count, particle energy and
 * forward velocity. Each entry keeps its own smoothed energy between frames.
 */
using UnityEngine;

[System.Serializable]
public class ParticleSpeedInfo {
	
	public float min_emit = 10;
	public float max_emit = 100;
	public float emit_speed_ratio = 0.02f;
	
	public float min_energy = 1;
	public float max_energy = 1;
	public float energy_speed_ratio = 0.02f;
	
	public float min_emit_velocity = 10;
	public float max_emit_velocity = 10;
	
	public ParticleEmitter particle_emitter;
	
	[System.NonSerialized]
	public float m_energy = 1;
}

[System.Serializable]
public class ParticleSpeedEmit : MonoBehaviour {
	
	public ParticleSpeedInfo[] particle_speed_list;
	
	private Transform m_transform;
	private Vector3 m_prev_pos;
	private float m_speed, m_speed_z;
		
	public void Start() {
		m_transform = transform as Transform;
		m_prev_pos = m_transform.position;
	}
	
	public new void Update() {
		// A zero deltaTime, as while paused, would divide by zero below.
		if (Time.deltaTime == 0)
			return;
		
		m_speed = Vector3.Distance(m_prev_pos, m_transform.position) / Time.deltaTime - camera_movement.s_speed;
		// The forward speed is eased at rate 5 per second to soften jitter from frame to frame.
		m_speed_z = Mathf.Lerp(m_speed_z, (m_transform.position.z - m_prev_pos.z) / Time.deltaTime - camera_movement.s_speed, 5.0f * Time.deltaTime);
		m_prev_pos = m_transform.position;
		
		ParticleSpeedInfo particle_info = null;
		float e = 0;
		
		for (int i=0; i<particle_speed_list.Length; i++) {
			particle_info = particle_speed_list[i];
			
			// Lerp clamps its factor to 0..1: with the defaults, speed 25 gives 0.5 and emission
			// 55.
			e = Mathf.Lerp(particle_info.min_emit, particle_info.max_emit, m_speed * particle_info.emit_speed_ratio);
			// Energy runs from max_energy at rest toward min_energy as speed rises, because the
			// factor is inverted with 1 - clamp.
			particle_info.m_energy = Mathf.Lerp(particle_info.m_energy, Mathf.Lerp(particle_info.min_energy, particle_info.max_energy, 1.0f - Mathf.Clamp(m_speed * particle_info.energy_speed_ratio, 0, 1)), 5.0f * Time.deltaTime);
			
			Vector3 v = particle_info.particle_emitter.localVelocity;
			// Forward velocity is min_emit_velocity plus the forward speed, held within min..max;
			// with the default 10 and 10 it stays 10.
			v.z = Mathf.Clamp(particle_info.min_emit_velocity + m_speed_z, particle_info.min_emit_velocity, particle_info.max_emit_velocity);
			particle_info.particle_emitter.localVelocity = v;
			
			particle_info.particle_emitter.minEnergy = particle_info.m_energy;
			particle_info.particle_emitter.maxEnergy = particle_info.m_energy;
			// Equal min and max fix the emission at exactly e.
			particle_info.particle_emitter.minEmission = e;
			particle_info.particle_emitter.maxEmission = e;
		}
	} 
}
