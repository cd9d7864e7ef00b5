using UnityEngine;

/// <summary>
/// An explosion effect: the particle emitters under it burst and its sound plays. One object
/// serves many explosions: OnExplosion moves it to the point first, and the particles already
/// emitted stay where they are.
/// </summary>
[System.Serializable]
public class explosion : MonoBehaviour
{
	public int emit_count = 20;
	public AudioSource sound;

	public void OnExplosion(Vector3 pos)
	{
		transform.position = pos;
		OnExplosionSelf();
	}

	public void OnExplosionSelf()
	{
		foreach (Component c in GetComponentsInChildren(typeof(ParticleEmitter)))
			((ParticleEmitter)c).Emit(emit_count);
		if (sound)
			sound.Play();
	}
}
