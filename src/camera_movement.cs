using UnityEngine;
using System.Collections;

/// <summary>
/// Sorts Transforms by their z, lowest first: the order in which the camera passes them.
/// </summary>
public class PositionZComparer : IComparer
{
	public int Compare(System.Object trA, System.Object trB)
	{
		return (trA as Transform).position.z.CompareTo((trB as Transform).position.z);
	}
}

/// <summary>
/// The level's camera: it flies forward along z at s_speed and fires the triggers it passes. A trigger is an
/// active object with a trigger Collider that is an attack (attack_spline: OnTriggerEnterMy), a checkpoint (name
/// starting "checkpoint"), the level end (name starting "level_end") or a camera path (a Spline, followed from
/// there to its end).
/// </summary>
[System.Serializable]
public class camera_movement : MonoBehaviour
{
	public float speed = 15;
	public float landscape_z_offset = 40;
	public float spline_lerp_time = 2;

	[System.NonSerialized]
	public static camera_movement s_instance;
	[System.NonSerialized]
	public static Transform s_camera_transform;
	[System.NonSerialized]
	public static Vector3 s_camera_pos;
	[System.NonSerialized]
	public static Vector3 s_prev_cam_pos;
	[System.NonSerialized]
	public static float s_speed;
	[System.NonSerialized]
	public static float s_default_speed;
	[System.NonSerialized]
	public static float s_landscape_z_offset;
	[System.NonSerialized]
	public static bool s_spline_cam;
	[System.NonSerialized]
	public static bool s_spline_end_to_default;

	Transform m_transform;
	// The camera's place before player_controller adds its side offset.
	Vector3 m_pos;
	Quaternion m_default_rot;
	ArrayList m_triggers;
	int m_next_trigger;
	Spline m_spline;
	float m_spline_time;

	public void Awake()
	{
		s_instance = this;
		m_transform = transform;
		s_camera_transform = m_transform;
		m_pos = s_camera_pos = s_prev_cam_pos = m_transform.position;
		m_default_rot = m_transform.rotation;
		s_speed = s_default_speed = speed;
		s_landscape_z_offset = landscape_z_offset;
		s_spline_cam = false;
		s_spline_end_to_default = false;
	}

	// Called by player_controller first thing each frame.
	public void UpdateInternal()
	{
		float dt = Time.deltaTime;
		if (m_spline)
			UpdateSpline(dt);
		else
		{
			m_pos.z += s_speed * dt;
			m_transform.rotation = m_default_rot;
		}
		m_transform.position = s_camera_pos = m_pos;

		PassTriggers(true);
	}

	// Called by player_controller once it has placed the camera for the frame.
	public void UpdateCameraPosition()
	{
		s_camera_pos = s_prev_cam_pos = m_transform.position;
	}

	/// <summary>
	/// Takes the camera's z (set by a checkpoint load) and passes the triggers behind it, firing them only when
	/// _fire is set.
	/// </summary>
	public void SeekTriggers(bool _fire)
	{
		m_pos.z = m_transform.position.z;
		s_camera_pos = m_pos;
		PassTriggers(_fire);
	}

	void PassTriggers(bool _fire)
	{
		if (m_triggers == null)
			FindTriggers();

		float z = m_pos.z + (PlatformUtils.IsLandscape() ? s_landscape_z_offset : 0);
		while (m_next_trigger < m_triggers.Count && (m_triggers[m_next_trigger] as Transform).position.z <= z)
		{
			Transform trigger = (Transform)m_triggers[m_next_trigger++];
			if (_fire && trigger)
				Fire(trigger.gameObject);
		}
	}

	void FindTriggers()
	{
		m_triggers = new ArrayList();
		foreach (Collider c in FindObjectsOfType(typeof(Collider)))
		{
			GameObject obj = c.gameObject;
			if (c.isTrigger && obj.active && (obj.GetComponent(typeof(attack_spline)) || obj.GetComponent(typeof(Spline)) || obj.name.StartsWith("checkpoint") || obj.name.StartsWith("level_end")))
				m_triggers.Add(obj.transform);
		}
		m_triggers.Sort(new PositionZComparer());
	}

	void Fire(GameObject trigger)
	{
		attack_spline attack = (attack_spline)trigger.GetComponent(typeof(attack_spline));
		Spline spline = (Spline)trigger.GetComponent(typeof(Spline));
		if (attack)
			attack.OnTriggerEnterMy();
		else if (spline)
			StartSpline(spline);
		else if (trigger.name.StartsWith("checkpoint"))
			player_controller.SaveCheckpointStatic(false);
		else if (globals.IsSurvival() && GameplaySurvival.s_instance)
			GameplaySurvival.s_instance.StartCoroutine(GameplaySurvival.s_instance.OnLevelWin());
		else
			player_controller.s_instance.StartCoroutine(player_controller.s_instance.OnLevelWin());
	}

	// The camera eases onto the path through player_controller's lerp.
	void StartSpline(Spline spline)
	{
		m_spline = spline;
		m_spline_time = 0;
		s_spline_cam = true;
		s_spline_end_to_default = false;
		StartLerp();
	}

	void UpdateSpline(float dt)
	{
		m_spline_time += dt;
		Vector3 pos = m_spline.GetHermiteAtTime(m_spline_time);
		Vector3 dir = pos - m_pos;
		dir.y = 0;
		if (dir.sqrMagnitude > 0.0001f)
			m_transform.rotation = Quaternion.Euler(m_default_rot.eulerAngles.x, Quaternion.LookRotation(dir).eulerAngles.y, 0);
		m_pos = pos;

		// At the path's end the camera eases back to its own height and side and flies straight on.
		if (m_spline_time >= m_spline.Duration)
		{
			m_spline = null;
			s_spline_cam = false;
			s_spline_end_to_default = true;
			StartLerp();
			m_pos.x = player_controller.cam_start_position.x;
			m_pos.y = player_controller.cam_start_position.y;
		}
	}

	/// <summary>
	/// Starts player_controller's lerp from the camera's place, in which the plane rolls two full turns into its
	/// place: on entering and leaving a camera path, and as the start movement after a mission's first Resume.
	/// </summary>
	public void StartLerp()
	{
		player_controller.s_lerp_start_cam_pos = m_transform.position;
		player_controller.s_lerp_start_cam_rot = m_transform.rotation;
		player_controller.s_lerp_start_fov = player_controller.s_lerp_end_fov = m_transform.camera.fieldOfView;
		player_controller.s_lerp_start_player_cam_offset_y = player_controller.s_lerp_end_player_cam_offset_y = player_controller.s_player_cam_offset_y;
		player_controller.s_lerp_len = player_controller.s_lerp_timer = spline_lerp_time;
	}
}
