using UnityEngine;
using System.Collections;

/// <summary>
/// A spawned enemy's fire. weapons_list holds its weapons by EnemyWeaponType; entry 0
/// (EWT_DEFAULT) is its own weapon.
/// </summary>
[System.Serializable]
public class ai_controller_spline : MonoBehaviour
{
	public weapons[] weapons_list;
	public Transform[] pin_list;
	public bool fall_always;
	public float delayed_destroy_time = 3;

	float m_turret_delay;

	public void SetShootsCount(int cnt, int firerate, float delay, EnemyWeaponType w)
	{
		StartCoroutine(Shoot(cnt, firerate, delay, w));
	}

	// A second weapon firing alongside the first.
	public void SetShootsCount2(int cnt, int firerate, float delay, EnemyWeaponType w)
	{
		StartCoroutine(Shoot(cnt, firerate, delay, w));
	}

	// Turret weapons start this much later than the shoot delay.
	public void SetTurretDelay(float d)
	{
		m_turret_delay = d;
	}

	/// <summary>
	/// cnt volleys of weapon w, the first after delay, then firerate a second, while the enemy lives.
	/// </summary>
	IEnumerator Shoot(int cnt, int firerate, float delay, EnemyWeaponType w)
	{
		int ix = (int)w;
		weapons weapon = weapons_list != null && ix < weapons_list.Length && weapons_list[ix] ? weapons_list[ix] : null;
		if (!weapon)
			yield break;

		yield return new WaitForSeconds(delay);
		if (w >= EnemyWeaponType.Turret && m_turret_delay > 0)
			yield return new WaitForSeconds(m_turret_delay);

		destroyable target = (destroyable)GetComponent(typeof(destroyable));
		for (int i = 0; i < cnt; ++i)
		{
			if (i > 0)
				yield return new WaitForSeconds(1.0f / Mathf.Max(1, firerate));
			if (target && target.IsDestroyed())
				yield break;
			weapon.OnCannonFire();
		}
	}

	/// <summary>
	/// The next weapon type after w that this enemy carries, or w when it carries none.
	/// </summary>
	public int GetNextWeapon(int w)
	{
		for (int i = w + 1; weapons_list != null && i < weapons_list.Length; ++i)
			if (weapons_list[i])
				return i;
		return w;
	}

	// eDogFightType has no kind but DFT_NONE, and Attack_spline starts a dog fight only for another kind: no
	// enemy flies one.
	public void StartDogFight(eDogFightType t, float time, float delay) { }

	// A plane falling down is removed after delayed_destroy_time.
	public void SetDelayedDestroy()
	{
		StartCoroutine(DelayedDestroy());
	}

	IEnumerator DelayedDestroy()
	{
		yield return new WaitForSeconds(delayed_destroy_time);
		Destroy(EnemyInfo.RootOf(this).gameObject);
	}
}
