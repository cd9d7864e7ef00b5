using UnityEngine;

/// <summary>
/// A control point of a Spline: position, rotation and the time the path reaches it. Spline's Hermite path has no
/// ease in/out, so the constructor's io is not kept.
/// </summary>
[System.Serializable]
public class SplineNode
{
	public Vector3 Point;
	public Quaternion Rot;
	public float Time;

	public SplineNode(Vector3 p, Quaternion q, float t, Vector2 io)
	{
		Point = p;
		Rot = q;
		Time = t;
	}

	public SplineNode(SplineNode o) : this(o.Point, o.Rot, o.Time, Vector2.zero) { }
}
