using UnityEngine;

/// <summary>
/// One node of a Spline: its point, rotation, time along the path and ease in/out.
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

	public SplineNode(SplineNode o)
	{
		Point = o.Point;
		Rot = o.Rot;
		Time = o.Time;
		EaseIO = o.EaseIO;
	}
}
