// The level's moving parts: enemy paths, attack waves, the camera's triggers, weapons and bullets.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
	// Makes player_controller's calls to the camera and the enemies each frame, for levels that need no player.
	class LevelDriver : MonoBehaviour
	{
		/// <summary>
		/// Camera state is updated before the camera position each frame. The enemies follow in
		/// LateUpdate, so they always see this frame's camera.
		/// </summary>
		public void Update()
		{
			camera_movement.s_instance.UpdateInternal();
			camera_movement.s_instance.UpdateCameraPosition();
		}

		public void LateUpdate() { EnemyManager.UpdateInternalAll(); }
	}

	/// <summary>
	/// Keeps each OnDamage amount, so the weapon test counts the hits that land.
	/// </summary>
	class DamageCounter : MonoBehaviour
	{
		public List<float> hits = new List<float>();
		public void OnDamage(float damage) { hits.Add(damage); }
	}

	/// <summary>
	/// Counts OnPathDestroy messages from attackers that list this object in on_path_destroy.
	/// </summary>
	class PathDestroyCounter : MonoBehaviour
	{
		public int count;
		public void OnPathDestroy() { count++; }
	}

	/// <summary>
	/// Sets arcade mode and a camera moving at camera_speed. With speed 0 the camera stays still,
	/// and an attack starts only when OnTriggerEnterMy is called directly.
	/// </summary>
	static void Level(float camera_speed)
	{
		globals.s_game_mode = (int)eGameMode.GM_ARCADE;
		GameObject cam = new GameObject("camera");
		cam.AddComponent<camera_movement>().speed = camera_speed;
		cam.AddComponent<LevelDriver>();
	}

	/// <summary>
	/// Builds an inactive enemy template: a root whose EnemyInfo points at the child "body", which
	/// carries a destroyable with 10 health and the spline controller. Copies appear as
	/// "name(Clone)", which Spawned finds.
	/// </summary>
	static SplineControllerEx Template(string name)
	{
		GameObject enemy = new GameObject(name), body = new GameObject("body");
		body.transform.parent = enemy.transform;
		enemy.AddComponent<EnemyInfo>().child_obj = body;
		destroyable d = body.AddComponent<destroyable>();
		d.health = 10;
		d.on_spawned_destroyed = true;
		// The chained assignment gives all three fields the same empty array instance.
		d.reflect_damage_list = d.on_path_destroy = d.physical_child_list = new GameObject[0];
		d.mesh_renderer_list = new Renderer[0];
		SplineControllerEx controller = body.AddComponent<SplineControllerEx>();
		enemy.SetActiveRecursively(false);
		return controller;
	}

	/// <summary>
	/// Places an attack_spline at z. With trigger set, a trigger box lets the moving camera fire
	/// it; without one it is started only by a direct call.
	/// </summary>
	static attack_spline Attack(string name, SplineControllerEx attacker, float z, bool trigger)
	{
		GameObject obj = new GameObject(name);
		obj.transform.position = new Vector3(0, 0, z);
		if (trigger)
			obj.AddComponent<BoxCollider>().isTrigger = true;
		attack_spline attack = obj.AddComponent<attack_spline>();
		attack.attacker = attacker;
		attack.use_spline_pos = false;
		return attack;
	}

	static GameObject[] Spawned(string name)
	{
		return EngineHost.GameObjects.Where(g => g.name == name + "(Clone)").ToArray();
	}

	static void Near(Vector3 expected, Vector3 actual, float tolerance)
	{
		Assert.True((expected - actual).magnitude < tolerance, "expected " + expected + ", got " + actual);
	}

	// A spline without orientation takes its nodes as one with it does.
	[Theory]
	[InlineData(eWrapMode.ONCE, eOrientationMode.TANGENT)]
	[InlineData(eWrapMode.LOOP, eOrientationMode.NONE)]
	public void EnemyPassesItsSplineNodesAtTheirTimesThenStopsOrLoops(eWrapMode wrap_mode, eOrientationMode orientation)
	{
		TestEngine.Reset();
		attack_spline attack = null;
		TestEngine.Scene(() => {
			Level(0);
			GameObject path = new GameObject("path");
			// The path has two segments over a Duration of 2 s, so nodes 1 and 2 fall at 1 s and 2
			// s.
			Vector3[] points = { Vector3.zero, new Vector3(10, 0, 0), new Vector3(10, 0, 10) };
			for (int i = 0; i < points.Length; i++) {
				GameObject node = new GameObject("P" + i);
				node.transform.parent = path.transform;
				node.transform.position = points[i];
			}
			Spline spline = path.AddComponent<Spline>();
			spline.Duration = 2;
			spline.WrapMode = wrap_mode;
			spline.OrientationMode = orientation;
			attack = Attack("attack", Template("enemy"), 0, false);
			attack.SplineParent = spline;
		});
		TestEngine.Frames(1);
		attack.OnTriggerEnterMy();
		Transform enemy = Spawned("enemy").Single().transform;

		// Nodes 1 and 2 are at 1 s and 2 s (Duration over two segments).
		TestEngine.Frames(30);
		Near(new Vector3(10, 0, 0), enemy.position, 0.6f);
		TestEngine.Frames(30);
		Near(new Vector3(10, 0, 10), enemy.position, 0.6f);

		// After 31 more frames: ONCE must hold exactly at the last node. LOOP has wrapped about 1
		// s into the next pass, so it must be near node 1.
		TestEngine.Frames(31);
		if (wrap_mode == eWrapMode.ONCE)
			Near(new Vector3(10, 0, 10), enemy.position, 0.001f);
		else
			Near(new Vector3(10, 0, 0), enemy.position, 1f);
		// The enemy still exists when its path ends, in either wrap mode.
		Assert.True(enemy);
		Assert.Empty(EngineHost.Errors);
	}

	// On a destroyable path the dead attackers leave it: its destruction reaches only the living ones.
	[Fact]
	public void WaveSpawnsItsAttackersSpawnDelayApartAndDropsItsBonusWhereTheLastDies()
	{
		TestEngine.Reset();
		attack_spline attack = null;
		PathDestroyCounter counter = null;
		TestEngine.Scene(() => {
			Level(0);
			GameObject coin = new GameObject("coin");
			coin.active = false;
			new GameObject("bonuses").AddComponent<BonusManager>().bonus_1 = coin;
			counter = new GameObject("bridge").AddComponent<PathDestroyCounter>();
			SplineControllerEx attacker = Template("enemy");
			attacker.GetComponent<destroyable>().on_path_destroy = new[] { counter.gameObject };
			attack = Attack("attack", attacker, 0, false);
			attack.destroyable_path = true;
			attack.destroyable_time = 3;
			attack.attacker_count = 3;
			// With a 0.5 s delay, copies spawn at 0, 0.5 and 1 s. That gives one copy after frame
			// 13, two after 19 and three after 34. pos_shift spaces them 10 apart in x.
			attack.spawn_delay = 0.5f;
			attack.pos_shift = new Vector3(10, 0, 0);
			attack.use_spline_pos = true;
			GameObject anchor = new GameObject("anchor");
			anchor.transform.parent = attack.transform;
			anchor.transform.position = new Vector3(0, 0, 50);
		});
		TestEngine.Frames(1);
		attack.OnTriggerEnterMy();
		Assert.Single(Spawned("enemy"));
		TestEngine.Frames(12);
		Assert.Single(Spawned("enemy"));
		TestEngine.Frames(6);
		Assert.Equal(2, Spawned("enemy").Length);
		TestEngine.Frames(15);
		Assert.Equal(3, Spawned("enemy").Length);
		TestEngine.Frames(30);
		GameObject[] enemies = Spawned("enemy");
		Assert.Equal(new[] { 0f, 10f, 20f }, enemies.Select(e => e.transform.position.x));

		// Killed as a bullet kills: the bonus waits for the last of the three.
		foreach (int i in new[] { 0, 2, 1 }) {
			Assert.Empty(Spawned("coin"));
			enemies[i].transform.Find("body").gameObject.SendMessage("OnDamage", 100f);
		}
		// enemies[1], at x 10, dies last, and the coin's x matches it.
		Near(new Vector3(10, 0, 50), Spawned("coin").Single().transform.position, 0.001f);
		attack.OnPathDestroy();
		TestEngine.Frames(60);
		Assert.Equal(3, counter.count);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void CameraFiresEachTriggerOnceInOrderAndACheckpointLoadSkipsThoseBehindIt()
	{
		// The same build runs in both halves, so the checkpoint case sees an identical level after
		// the reset.
		System.Action build = () => {
			Level(15);
			Attack("A", Template("a"), 10, true);
			Attack("B", Template("b"), 20, true);
			Attack("C", Template("c"), 30, true);
			Attack("no trigger", Template("d"), 15, false);
		};
		TestEngine.Reset();
		TestEngine.Scene(build);
		System.Func<string[]> spawned = () => EngineHost.GameObjects.Select(g => g.name).Where(n => n.EndsWith("(Clone)")).ToArray();

		// At speed 15 the camera reaches about z 15 after 30 frames, firing only A at 10. By 90
		// frames it has passed 20 and 30 too. "no trigger" at 15 has no collider and never spawns.
		TestEngine.Frames(30);
		Assert.Equal(new[] { "a(Clone)" }, spawned());
		TestEngine.Frames(60);
		Assert.Equal(new[] { "a(Clone)", "b(Clone)", "c(Clone)" }, spawned());

		// A checkpoint load puts the camera at z 25 and seeks the triggers, as player_controller.OnLoadCheckpoint does.
		TestEngine.Reset();
		TestEngine.Scene(build);
		camera_movement.s_camera_transform.position = new Vector3(0, 0, 25);
		camera_movement.s_instance.SeekTriggers(false);
		TestEngine.Frames(30);
		// A and B lie behind z 25 and are skipped. Only C, at 30, fires in the next 30 frames.
		Assert.Equal(new[] { "c(Clone)" }, spawned());
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void WeaponFiresAtCannonFirerateAndStopsWhenDisabled()
	{
		TestEngine.Reset();
		TestEngine.Mission();
		TestEngine.Click("Resume");
		GameObject cannon = new GameObject("cannon"), obj = new GameObject("gun");
		obj.layer = cannon.layer = 10;
		// The gun's object stays inactive until every weapon field is set, then it is activated.
		obj.active = false;
		cannon.transform.parent = obj.transform;
		weapons gun = obj.AddComponent<weapons>();
		gun.bullet_canon_mng = new GameObject("bullets").AddComponent<BulletsManager>();
		gun.cannon_list = new[] { cannon.transform };
		gun.shoot_particle_list = new ParticleEmitter[0];
		gun.cannon_firerate = 4;
		gun.first_shoot_delay = 0.5f;
		obj.active = true;
		GameObject enemy = new GameObject("enemy");
		enemy.layer = 9;
		enemy.transform.position = new Vector3(0, 0, 20);
		enemy.AddComponent<BoxCollider>().size = new Vector3(4, 4, 4);
		DamageCounter target = enemy.AddComponent<DamageCounter>();

		gun.EnableShooting(true);
		// Shots at 0.5 s, then every 0.25 s: 0.5 to 2.0 s is seven; each reaches the enemy 0.2 s later.
		TestEngine.Frames(63);
		gun.EnableShooting(false);
		// These frames let shots already in flight land. The last, fired at 2.0 s, reaches the
		// enemy at 2.2 s, after shooting stopped near 2.1 s.
		TestEngine.Frames(60);
		Assert.Equal(7, target.hits.Count);
		Assert.Empty(EngineHost.Errors);
	}

	[Theory]
	[InlineData(4f, true)]
	[InlineData(8f, false)]
	public void EnemyBulletDamagesThePlayerOnlyWithinTheHitRadius(float side, bool hit)
	{
		TestEngine.Reset();
		player_controller player = TestEngine.Mission();
		TestEngine.Click("Resume");
		BulletsManager bullets = new GameObject("bullets").AddComponent<BulletsManager>();
		float health = player.health;

		// Head-on from 60 ahead, side units off the player's line (the hit radius is 6).
		bullets.EmitBullet(bullets.transform, player.transform.position + new Vector3(side, 0, 60), Quaternion.Euler(0, 180, 0));
		TestEngine.Frames(30);
		// With the hit radius of 6, the 4-unit offset costs health and the 8-unit offset leaves it
		// unchanged.
		Assert.Equal(hit, player.health < health);
		Assert.Empty(EngineHost.Errors);
	}
}
