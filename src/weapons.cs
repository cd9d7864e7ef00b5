/*
 * Fires bullets from a set of cannon transforms on a repeating timer, either as particles from one
 * ParticleEmitter or through a BulletsManager. EnableShooting starts and stops a repeating
 * OnCannonFire call. Each tick fires every cannon, or the next cannon in turn, or starts the
 * SpreadCannonFire coroutine, which sweeps a fan of bullets through an angle over spread_rot_time.
 * CreateBullet reads the m_angle_offset that these callers set, and for enemy weapons aims at the
 * player. OnBombFire fires a bomb volley and counts down a reload shown by the player controller.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class weapons : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// For the player weapon this manager is used whenever it is set, even if bullet_particle is
    /// also set; enemy weapons use it only when bullet_particle is absent.
    /// </summary>
    public BulletsManager bullet_canon_mng;
    public eBulletType bullet_type = eBulletType.BULLET_NONE;
    public float bullet_speed;
    public UnityEngine.Transform[] cannon_list;
    /// <summary>
    /// Shots per second; Awake turns the default 8 into a 0.125 second interval between
    /// OnCannonFire calls.
    /// </summary>
    public float cannon_firerate = 8f;
    public bool cannon_autofire;
    public bool canon_use_pitch;
    public bool shoot_enemy_height = true;
    public bool shoot_to_enemy = true;
    /// <summary>
    /// When set, each tick fires only the next cannon in cannon_list, cycling through them, instead
    /// of all cannons at once.
    /// </summary>
    public bool one_shot_per_cannon;
    /// <summary>
    /// Total fan angle in degrees, split across spread_cnt bullets.
    /// </summary>
    public float spread_range_angle;
    public float spread_range_offset;
    public float spread_cnt;
    /// <summary>
    /// Angle the whole fan turns through during one sweep of spread_rot_time seconds.
    /// </summary>
    public float spread_rot_angle;
    /// <summary>
    /// Nonzero turns the fan about the cannon's local Y axis, zero about X; read only by the enemy
    /// branch that keeps the full cannon rotation.
    /// </summary>
    public int spread_rot_axis_XYZ = 1;
    public float spread_rot_time;
    public float spread_firerate;
    /// <summary>
    /// Distance each particle bullet is pushed out from the spawn point along its fan heading;
    /// spread_pos_angle_weight scales how much of the fan angle turns the bullet itself.
    /// </summary>
    public float spread_pos_offset;
    public float spread_pos_angle_weight;
    public UnityEngine.ParticleEmitter bullet_particle;
    /// <summary>
    /// During a sweep, keeps the particle emitter emitting for the whole sweep instead of emitting
    /// per volley.
    /// </summary>
    public bool fixed_bullet_particler;
    public UnityEngine.ParticleEmitter shoot_particle;
    public UnityEngine.ParticleEmitter[] shoot_particle_list;
    public UnityEngine.AudioSource shoot_sound;
    public bool sound_only_first_bullet;
    public float first_shoot_delay = 1f;
    public UnityEngine.Animation play_animation;
    /// <summary>
    /// Target transform; set only for non-player weapons with shoot_to_enemy.
    /// </summary>
    private UnityEngine.Transform m_enemy_plane;
    /// <summary>
    /// Seconds between fire ticks, also used as the bomb reload time.
    /// </summary>
    private float m_cannon_timer;
    /// <summary>
    /// Loop counters held as fields and reused by several methods.
    /// </summary>
    private int ix;
    private int si;
    /// <summary>
    /// Next cannon for one_shot_per_cannon mode, wrapped back to 0 after the last.
    /// </summary>
    private int m_cannon_ix;
    private UnityEngine.Transform m_owner_transform;
    /// <summary>
    /// Yaw offset in degrees that CreateBullet adds to every bullet; only the sweep changes it, so
    /// plain ticks use whatever value it last held.
    /// </summary>
    private float m_angle_offset;
    /// <summary>
    /// Remaining sweep time; nonzero means a sweep is running, which OnCannonFire checks before
    /// starting another.
    /// </summary>
    private float m_spread_rot_time;
    private float m_inv_spread_rot_time = 1f;
    /// <summary>
    /// Interval between sweep volleys; stays 1 second when spread_firerate is not positive.
    /// </summary>
    private float m_spread_cannon_timer = 1f;
    private float m_spread_rot_angle;
    private bool m_shooting_enabled;
    private float m_spread_angle_part;
    private bool m_player_weapon;
    private UnityEngine.Transform m_bullet_particle_transform;
    private float m_bomb_reloading_timer;
    private int m_cannon_cnt;
    private int m_shoot_particle_cnt;
    private float m_first_shoot_delay = 1f;
    private float m_orig_bullet_speed;
    [NonSerialized]
    public static UnityEngine.Vector3 s_cannon_pos;

    public virtual void Awake()
    {
        // Layer 10 marks the player's weapon; this flag picks the branch in CreateBullet and
        // whether Start assigns a target.
        m_player_weapon = gameObject.layer == 10;
        // With neither bullet source assigned, the weapon is handed to BulletSet.SetWeaponBullet.
        if (!bullet_canon_mng && !bullet_particle) BulletSet.SetWeaponBullet(this);
        // Step between fan bullets: 60 degrees over 4 bullets gives 60 / 3 = 20, so offsets 0, 20,
        // 40, 60 from the start; one bullet or fewer gives 0 and avoids dividing by zero.
        m_spread_angle_part = spread_cnt <= 1 ? 0 : spread_range_angle / (spread_cnt - 1);
        m_bullet_particle_transform = !bullet_particle ? null : bullet_particle.transform;
        m_cannon_timer = 1f / cannon_firerate;
        if (!(spread_firerate <= 0)) m_spread_cannon_timer = 1f / spread_firerate;
        // Cached counts bound every fire loop and the wrap of m_cannon_ix.
        m_cannon_cnt = RuntimeServices.UnboxInt32(Extensions.get_length(cannon_list));
        m_shoot_particle_cnt = RuntimeServices.UnboxInt32(Extensions.get_length(shoot_particle_list));
        m_first_shoot_delay = first_shoot_delay;
        // The emitter's configured forward speed is saved so CreateBullet can restore it after
        // emitting at bullet_speed.
        m_orig_bullet_speed = !bullet_particle ? 0 : bullet_particle.localVelocity.z;
        if (!(spread_rot_time <= 0)) m_inv_spread_rot_time = 1f / spread_rot_time;
    }

    public virtual void Start()
    {
        // Enemy weapons aim at the player's transform; player weapons keep no target.
        if (!m_player_weapon && shoot_to_enemy) m_enemy_plane = player_controller.s_player_transform;
    }

    public virtual void OnSpawn()
    {
        m_first_shoot_delay = first_shoot_delay;
        if (cannon_autofire) EnableShooting(true);
    }

    public virtual void InitWeapon() {
        m_first_shoot_delay = first_shoot_delay;
    }

    public virtual void OnDisable() {
        EnableShooting(false);
    }

    public virtual void OnDestroyMy() {
        EnableShooting(false);
        if (play_animation) play_animation.Stop();
    }

    /// <summary>
    /// If already shooting, restarts the repeating call with the new first delay; otherwise the
    /// delay waits for the next EnableShooting(true).
    /// </summary>
    public virtual void SetShootDelay(float _shoot_delay)
    {
        m_first_shoot_delay = _shoot_delay;
        if (m_shooting_enabled) {
            CancelInvoke("OnCannonFire");
            InvokeRepeating("OnCannonFire", m_first_shoot_delay, m_cannon_timer);
            m_spread_rot_time = 0;
        }
    }

    /// <summary>
    /// A running repeat keeps its old interval; the new one applies when shooting is restarted and
    /// to the next bomb reload.
    /// </summary>
    public virtual void SetFirerate(float _cannon_firerate) { m_cannon_timer = 1f / _cannon_firerate; }

    public virtual void OnCannonFire()
    {
        // A sweep starts only when spread_cnt is nonzero, spread_rot_time positive and no sweep is
        // running; a tick that arrives while a sweep runs fires the plain volley below instead.
        if ((spread_cnt != 0 && !(spread_rot_time <= 0)) && m_spread_rot_time == 0) StartCoroutine_Auto(SpreadCannonFire()); else {
            if (shoot_sound && AudioListener.volume != 0) {
                // Stop then Play restarts the sound from its beginning on every shot.
                shoot_sound.Stop();
                shoot_sound.Play();
            }
            if (one_shot_per_cannon) {
                // A muzzle particle shows only if the list has one at this cannon's index.
                if (m_cannon_ix < m_shoot_particle_cnt) shoot_particle_list[m_cannon_ix].Emit(1);
                if (m_cannon_ix < m_cannon_cnt) CreateBullet(cannon_list[m_cannon_ix]);
                ++m_cannon_ix;
                if (m_cannon_ix >= m_cannon_cnt) m_cannon_ix = 0;
            } else {
                // A single shoot_particle takes priority over the list.
                if (shoot_particle) shoot_particle.Emit(1); else if (m_shoot_particle_cnt != 0) {
                    ix = 0;
                    for (; ix < m_shoot_particle_cnt; ++ix) shoot_particle_list[ix].Emit(1);
                }
                ix = 0;
                for (; ix < m_cannon_cnt; ++ix) CreateBullet(cannon_list[ix]);
            }
        }
    }

    /// <summary>
    /// With a zero interval, the next OnBombFire sets no reload time, so its reload loop ends at
    /// once.
    /// </summary>
    public virtual void ResetCannonTimer() { m_cannon_timer = 0; }

    /// <summary>
    /// Runs one sweep lasting spread_rot_time: either leaves the particle emitter on throughout, or
    /// fires a volley every m_spread_cannon_timer seconds while the fan turns from 0 up to
    /// spread_rot_angle.
    /// </summary>
    public virtual System.Collections.IEnumerator SpreadCannonFire()
    {
        if (sound_only_first_bullet && shoot_sound && AudioListener.volume != 0) {
            shoot_sound.Stop();
            shoot_sound.Play();
        }
        // A nonzero remaining time marks the sweep as running.
        m_spread_rot_time = spread_rot_time;
        m_spread_rot_angle = 0;
        if (play_animation) {
            play_animation.Play();
            System.Collections.IEnumerator e = UnityRuntimeServices.GetEnumerator(play_animation);
            while (e.MoveNext()) {
                object animState_loopVariable = e.Current;
                UnityEngine.AnimationState animState = (UnityEngine.AnimationState)RuntimeServices.Coerce(animState_loopVariable, typeof(UnityEngine.AnimationState));
                // Scales playback so the clip spans the sweep: a 2 second clip over a 4 second
                // sweep plays at speed 0.5.
                animState.speed = play_animation.clip.length / spread_rot_time;
                UnityRuntimeServices.Update(e, animState);
            }
        }
        if (fixed_bullet_particler && bullet_particle) {
            bullet_particle.gameObject.active = true;
            bullet_particle.emit = true;
            bullet_particle.Emit(1);
            // The emitter stays on for the whole sweep, then is switched off.
            yield return new UnityEngine.WaitForSeconds(m_spread_rot_time);
            m_spread_rot_time = 0;
            bullet_particle.emit = false;
        } else {
            float temp_cannon_timer = 0;
            while (m_spread_rot_time > 0) {
                // Per-frame countdown; starting at 0 makes the first volley fire on the first
                // frame.
                temp_cannon_timer = Mathf.Max(temp_cannon_timer - Time.deltaTime, (float)0);
                if (temp_cannon_timer == 0) {
                    m_spread_rot_time = Mathf.Max(m_spread_rot_time - m_spread_cannon_timer, (float)0);
                    // With spread_rot_time 2 and interval 0.5, remaining time goes 1.5, 1, 0.5, 0,
                    // giving fractions 0.25, 0.5, 0.75, 1, so a 40 degree spread_rot_angle turns
                    // the fan 10, 20, 30, 40; the loop ends when remaining reaches 0.
                    m_spread_rot_angle = spread_rot_angle * (1f - m_spread_rot_time * m_inv_spread_rot_time);
                    if (shoot_sound && !sound_only_first_bullet && AudioListener.volume != 0) {
                        shoot_sound.Stop();
                        shoot_sound.Play();
                    }
                    temp_cannon_timer = m_spread_cannon_timer;
                    // Each volley starts at spread_range_offset plus the current rotation; the
                    // loops below add m_spread_angle_part per fan step.
                    m_angle_offset = spread_range_offset + m_spread_rot_angle;
                    if (one_shot_per_cannon) {
                        if (m_cannon_ix < m_shoot_particle_cnt) shoot_particle_list[m_cannon_ix].Emit(1);
                        if (m_cannon_ix < m_cannon_cnt) {
                            si = 0;
                            // Fires the whole fan from this one cannon, stepping the offset after
                            // each bullet.
                            for (; si < spread_cnt; m_angle_offset += m_spread_angle_part, ++si) CreateBullet(cannon_list[m_cannon_ix]);
                        }
                        ++m_cannon_ix;
                        if (m_cannon_ix >= m_cannon_cnt) m_cannon_ix = 0;
                    } else {
                        if (shoot_particle) shoot_particle.Emit(1); else if (m_shoot_particle_cnt != 0) {
                            ix = 0;
                            for (; ix < m_shoot_particle_cnt; ++ix) shoot_particle_list[ix].Emit(1);
                        }
                        si = 0;
                        while (si < spread_cnt) {
                            ix = 0;
                            // Each fan step fires from every cannon before the angle advances.
                            for (; ix < m_cannon_cnt; ++ix) CreateBullet(cannon_list[ix]);
                            m_angle_offset += m_spread_angle_part;
                            ++si;
                        }
                    }
                }
                yield return null;
            }
        }
    }

    /// <summary>
    /// Fires one bomb per cannon with the given rotation, then counts a reload of m_cannon_timer
    /// seconds down per frame while the player controller shows and updates its reload bar.
    /// </summary>
    public virtual System.Collections.IEnumerator OnBombFire(UnityEngine.Quaternion bomb_rot)
    {
        // Calls during a reload do nothing.
        if (m_bomb_reloading_timer != 0) yield break;
        ix = 0;
        for (; ix < m_cannon_cnt; ++ix) CreateBombBullet(cannon_list[ix], bomb_rot);
        m_bomb_reloading_timer = m_cannon_timer;
        player_controller.s_instance.StartCoroutine_Auto(player_controller.s_instance.ShowBombReloadBar(true));
        while (m_bomb_reloading_timer != 0) {
            m_bomb_reloading_timer -= Time.deltaTime;
            player_controller.s_instance.UpdateBombReloadBar();
            yield return null;
            // Values under 0.01, including negative overshoot, snap to 0 so the loop's nonzero
            // test ends it.
            if (!(m_bomb_reloading_timer >= 0.01f)) m_bomb_reloading_timer = 0;
        }
        player_controller.s_instance.StartCoroutine_Auto(player_controller.s_instance.ShowBombReloadBar(false));
    }

    public virtual void SetOwnerTransform(UnityEngine.Transform owner_transform) { m_owner_transform = owner_transform; }

    /// <summary>
    /// Emits one bullet with yaw offset m_angle_offset. Player weapons fire from the cannon as it
    /// stands. Enemy weapons choose a spawn point and heading: with canon_use_pitch the spawn is
    /// where the camera-to-cannon ray meets the player plane; with a target the heading looks at
    /// it, else the cannon's yaw is used. s_cannon_pos holds the chosen spawn.
    /// </summary>
    public virtual void CreateBullet(UnityEngine.Transform cannon_transform)
    {
        if (m_player_weapon) {
            if (bullet_particle && !bullet_canon_mng) {
                m_bullet_particle_transform.position = cannon_transform.position;
                m_bullet_particle_transform.rotation = cannon_transform.rotation;
                bullet_particle.Emit(1);
            } else bullet_canon_mng.EmitBullet(cannon_transform, cannon_transform.position, UnityEngine.Quaternion.Euler(0, cannon_transform.rotation.eulerAngles.y + m_angle_offset, (float)0));
        } else {
            // A missing cannon transform fires nothing.
            if (!cannon_transform) return;
            s_cannon_pos = cannon_transform.position;
            if (canon_use_pitch) {
                UnityEngine.Ray ray = new UnityEngine.Ray();
                UnityEngine.Vector3 ray_vec = new UnityEngine.Vector3();
                float plane_hit_dist = 0;
                if (m_enemy_plane) {
                    // Projects the cannon onto the player plane along the camera's line of sight,
                    // so the bullet starts where the cannon appears on that plane; if the ray
                    // misses, nothing fires.
                    ray.origin = camera_movement.s_camera_pos;
                    ray_vec = cannon_transform.position - ray.origin;
                    ray_vec.Normalize();
                    ray.direction = ray_vec;
                    if (player_controller.s_player_plane.Raycast(ray, out plane_hit_dist)) {
                        s_cannon_pos = ray.GetPoint(plane_hit_dist);
                        UnityEngine.Vector3 _vec = (UnityEngine.Vector3)(m_enemy_plane.position - s_cannon_pos);
                        // Lead on z: adds s_speed times distance over bullet speed; speed 5,
                        // distance 20 and bullet speed 40 add 2.5.
                        if (bullet_particle) _vec.z = _vec.z + (camera_movement.s_speed * _vec.magnitude / bullet_particle.localVelocity.z);
                        UnityEngine.Quaternion qrot = new UnityEngine.Quaternion();
                        qrot.SetLookRotation(_vec);
                        if (bullet_particle) {
                            if (spread_pos_offset != 0) {
                                float yrot = qrot.eulerAngles.y;
                                float rad = 0.017453292f * (yrot + m_angle_offset);
                                // Moves the spawn out along the fan heading: yaw 0 and offset 90
                                // give sin 1, cos 0, so the push is along +X.
                                m_bullet_particle_transform.position = s_cannon_pos + spread_pos_offset * new UnityEngine.Vector3(Mathf.Sin(rad), (float)0, Mathf.Cos(rad));
                                // A weight of 0 keeps bullets parallel while their spawn points
                                // still fan out.
                                m_bullet_particle_transform.rotation = UnityEngine.Quaternion.Euler((float)0, yrot + m_angle_offset * spread_pos_angle_weight, (float)0);
                            } else {
                                m_bullet_particle_transform.position = s_cannon_pos;
                                m_bullet_particle_transform.rotation = UnityEngine.Quaternion.Euler(0, qrot.eulerAngles.y + m_angle_offset, (float)0);
                            }
                            // The emitter's object is activated before emitting.
                            bullet_particle.gameObject.active = true;
                            if (bullet_speed != 0) {
                                // Overrides forward speed for this one emission, then restores the
                                // speed saved in Awake.
                                bullet_particle.localVelocity = new UnityEngine.Vector3(bullet_particle.localVelocity.x, bullet_particle.localVelocity.y, bullet_speed);
                                bullet_particle.Emit(1);
                                bullet_particle.localVelocity = new UnityEngine.Vector3(bullet_particle.localVelocity.x, bullet_particle.localVelocity.y, m_orig_bullet_speed);
                            } else bullet_particle.Emit(1);
                        } else bullet_canon_mng.EmitBullet(cannon_transform, s_cannon_pos, UnityEngine.Quaternion.Euler(0, qrot.eulerAngles.y + m_angle_offset, (float)0));
                    }
                } else {
                    // Same projection with no target; the heading comes from the cannon's yaw.
                    ray.origin = camera_movement.s_camera_pos;
                    ray_vec = cannon_transform.position - ray.origin;
                    ray_vec.Normalize();
                    ray.direction = ray_vec;
                    if (player_controller.s_player_plane.Raycast(ray, out plane_hit_dist)) {
                        s_cannon_pos = ray.GetPoint(plane_hit_dist);
                        if (bullet_particle) {
                            if (spread_pos_offset != 0) {
                                float yrot = cannon_transform.rotation.eulerAngles.y;
                                float rad = 0.017453292f * (yrot + m_angle_offset);
                                m_bullet_particle_transform.position = s_cannon_pos + spread_pos_offset * new UnityEngine.Vector3(Mathf.Sin(rad), (float)0, Mathf.Cos(rad));
                                m_bullet_particle_transform.rotation = UnityEngine.Quaternion.Euler((float)0, yrot + m_angle_offset * spread_pos_angle_weight, (float)0);
                            } else {
                                m_bullet_particle_transform.position = s_cannon_pos;
                                m_bullet_particle_transform.rotation = UnityEngine.Quaternion.Euler(0, cannon_transform.rotation.eulerAngles.y + m_angle_offset, (float)0);
                            }
                            bullet_particle.gameObject.active = true;
                            if (bullet_speed != 0) {
                                bullet_particle.localVelocity = new UnityEngine.Vector3(bullet_particle.localVelocity.x, bullet_particle.localVelocity.y, bullet_speed);
                                bullet_particle.Emit(1);
                                bullet_particle.localVelocity = new UnityEngine.Vector3(bullet_particle.localVelocity.x, bullet_particle.localVelocity.y, m_orig_bullet_speed);
                            } else bullet_particle.Emit(1);
                        } else bullet_canon_mng.EmitBullet(cannon_transform, s_cannon_pos, UnityEngine.Quaternion.Euler(0, cannon_transform.rotation.eulerAngles.y + m_angle_offset, (float)0));
                    }
                }
            } else {
                // Flattens the spawn height to the player's height.
                if (shoot_enemy_height) s_cannon_pos.y = player_controller.s_player_height;
                if (m_enemy_plane) {
                    // Aims from the cannon's own position, not the flattened spawn point; lead is
                    // added before normalizing.
                    UnityEngine.Vector3 _vec = (UnityEngine.Vector3)(m_enemy_plane.position - cannon_transform.position);
                    if (bullet_particle) _vec.z = _vec.z + (camera_movement.s_speed * _vec.magnitude / bullet_particle.localVelocity.z);
                    _vec.Normalize();
                    UnityEngine.Quaternion qrot = new UnityEngine.Quaternion();
                    qrot.SetLookRotation(_vec);
                    if (bullet_particle) {
                        if (spread_pos_offset != 0) {
                            float yrot = qrot.eulerAngles.y;
                            float rad = 0.017453292f * (yrot + m_angle_offset);
                            m_bullet_particle_transform.position = s_cannon_pos + spread_pos_offset * new UnityEngine.Vector3(Mathf.Sin(rad), (float)0, Mathf.Cos(rad));
                            m_bullet_particle_transform.rotation = UnityEngine.Quaternion.Euler((float)0, yrot + m_angle_offset * spread_pos_angle_weight, (float)0);
                        } else {
                            m_bullet_particle_transform.position = s_cannon_pos;
                            m_bullet_particle_transform.rotation = UnityEngine.Quaternion.Euler(0, qrot.eulerAngles.y + m_angle_offset, (float)0);
                        }
                        bullet_particle.gameObject.active = true;
                        if (bullet_speed != 0) {
                            bullet_particle.localVelocity = new UnityEngine.Vector3(bullet_particle.localVelocity.x, bullet_particle.localVelocity.y, bullet_speed);
                            bullet_particle.Emit(1);
                            bullet_particle.localVelocity = new UnityEngine.Vector3(bullet_particle.localVelocity.x, bullet_particle.localVelocity.y, m_orig_bullet_speed);
                        } else bullet_particle.Emit(1);
                    } else bullet_canon_mng.EmitBullet(cannon_transform, s_cannon_pos, UnityEngine.Quaternion.Euler(0, qrot.eulerAngles.y + m_angle_offset, (float)0));
                } else {
                    if (bullet_particle) {
                        if (spread_pos_offset != 0) {
                            float yrot = cannon_transform.rotation.eulerAngles.y;
                            float rad = 0.017453292f * (yrot + m_angle_offset);
                            m_bullet_particle_transform.position = s_cannon_pos + spread_pos_offset * new UnityEngine.Vector3(Mathf.Sin(rad), (float)0, Mathf.Cos(rad));
                            m_bullet_particle_transform.rotation = UnityEngine.Quaternion.Euler((float)0, yrot + m_angle_offset * spread_pos_angle_weight, (float)0);
                        } else {
                            m_bullet_particle_transform.position = s_cannon_pos;
                            m_bullet_particle_transform.rotation = UnityEngine.Quaternion.Euler(0, cannon_transform.rotation.eulerAngles.y + m_angle_offset, (float)0);
                        }
                        bullet_particle.gameObject.active = true;
                        if (bullet_speed != 0) {
                            bullet_particle.localVelocity = new UnityEngine.Vector3(bullet_particle.localVelocity.x, bullet_particle.localVelocity.y, bullet_speed);
                            bullet_particle.Emit(1);
                            bullet_particle.localVelocity = new UnityEngine.Vector3(bullet_particle.localVelocity.x, bullet_particle.localVelocity.y, m_orig_bullet_speed);
                        } else bullet_particle.Emit(1);
                    } else if (shoot_enemy_height) bullet_canon_mng.EmitBullet(cannon_transform, s_cannon_pos, UnityEngine.Quaternion.Euler(0, cannon_transform.rotation.eulerAngles.y + m_angle_offset, (float)0)); else {
                        // Otherwise the full cannon rotation is kept and turned by the offset
                        // about local Y, or about X when spread_rot_axis_XYZ is 0.
                        UnityEngine.Quaternion rot = spread_rot_axis_XYZ != 0 ? UnityEngine.Quaternion.Euler((float)0, m_angle_offset, (float)0) : UnityEngine.Quaternion.Euler(m_angle_offset, (float)0, (float)0);
                        bullet_canon_mng.EmitBullet(cannon_transform, s_cannon_pos, cannon_transform.rotation * rot);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Bombs always go through the bullet manager at the cannon position.
    /// </summary>
    public virtual void CreateBombBullet(UnityEngine.Transform cannon_transform, UnityEngine.Quaternion bomb_rot) { bullet_canon_mng.EmitBullet(cannon_transform, cannon_transform.position, bomb_rot); }

    /// <summary>
    /// Starts or stops the repeating OnCannonFire call; a call with the current value does nothing,
    /// and enabling is refused while the GameObject is inactive.
    /// </summary>
    public virtual void EnableShooting(bool _enable)
    {
        if (m_shooting_enabled == _enable) return;
        if (_enable && !gameObject.active) return;
        m_shooting_enabled = _enable;
        if (m_shooting_enabled) {
            // The first tick comes after m_first_shoot_delay, then one every m_cannon_timer.
            InvokeRepeating("OnCannonFire", m_first_shoot_delay, m_cannon_timer);
            // Clears sweep state so the first tick can start a sweep.
            m_spread_rot_time = 0;
        } else {
            CancelInvoke("OnCannonFire");
            if ((spread_cnt != 0 && !(spread_rot_time <= 0))) {
                // Ends every coroutine this component started, which includes a running sweep.
                StopAllCoroutines();
                m_spread_rot_time = 0;
                // Turns off continuous emission left on by a fixed-particle sweep.
                if (fixed_bullet_particler && bullet_particle) bullet_particle.emit = false;
            }
        }
    }

    public virtual void OnEnableShooting() { EnableShooting(true); }

    public virtual void OnDisableShooting() { EnableShooting(false); }

    public virtual bool IsShootingEnabled() { return m_shooting_enabled; }

    /// <summary>
    /// Any nonzero timer counts as reloading.
    /// </summary>
    public virtual bool IsBombReloading() { return !(m_bomb_reloading_timer == 0); }

    public virtual float GetBombReloadTimer() { return m_bomb_reloading_timer; }
    public virtual void Main() { }
}
