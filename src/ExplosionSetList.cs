using UnityEngine;

/// <summary>
/// The level's shared explosions, one set for each eExplosionSetType, and the hit effects. It must
/// be awake before the scripts that ask it for a set in their own Awake.
/// </summary>
[System.Serializable]
public class ExplosionSetList : MonoBehaviour
{
	[System.NonSerialized]
	public static ExplosionSetList s_instance;

	/// <summary>
	/// One set for each eExplosionSetType after EXPLOSION_SET_NONE, in the enum's order.
	/// </summary>
	public ExplosionSet[] explosion_sets;

	public AudioSource[] hit_sounds;
	public ParticleEmitter hit_particle;
	public int hit_particle_count = 5;

	private int m_hit_sound_ix;

	public virtual void Awake()
	{
		s_instance = this;
	}

	public static ExplosionSet GetExplosionSet(eExplosionSetType t)
	{
		return s_instance.explosion_sets[(int)t - 1];
	}

	public void PlayHitSound()
	{
		if (hit_sounds.Length == 0)
			return;
		// Hits in quick succession take turns among the sources, so one does not cut off the last.
		hit_sounds[m_hit_sound_ix].Play();
		m_hit_sound_ix = (m_hit_sound_ix + 1) % hit_sounds.Length;
	}

	public void PlayHitParticle(Transform t)
	{
		if (!hit_particle)
			return;
		hit_particle.transform.position = t.position;
		hit_particle.Emit(hit_particle_count);
	}
}
