using UnityEngine;

/// <summary>
/// A control point of a Spline: position, rotation, the time the path reaches it and its ease in/out.
/// </summary>
[System.Serializable]
public class SplineNode
{
	public Vector3 Point;
	public Quaternion Rot;
	public float Time;
	public Vector2 EaseIO;

	public SplineNode(Vector3 p, Quaternion q, float t, Vector2 io)
	{
		Point = p;
		Rot = q;
		Time = t;
		EaseIO = io;
	}

	public SplineNode(SplineNode o) : this(o.Point, o.Rot, o.Time, o.EaseIO) { }
}
