using UnityEngine;

/// <summary>
/// One bullet in flight, moved by its BulletsManager; a player's bullet comes from a cannon on the player's layer 10.
/// The masks name the layers bullets test: the player's layer 10, and the enemies' layers 9 (air) and 12 (ground).
/// </summary>
[System.Serializable]
public class bullet
{
	[System.NonSerialized]
	public static int s_player_layer_mask = 1 << 10;
	[System.NonSerialized]
	public static int s_enemy_layer_mask = (1 << 9) | (1 << 12);

	public Vector3 pos;
	public Vector3 velocity;
	public float life_time;
	public bool player;

	public bullet(Vector3 _pos, Vector3 _velocity, float _life_time, bool _player)
	{
		player = _player;
		pos = _pos;
		velocity = _velocity;
		life_time = _life_time;
	}
}
