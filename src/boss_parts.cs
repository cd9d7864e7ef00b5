/*
 * Treats a boss as a series of parts that break in order: each time the shared health pool
 * empties, the next object in na is darkened, given an explosion effect and marked destroyed, and
 * health refills. Destroying the third part notifies the parent object.
 */
using UnityEngine;

[System.Serializable]
public class boss_parts : MonoBehaviour
{
	public GameObject particle_explosion;
	
	public float health = 100;
	public GameObject[] na;

	Vector3 moveDirection= Vector3.zero;

	float roll;
	private Vector3 start_position = Vector3.zero;
	private bool alive;
	/// <summary>
	/// Refill value, taken from the inspector health in Awake.
	/// </summary>
	float max_health=100;

	/// <summary>
	/// Index of the next part in na to break; after the last one, damage only lowers health.
	/// </summary>
	int destroyed_parts_cnt = 0;

	public void Awake()
	{
		start_position = transform.position;

		alive = true;
		max_health = health;
	}

	public void OnSpawn()
	{
		alive = true;
	}

	public void OnCollisionEnter(Collision collisionInfo)
	{
		if (!alive)
			return;
	}

	public void Update()
	{
		if (!alive)
			return;
	}

	public void OnDamage( float damage)
	{
		if (!alive)
			return;

		health -= damage;

		// Overkill is lost: at 100 health, 150 damage reaches -50, breaks one part, and health
		// resets to 100.
		if (health <= 0 && destroyed_parts_cnt < na.Length)
		{
			GameObject enemy_node = na[ destroyed_parts_cnt];
			health = max_health;

			if (particle_explosion)
			{
				GameObject new_expl_obj = (GameObject)GameObject.Instantiate( particle_explosion, enemy_node.transform.position, Quaternion.identity);
				new_expl_obj.particleEmitter.emit = true;
				new_expl_obj.transform.parent = enemy_node.transform;
				
			}

			// Checked before the increment, so this is the third part broken, index 2.
			if (destroyed_parts_cnt == 2)
			{
				transform.parent.gameObject.SendMessage("OnObjectDestroy", enemy_node);
			}

			enemy_node.renderer.material.color = new Color( 0.2f,0.2f, 0.2f,1);
			
			destroyed_parts_cnt++;
		}
	}
}
