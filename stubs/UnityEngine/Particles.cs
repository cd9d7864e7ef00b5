// Stands in for the engine's legacy particle system: an emitter holds its particles as a list that Emit adds to,
// that scripts read and write, and that ages once a frame. Nothing is drawn (ParticleRenderer is in Rendering.cs).
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Particle
	{
		public Vector3 position { get; set; }
		public Vector3 velocity { get; set; }
		/// <summary>Seconds left to live.</summary>
		public float energy { get; set; }
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public float minEnergy = 3, maxEnergy = 3;
		public float minEmission = 50, maxEmission = 50;
		public float maxSize = 0.1f;
		/// <summary>Start velocity of emitted particles, in the emitter's local space.</summary>
		public Vector3 localVelocity;
		List<Particle> m_particles = new List<Particle>();

		/// <summary>A copy of the live particles; setting it replaces them.</summary>
		public Particle[] particles
		{
			get { return m_particles.ToArray(); }
			set { m_particles = new List<Particle>(value); }
		}

		/// <summary>Adds count particles at the emitter, moving with localVelocity turned into world space.</summary>
		public void Emit(int count)
		{
			for (int i = 0; i < count; i++)
			{
				Particle p = new Particle();
				p.position = transform.position;
				p.velocity = transform.rotation * localVelocity;
				p.energy = Random.Range(minEnergy, maxEnergy);
				m_particles.Add(p);
			}
		}

		public void ClearParticles() { m_particles.Clear(); }

		/// <summary>Moves each particle by its velocity and takes the frame's time off its energy; spent ones go.</summary>
		internal override void EngineUpdate()
		{
			float dt = Time.deltaTime;
			for (int i = m_particles.Count - 1; i >= 0; i--)
			{
				Particle p = m_particles[i];
				p.energy -= dt;
				if (p.energy <= 0) { m_particles.RemoveAt(i); continue; }
				p.position += p.velocity * dt;
				m_particles[i] = p;
			}
		}
	}
}
