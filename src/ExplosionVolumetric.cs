using UnityEngine;
using System.Collections;

/// <summary>
/// A ball of fire that grows and fades where an object blows up. s_explosion_mask holds the layers
/// of the objects it takes (boss_panzerjager tests what it runs into against it).
/// </summary>
[System.Serializable]
public class ExplosionVolumetric : MonoBehaviour
{
	[System.NonSerialized]
	public static int s_explosion_mask;

	public LayerMask explosion_mask = 0;
	public float duration = 1;
	public float max_scale = 20;
	public AudioSource sound;

	public virtual void Awake()
	{
		s_explosion_mask = explosion_mask.value;
		transform.localScale = Vector3.zero;
	}

	public IEnumerator DoExplosionAsync(GameObject go, float delay)
	{
		if (delay > 0)
			yield return new WaitForSeconds(delay);
		Transform t = transform;
		t.position = go.transform.position;
		go.SendMessage("OnForcedDestroy", null, SendMessageOptions.DontRequireReceiver);
		if (sound)
			sound.Play();
		Renderer r = (Renderer)GetComponent(typeof(Renderer));
		for (float timer = 0; timer < duration; timer += Time.deltaTime)
		{
			float ratio = timer / duration;
			t.localScale = new Vector3(max_scale * ratio, max_scale * ratio, max_scale * ratio);
			if (r)
			{
				Color c = r.material.color;
				c.a = 1 - ratio;
				r.material.color = c;
			}
			yield return null;
		}
		t.localScale = Vector3.zero;
	}
}
