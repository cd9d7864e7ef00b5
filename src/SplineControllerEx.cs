using UnityEngine;
using System.Collections;

/// <summary>
/// Moves a spawned enemy: along a Spline, by its own animation, or left in place; it can also be carried
/// along with the camera for a while (FollowCamera). EnemyManager runs it each frame.
/// </summary>
[System.Serializable]
public class SplineControllerEx : MonoBehaviour
{
	// A finished enemy left on the ground is removed once the camera is this far past it.
	const float c_behind_camera_dist = 50;

	Spline m_spline;
	float m_time;
	int m_idx;
	Vector3 m_offset = Vector3.zero;

	FollowCamera m_follow_camera;
	float m_follow_time;
	Vector3 m_follow_offset = Vector3.zero;
	Vector3 m_prev_cam_pos;

	bool m_path_destroyed;
	bool m_physical;
	Vector3 m_prev_pos;
	Vector3 m_speed = Vector3.zero;

	public EnemyInfo GetEnemyInfo()
	{
		return EnemyInfo.Of(this);
	}

	public Transform GetTransformRef()
	{
		return EnemyInfo.RootOf(this);
	}

	public Vector3 GetPosOffset()
	{
		return m_offset + m_follow_offset;
	}

	/// <summary>
	/// World speed of this object over the last frame it was moved.
	/// </summary>
	public Vector3 GetSpeedVector()
	{
		return m_speed;
	}

	public void StartSplineEx(Spline spline, Vector3 offset, float time_offset)
	{
		m_offset = offset;
		m_time = time_offset;
		m_idx = spline.CalcStartIndex(time_offset, 1);
		if (m_idx == -1)
		{
			SplineFinished();
			return;
		}
		m_spline = spline;
		m_idx = m_spline.UpdateInternal(m_time, m_idx, this);
		StartMoving();
	}

	public void StartAnimation()
	{
		m_spline = null;
		StartMoving();
	}

	public IEnumerator WaitForAnimEnd(float anim_len, float start_delay)
	{
		yield return new WaitForSeconds(start_delay + anim_len);

		// Without a clip nothing carries the enemy away: it stays until the camera has passed it.
		if (anim_len > 0)
			OnPathEnd();
		else
			StartCoroutine(RemoveWhenBehindCamera());
	}

	public void SetFollowCamera(FollowCamera follow_camera)
	{
		m_follow_camera = follow_camera;
		m_follow_time = 0;
		m_prev_cam_pos = camera_movement.s_camera_pos;
		StartMoving();
	}

	public void SplineFinished()
	{
		m_spline = null;
		OnPathEnd();
	}

	/// <summary>
	/// The path ahead is checked once, destroyable_time after the spawn: an enemy that reaches a destroyed
	/// part of its path falls there (its destroyable's OnPathDestroy).
	/// </summary>
	public IEnumerator SetCheckDestroyedTime(float t)
	{
		yield return new WaitForSeconds(t);

		if (m_path_destroyed)
			SendMessage("OnPathDestroy", null, SendMessageOptions.DontRequireReceiver);
	}

	public void SetPathDestroyed()
	{
		m_path_destroyed = true;
	}

	/// <summary>
	/// Stops the path movement so physics takes the enemy over; GetSpeedVector keeps its last speed.
	/// </summary>
	public IEnumerator DoDestructPhysical()
	{
		m_physical = true;
		m_spline = null;
		m_follow_camera = null;
		yield return null;
	}

	void StartMoving()
	{
		m_physical = false;
		m_prev_pos = transform.position;
		EnemyManager.Add(this);
	}

	// Called by EnemyManager once a frame; false once there is nothing left to move.
	public bool UpdateInternal()
	{
		float dt = Time.deltaTime;
		if (m_physical || dt == 0)
			return !m_physical;

		if (m_follow_camera)
			UpdateFollowCamera(dt);

		if (m_spline)
		{
			int prev_idx = m_idx;
			m_time += dt;
			m_idx = m_spline.UpdateInternal(m_time, m_idx, this);
			// A LOOP spline went back to its first node at time 0.
			if (m_spline && m_spline.WrapMode == eWrapMode.LOOP && (m_idx < prev_idx || m_time >= m_spline.Duration))
				m_time = 0;
		}

		if (!this)
			return false;
		m_speed = (transform.position - m_prev_pos) / dt;
		m_prev_pos = transform.position;
		return true;
	}

	/// <summary>
	/// The enemy goes along with the camera: the share of the camera's travel it follows rises to 1 over
	/// follow_lerp_time, stays for follow_camera_stay_time and drops back to 0 over follow_lerp_time; then it is
	/// left behind.
	/// </summary>
	void UpdateFollowCamera(float dt)
	{
		m_follow_time += dt;
		float lerp_time = Mathf.Max(m_follow_camera.follow_lerp_time, 0.001f);
		float out_time = m_follow_time - lerp_time - m_follow_camera.follow_camera_stay_time;
		float share = Mathf.Clamp01(Mathf.Min(m_follow_time / lerp_time, 1 - out_time / lerp_time));

		Vector3 cam_move = (camera_movement.s_camera_pos - m_prev_cam_pos) * share;
		m_prev_cam_pos = camera_movement.s_camera_pos;

		if (m_spline)
			m_follow_offset += cam_move;
		else
			GetTransformRef().position += cam_move;

		if (out_time >= lerp_time)
		{
			m_follow_camera = null;
			if (!m_spline)
				StartCoroutine(RemoveWhenBehindCamera());
		}
	}

	// Planes fly on out of sight and go at once; anything else stays where its path ended.
	void OnPathEnd()
	{
		EnemyInfo enemy_info = GetEnemyInfo();
		if (enemy_info && enemy_info.IsAirplane())
			Destroy(GetTransformRef().gameObject);
		else
			StartCoroutine(RemoveWhenBehindCamera());
	}

	IEnumerator RemoveWhenBehindCamera()
	{
		Transform tr = GetTransformRef();
		while (tr.position.z > camera_movement.s_camera_pos.z - c_behind_camera_dist)
			yield return null;
		Destroy(tr.gameObject);
	}
}
