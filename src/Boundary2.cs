/*
 * Serializable pair of min and max corners, both starting at zero.
 */
using System; using UnityEngine;

[Serializable]
public class Boundary2
{
	public Vector2 min;

	public Vector2 max;

	public Boundary2()
	{
		min =	Vector2.zero;
		max =	Vector2.zero;
	}
}
