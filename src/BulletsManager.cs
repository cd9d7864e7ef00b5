/*
 * Each manager adds itself to a shared static list when it wakes, so one UpdateInternalAll call
 * moves the bullets of every manager. EmitBullet queues a bullet, and UpdateInternal moves, tests
 * and removes it.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Flies the bullets of one kind. The player's bullets hit enemy colliders (bullet.s_enemy_layer_mask) on their way;
/// enemy bullets hit the player within player_controller.s_player_hit_radius_sq. A hit sends OnDamage with damage
/// to the object hit.
/// </summary>
[System.Serializable]
public class BulletsManager : MonoBehaviour
{
	public float speed = 100;
	public float damage = 10;
	public float life_time = 3;

	[System.NonSerialized]
	static ArrayList s_managers = new ArrayList();

	ArrayList m_bullets = new ArrayList();

	public void Awake()
	{
		// The Contains check keeps a manager that wakes twice from being moved twice a frame.
		if (!s_managers.Contains(this))
			s_managers.Add(this);
	}

	public void EmitBullet(Transform cannon, Vector3 pos, Quaternion rot)
	{
		// A cannon on layer 10 marks the bullet as the player's.
		m_bullets.Add(new bullet(pos, rot * Vector3.forward * speed, life_time, cannon.gameObject.layer == 10));
	}

	public static void UpdateInternalAll()
	{
		// Both loops run back to front, so RemoveAt never skips an entry.
		for (int i = s_managers.Count - 1; i >= 0; --i)
		{
			BulletsManager manager = (BulletsManager)s_managers[i];
			if (!manager)
				s_managers.RemoveAt(i);
			else if (manager.gameObject.active)
				manager.UpdateInternal();
		}
	}

	void UpdateInternal()
	{
		float dt = Time.deltaTime;
		RaycastHit hit;

		for (int i = m_bullets.Count - 1; i >= 0; --i)
		{
			bullet b = (bullet)m_bullets[i];
			Vector3 move = b.velocity * dt;
			b.life_time -= dt;

			GameObject hit_obj = null;
			if (b.player)
			{
				// The ray covers only this frame's move. A zero move is not cast at all.
				if (move != Vector3.zero && Physics.Raycast(new Ray(b.pos, move), out hit, move.magnitude, bullet.s_enemy_layer_mask))
					hit_obj = hit.collider.gameObject;
			}
			else if (player_controller.s_player && (b.pos + move - player_controller.s_player_pos).sqrMagnitude <= player_controller.s_player_hit_radius_sq)
				hit_obj = player_controller.s_player;

			b.pos += move;
			if (hit_obj)
				hit_obj.SendMessage("OnDamage", damage, SendMessageOptions.DontRequireReceiver);
			if (hit_obj || b.life_time <= 0)
				m_bullets.RemoveAt(i);
		}
	}
}
