using UnityEngine;
using System.Collections;

/// <summary>
/// Spawns the pickups from its templates (they also fill bonus's statics), moves them and hands
/// each to the player who flies over it. Templates are kept inactive; a ground pickup stays on
/// the ground, one dropped in the air sinks or rises to the player's height.
/// </summary>
[System.Serializable]
public class BonusManager : MonoBehaviour
{
	[System.NonSerialized]
	public static BonusManager s_instance;

	public GameObject bonus_1;
	public GameObject bonus_health;
	public GameObject bonus_life;
	public GameObject bonus_weapon;
	public GameObject bonus_coin_10;
	public GameObject bonus_coin_50;
	public GameObject bonus_coin_100;
	public GameObject bonus_coin_200;
	public GameObject bonus_bomb;
	public GameObject bonus_sw_rockets;
	public GameObject bonus_sw_timewarp;
	public GameObject bonus_sw_shield;
	public GameObject bonus_sw_lighting;

	public float pickup_radius = 10;
	public float height_speed = 20;
	public float scatter_speed = 30;
	public float multi_bonus_delay = 0.2f;

	/// <summary>
	/// A boss drops these.
	/// </summary>
	[System.NonSerialized]
	private static eBonusType[] s_boss_types = { eBonusType.BONUS_COIN_10, eBonusType.BONUS_COIN_50, eBonusType.BONUS_COIN_100, eBonusType.BONUS_COIN_200, eBonusType.BONUS_HEALTH };

	private class Pickup
	{
		public GameObject obj;
		public eBonusType type;
		public bool ground;
		public Vector3 velocity;
	}

	private ArrayList m_pickups = new ArrayList();

	public virtual void Awake()
	{
		s_instance = this;
		bonus.s_bonus_1 = bonus_1;
		bonus.s_bonus_health = bonus_health;
		bonus.s_bonus_life = bonus_life;
		bonus.s_bonus_weapon = bonus_weapon;
		bonus.s_bonus_coin_10 = bonus_coin_10;
		bonus.s_bonus_coin_50 = bonus_coin_50;
		bonus.s_bonus_coin_100 = bonus_coin_100;
		bonus.s_bonus_coin_200 = bonus_coin_200;
		bonus.s_bonus_bomb = bonus_bomb;
	}

	private GameObject GetTemplate(eBonusType t)
	{
		switch (t)
		{
		case eBonusType.BONUS_HEALTH: return bonus.s_bonus_health;
		case eBonusType.BONUS_LIFE: return bonus.s_bonus_life;
		case eBonusType.BONUS_WEAPON: return bonus.s_bonus_weapon;
		case eBonusType.BONUS_BOMB: return bonus.s_bonus_bomb;
		case eBonusType.BONUS_COIN_10: return bonus.s_bonus_coin_10;
		case eBonusType.BONUS_COIN_50: return bonus.s_bonus_coin_50;
		case eBonusType.BONUS_COIN_100: return bonus.s_bonus_coin_100;
		case eBonusType.BONUS_COIN_200: return bonus.s_bonus_coin_200;
		case eBonusType.BONUS_SW_ROCKETS: return bonus_sw_rockets;
		case eBonusType.BONUS_SW_TIMEWARP: return bonus_sw_timewarp;
		case eBonusType.BONUS_SW_SHIELD: return bonus_sw_shield;
		case eBonusType.BONUS_SW_LIGHTING: return bonus_sw_lighting;
		}
		// BONUS_COIN, BONUS_RANDOM and BONUS_POINTS.
		return bonus.s_bonus_1;
	}

	/// <summary>
	/// A scattered pickup first flies off in a random direction (the pickups of a boss).
	/// </summary>
	public void SpawnBonus(eBonusType t, Vector3 pos, bool ground, bool scatter)
	{
		GameObject template = GetTemplate(t);
		if (!template)
			return;
		Pickup p = new Pickup();
		p.obj = (GameObject)Instantiate(template, pos, Quaternion.identity);
		p.obj.SetActiveRecursively(true);
		p.type = t;
		p.ground = ground;
		if (scatter)
			p.velocity = new Vector3(Random.Range(-1f, 1f), 0, Random.Range(-1f, 1f)) * scatter_speed;
		m_pickups.Add(p);
	}

	public IEnumerator SpawnMultiBonus(eBonusType t, Vector3 pos)
	{
		int cnt = (t == eBonusType.BONUS_BOSS_5) ? 5 : 10;
		for (int i = 0; i < cnt; i++)
		{
			SpawnBonus(s_boss_types[Random.Range(0, s_boss_types.Length)], pos, false, true);
			yield return new WaitForSeconds(multi_bonus_delay);
		}
	}

	public virtual void Update()
	{
		float dt = Time.deltaTime;
		if (dt == 0 || !player_controller.s_player_transform)
			return;
		Vector3 player_pos = player_controller.s_player_transform.position;
		for (int i = m_pickups.Count - 1; i >= 0; i--)
		{
			Pickup p = (Pickup)m_pickups[i];
			Transform t = p.obj.transform;
			Vector3 pos = t.position + p.velocity * dt;
			p.velocity -= p.velocity * Mathf.Min(1, 2 * dt);
			if (!p.ground)
				pos.y += Mathf.Clamp(player_pos.y - pos.y, -height_speed * dt, height_speed * dt);
			t.position = pos;
			// The player flies above the ground, so only the distance across the map counts.
			float dx = pos.x - player_pos.x;
			float dz = pos.z - player_pos.z;
			if (dx * dx + dz * dz < pickup_radius * pickup_radius)
			{
				player_controller.s_instance.OnBonusPickUp(p.type);
				bonus b = (bonus)p.obj.GetComponent(typeof(bonus));
				if (b)
					b.OnPickUp();
			}
			// Pickups the player has left behind are dropped.
			else if (dz > -100)
				continue;
			Destroy(p.obj);
			m_pickups.RemoveAt(i);
		}
	}

	/// <summary>
	/// The pickups still lying ahead are saved with the checkpoint and come back when it loads.
	/// </summary>
	public void OnSaveCheckPoint()
	{
		string sufix = globals.GetGMSufix();
		for (int i = 0; i < m_pickups.Count; i++)
		{
			Pickup p = (Pickup)m_pickups[i];
			Vector3 pos = p.obj.transform.position;
			PlayerPrefs.SetInt("bonus_type_" + i + sufix, (int)p.type);
			PlayerPrefs.SetInt("bonus_ground_" + i + sufix, p.ground ? 1 : 0);
			PlayerPrefs.SetFloat("bonus_x_" + i + sufix, pos.x);
			PlayerPrefs.SetFloat("bonus_y_" + i + sufix, pos.y);
			PlayerPrefs.SetFloat("bonus_z_" + i + sufix, pos.z);
		}
		PlayerPrefs.SetInt("bonus_cnt" + sufix, m_pickups.Count);
	}

	public void OnLoadCheckPoint()
	{
		string sufix = globals.GetGMSufix();
		int cnt = PlayerPrefs.GetInt("bonus_cnt" + sufix, 0);
		for (int i = 0; i < cnt; i++)
		{
			Vector3 pos = new Vector3(PlayerPrefs.GetFloat("bonus_x_" + i + sufix), PlayerPrefs.GetFloat("bonus_y_" + i + sufix), PlayerPrefs.GetFloat("bonus_z_" + i + sufix));
			SpawnBonus((eBonusType)PlayerPrefs.GetInt("bonus_type_" + i + sufix, 0), pos, PlayerPrefs.GetInt("bonus_ground_" + i + sufix, 0) == 1, false);
		}
	}
}
