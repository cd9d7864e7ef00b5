using UnityEngine;

/// <summary>
/// Settings of an attack whose enemies go along with the camera (see SplineControllerEx.SetFollowCamera): they
/// take up the camera's speed over follow_lerp_time, keep it for follow_camera_stay_time, then fall behind.
/// </summary>
[System.Serializable]
public class FollowCamera : MonoBehaviour
{
	public float follow_camera_stay_time = 5;
	public float follow_lerp_time = 1;
}
