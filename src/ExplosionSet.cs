using UnityEngine;

/// <summary>
/// The explosions of one eExplosionSetType: one for things on the ground, one for planes.
/// </summary>
[System.Serializable]
public class ExplosionSet
{
	public explosion explosion_ground;
	public explosion explosion_air;
}
