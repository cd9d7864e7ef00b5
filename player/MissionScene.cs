// The mission scene (6 + 2i): one level for every mission, built as a scene file would hold it. The camera flies
// along z at 15 a second and passes, in order: a wave of planes, a checkpoint, ground turrets, a second wave, a
// checkpoint, the boss (a tank whose three gun turrets break in turn), a third wave and the level end, about
// 55 seconds in all. Survival mode draws its waves from GameplaySurvival's templates. Textures, clips and skins
// are blank placeholders named after the field they fill.
using UnityEngine;
using static Scenes;

public static partial class MissionScene
{
	const int c_air_layer = 9, c_ground_layer = 12, c_crushable_layer = 13;

	static Transform s_gui;
	static ExplosionSet[] s_explosions;

	static Material Mat(string name)
	{
		return new Material { name = name };
	}

	static Renderer Mesh(string name, Transform parent, Vector3 local_pos)
	{
		Renderer r = Obj(name, parent, local_pos).AddComponent<Renderer>();
		r.sharedMaterial = Mat(name);
		return r;
	}

	static GameObject Trigger(GameObject obj, Vector3 size)
	{
		BoxCollider box = obj.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = true;
		return obj;
	}

	static explosion Explosion(string name)
	{
		explosion e = Add<explosion>(name);
		e.sound = Sound("sound", e.transform);
		Add<ParticleEmitter>("fire", e.transform);
		Add<ParticleEmitter>("smoke", e.transform);
		return e;
	}

	static destroyable Destroyable(GameObject obj, float health, eExplosionSetType explosion_type)
	{
		destroyable d = obj.AddComponent<destroyable>();
		d.health = health;
		d.explosion_type = explosion_type;
		d.mesh_renderer = Mesh("mesh", obj.transform, Vector3.zero);
		d.mesh_renderer_list = new Renderer[0];
		d.material_hit = Mat("material_hit");
		d.material_destroyed = Mat("material_destroyed");
		d.reflect_damage_list = d.on_path_destroy = d.physical_child_list = new GameObject[0];
		d.on_spawned_destroyed = true;
		return d;
	}

	// The weapon of an enemy: it takes its bullets from BulletSet and aims at the player.
	static weapons EnemyGun(GameObject obj, int layer, params Vector3[] cannons)
	{
		weapons gun = Gun(obj, layer, null, 1, cannons);
		gun.first_shoot_delay = 1;
		return gun;
	}

	// An enemy template, kept inactive: its root is placed and moved, its body holds the scripts (and plays the
	// attack's clip, relative to the root).
	static GameObject Enemy(string name, int layer, float y)
	{
		GameObject root = Obj(name, null, new Vector3(0, y, -100)), body = Obj("body", root.transform, Vector3.zero);
		body.layer = layer;
		root.AddComponent<EnemyInfo>().child_obj = body;
		return body;
	}

	static SplineControllerEx Template(GameObject body)
	{
		SplineControllerEx controller = body.AddComponent<SplineControllerEx>();
		body.transform.parent.gameObject.SetActiveRecursively(false);
		return controller;
	}

	// A plane (layer 9).
	static SplineControllerEx PlaneTemplate()
	{
		GameObject body = Enemy("enemy_plane", c_air_layer, 20);
		destroyable d = Destroyable(body, 20, eExplosionSetType.EXPLOSION_SET_SMALL);
		d.is_plane = true;
		d.take_player_health = 30;
		d.collision_take_health = 100;
		d.deactivate_on_destroy_recursive = true;
		ai_controller_spline ai = body.AddComponent<ai_controller_spline>();
		// Survival steps a wave's weapon up (EnemyWeaponType): its own, then the double and the triple gun.
		ai.weapons_list = new[] { EnemyGun(body, c_air_layer, new Vector3(0, 0, -3)),
			EnemyGun(Obj("gun_double", body.transform, Vector3.zero), c_air_layer, new Vector3(-1, 0, -3), new Vector3(1, 0, -3)),
			EnemyGun(Obj("gun_triple", body.transform, Vector3.zero), c_air_layer, new Vector3(-2, 0, -3), new Vector3(0, 0, -3), new Vector3(2, 0, -3)) };
		ai.pin_list = new Transform[0];
		body.AddComponent<Animation>();
		body.AddComponent<SphereCollider>().isTrigger = true;
		((SphereCollider)body.collider).radius = 5;
		return Template(body);
	}

	// A ground turret (layer 12): it fires on its own once spawned and is left as a wreck that drops a charge of
	// rockets.
	static SplineControllerEx TurretTemplate()
	{
		GameObject body = Enemy("enemy_turret", c_ground_layer, 0);
		destroyable d = Destroyable(body, 40, eExplosionSetType.EXPLOSION_SET_MEDIUM);
		d.enemy_type = eEnemyType.ET_TURRET;
		d.bonus_type = eBonusType.BONUS_SW_ROCKETS;
		ai_controller_spline ai = body.AddComponent<ai_controller_spline>();
		ai.weapons_list = new[] { EnemyGun(body, c_ground_layer, new Vector3(0, 4, 3)) };
		ai.weapons_list[0].cannon_autofire = true;
		ai.weapons_list[0].cannon_firerate = 0.5f;
		ai.pin_list = new Transform[0];
		// Tall enough for the bullets flying at the player's height.
		Trigger(body, new Vector3(10, 60, 10));
		return Template(body);
	}

	// The boss: a tank that drives along its path and crushes what lies there; its three gun turrets break one
	// after another (boss_parts), and the third tells destroyed_counter2 on the tank, which destroys it.
	static SplineControllerEx BossTemplate()
	{
		GameObject tank = Enemy("boss_panzerjager", 0, 0);
		destroyable d = Destroyable(tank, 100, eExplosionSetType.EXPLOSION_SET_BIG);
		d.is_vulnerable = false;
		d.bonus_type = eBonusType.BONUS_BOSS_5;
		d.deactivate_on_destroy_recursive = true;
		destroyed_counter2 counter = tank.AddComponent<destroyed_counter2>();
		counter.destroy_list = new[] { tank };
		ai_controller_spline ai = tank.AddComponent<ai_controller_spline>();
		ai.weapons_list = new[] { EnemyGun(tank, 0, new Vector3(-4, 4, 6), new Vector3(4, 4, 6)) };
		ai.weapons_list[0].cannon_autofire = true;
		ai.pin_list = new Transform[0];
		boss_panzerjager boss = tank.AddComponent<boss_panzerjager>();
		boss.uv_shift_left = Mesh("tread_left", tank.transform, new Vector3(-8, 0, 0)).gameObject.AddComponent<uv_shift>();
		boss.uv_shift_right = Mesh("tread_right", tank.transform, new Vector3(8, 0, 0)).gameObject.AddComponent<uv_shift>();
		boss.hit_material_left = Mat("hit_material_left");
		boss.hit_material_right = Mat("hit_material_right");
		boss.explosion_volumetric = Add<ExplosionVolumetric>("explosion_volumetric");
		boss.explosion_volumetric.explosion_mask = 1 << c_crushable_layer;
		boss.explosion_volumetric.sound = Sound("sound", boss.explosion_volumetric.transform);
		boss.explosion_volumetric.gameObject.AddComponent<Renderer>().sharedMaterial = Mat("explosion_volumetric");
		boss.linked_model_root = Obj("linked_model_root", tank.transform, new Vector3(0, 3, 0));
		Trigger(tank, new Vector3(20, 10, 30));

		GameObject parts_obj = Obj("boss_parts", tank.transform, Vector3.zero);
		parts_obj.layer = c_ground_layer;
		boss_parts parts = parts_obj.AddComponent<boss_parts>();
		parts.health = 300;
		parts.particle_explosion = Add<ParticleEmitter>("particle_explosion").gameObject;
		parts.na = new GameObject[3];
		for (int i = 0; i < 3; i++)
			parts.na[i] = Mesh("part_" + i, parts_obj.transform, new Vector3(6 * i - 6, 4, 0)).gameObject;
		Trigger(parts_obj, new Vector3(18, 60, 26));
		return Template(tank);
	}

	static Spline Path(string name, float duration, params Vector3[] nodes)
	{
		GameObject obj = Obj(name, null, nodes[0]);
		for (int i = 0; i < nodes.Length; i++)
			Obj("p" + i, obj.transform, Vector3.zero).transform.position = nodes[i];
		Spline spline = obj.AddComponent<Spline>();
		spline.Duration = duration;
		return spline;
	}

	// An attack: spawns its attackers at its anchor (or along its spline, shifted as far as the anchor is from
	// the spline's start) when the camera passes it, if it has a trigger.
	static attack_spline Attack(string name, Transform parent, Vector3 pos, bool trigger, SplineControllerEx attacker, int count, Vector3 anchor)
	{
		GameObject obj = Obj(name, parent, pos);
		if (trigger)
			Trigger(obj, new Vector3(200, 10, 2));
		Obj("anchor", obj.transform, Vector3.zero).transform.position = anchor;
		attack_spline attack = obj.AddComponent<attack_spline>();
		attack.attacker = attacker;
		attack.attacker_count = count;
		attack.spawn_delay = 0.7f;
		attack.shoots_cnt = count / 2;
		attack.shoot_delay = 1.5f;
		attack.bonus_type = eBonusType.BONUS_RANDOM;
		return attack;
	}

	static attack_spline Wave(string name, float z, SplineControllerEx planes, Spline path, float shift_z, eBonusType bonus_type)
	{
		attack_spline attack = Attack(name, null, new Vector3(0, 0, z), true, planes, 4, path.transform.position + new Vector3(0, 0, shift_z));
		attack.SplineParent = path;
		attack.bonus_type = bonus_type;
		return attack;
	}

	// A survival attack: the planes fly their clip while they go along with the camera.
	static attack_spline SurvivalPlanes(string name, Transform parent, float z, SplineControllerEx planes, float dir)
	{
		attack_spline attack = Attack(name, parent, new Vector3(0, 0, z), false, planes, 3, new Vector3(-30 * dir, 20, z + 90));
		attack.pos_shift = new Vector3(0, 0, 12);
		attack.anim_clip = new AnimationClip { name = "anim_clip" };
		attack.anim_clip.SetCurve(string.Empty, typeof(Transform), "m_LocalPosition.x", AnimationCurve.Linear(0, 0, 4, 60 * dir));
		attack.anim_clip.SetCurve(string.Empty, typeof(Transform), "m_LocalPosition.z", AnimationCurve.Linear(0, 0, 4, -30));
		attack.follow_camera = attack.gameObject.AddComponent<FollowCamera>();
		attack.follow_camera.follow_camera_stay_time = 3;
		return attack;
	}

	static GameObject Bonus(string name, AudioSource sound_pick)
	{
		GameObject template = Obj(name, null, Vector3.zero);
		template.AddComponent<bonus>().sound_pick = sound_pick;
		template.active = false;
		return template;
	}

	public static void Build()
	{
		Sound("Music", null, true);
		GameObject cam = Obj("Main Camera", null, new Vector3(0, 100, 0));
		cam.transform.rotation = Quaternion.Euler(60, 0, 0);
		cam.AddComponent<Camera>();
		cam.AddComponent<camera_movement>();

		GameObject gui_cam = Obj("GUIManager", null, new Vector3(0, -1000, 0));
		gui_cam.AddComponent<Camera>();
		gui_cam.AddComponent<GUIManager>().gui_camera = gui_cam.camera;
		s_hud = gui_cam.AddComponent<GUIQuadMgr>();
		s_hud.texture = Tex("texture");

		ExplosionSetList explosions = Add<ExplosionSetList>("ExplosionSetList");
		string[] sizes = { "small", "medium", "big" };
		s_explosions = explosions.explosion_sets = new ExplosionSet[3];
		for (int i = 0; i < 3; i++)
			s_explosions[i] = new ExplosionSet { explosion_ground = Explosion("explosion_" + sizes[i] + "_ground"), explosion_air = Explosion("explosion_" + sizes[i] + "_air") };
		explosions.hit_sounds = new[] { Sound("hit_sound_0", explosions.transform), Sound("hit_sound_1", explosions.transform) };
		explosions.hit_particle = Add<ParticleEmitter>("hit_particle", explosions.transform);
		Add<BulletSet>("BulletSet").bullets_managers = new[] { Bullets("enemy_bullets", 50, 10, 4) };

		BonusManager bonuses = Add<BonusManager>("BonusManager");
		AudioSource pick = Sound("sound_pick", bonuses.transform);
		bonuses.bonus_1 = Bonus("bonus_1", pick);
		bonuses.bonus_health = Bonus("bonus_health", pick);
		bonuses.bonus_life = Bonus("bonus_life", pick);
		bonuses.bonus_weapon = Bonus("bonus_weapon", pick);
		bonuses.bonus_coin_10 = Bonus("bonus_coin_10", pick);
		bonuses.bonus_coin_50 = Bonus("bonus_coin_50", pick);
		bonuses.bonus_coin_100 = Bonus("bonus_coin_100", pick);
		bonuses.bonus_coin_200 = Bonus("bonus_coin_200", pick);
		bonuses.bonus_bomb = Bonus("bonus_bomb", pick);
		bonuses.bonus_sw_rockets = Bonus("bonus_sw_rockets", pick);
		bonuses.bonus_sw_timewarp = Bonus("bonus_sw_timewarp", pick);
		bonuses.bonus_sw_shield = Bonus("bonus_sw_shield", pick);
		bonuses.bonus_sw_lighting = Bonus("bonus_sw_lighting", pick);

		player_controller player = Player();
		GameObject pause = new GameObject("gui_pause_menu");
		Settings(pause, Sound("button_sound", pause.transform)).in_game = true;
		pause.AddComponent<gui_pause_menu>().mySkin = Skin();
		player.gui_pause_menu = pause;
		Add<gui_game_over>("gui_game_over").mySkin = Skin();
		Add<gui_victory>("gui_victory").mySkin = Skin();

		// The ground, drawn near the camera only.
		Transform world = Add<WorldClipper>("world").transform;
		for (int z = 0; z <= 900; z += 100)
			Mesh("ground_" + z, world, new Vector3(0, 0, z));

		SplineControllerEx planes = PlaneTemplate(), turrets = TurretTemplate(), boss = BossTemplate();
		Spline from_left = Path("path_from_left", 7, new Vector3(-45, 20, 180), new Vector3(-15, 20, 170), new Vector3(15, 20, 150), new Vector3(45, 20, 115));
		Spline from_right = Path("path_from_right", 7, new Vector3(45, 20, 440), new Vector3(15, 20, 430), new Vector3(-15, 20, 410), new Vector3(-45, 20, 375));
		Wave("attack_wave_1", 60, planes, from_left, 0, eBonusType.BONUS_WEAPON);
		Trigger(Obj("checkpoint_1", null, new Vector3(0, 0, 200)), new Vector3(200, 10, 2));
		attack_spline ground = Attack("attack_turrets", null, new Vector3(0, 0, 240), true, turrets, 2, new Vector3(0, 0, 360));
		ground.pos_shift = new Vector3(25, 0, 0);
		ground.bonus_type = eBonusType.BONUS_COIN;
		Wave("attack_wave_2", 300, planes, from_right, 0, eBonusType.BONUS_RANDOM);
		Trigger(Obj("checkpoint_2", null, new Vector3(0, 0, 420)), new Vector3(200, 10, 2));
		attack_spline boss_attack = Attack("attack_boss", null, new Vector3(0, 0, 460), true, boss, 1, new Vector3(0, 0, 600));
		boss_attack.SplineParent = Path("path_boss", 20, new Vector3(0, 0, 600), new Vector3(12, 0, 680), new Vector3(-12, 0, 760), new Vector3(0, 0, 840));
		boss_attack.bonus_type = eBonusType.BONUS_LIFE;
		// A bunker on the tank's way, for it to crush; it held a health pack.
		GameObject bunker = Obj("bunker", world, new Vector3(6, 0, 640));
		bunker.layer = c_crushable_layer;
		destroyable bunker_d = Destroyable(bunker, 10, eExplosionSetType.EXPLOSION_SET_MEDIUM);
		bunker_d.on_spawned_destroyed = false;
		bunker_d.bonus_type = eBonusType.BONUS_HEALTH;
		Trigger(bunker, new Vector3(8, 8, 8));
		Wave("attack_wave_3", 600, planes, from_left, 560, eBonusType.BONUS_COIN_100);
		Trigger(Obj("level_end", null, new Vector3(0, 0, 800)), new Vector3(200, 10, 2));

		// Survival draws its waves from these; the last two are one group ("_#2"), flown one after the other.
		Transform survival = Add<GameplaySurvival>("GameplaySurvival").transform;
		attack_spline survival_turrets = Attack("s1_turrets", survival, Vector3.zero, false, turrets, 2, new Vector3(-15, 0, 120));
		survival_turrets.pos_shift = new Vector3(30, 0, 0);
		SurvivalPlanes("s2_planes", survival, 0, planes, 1);
		SurvivalPlanes("s3_planes_#2", survival, 45, planes, -1);
	}
}
