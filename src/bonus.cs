/*
 * Holds static prefab slots for each bonus kind and plays the pickup sound and adds coins when
 * collected. The static helpers hand every spawn to the BonusManager singleton; the two boss bonus
 * types go through its multi-bonus coroutine instead.
 */
using UnityEngine;

[System.Serializable]
public class bonus : MonoBehaviour
{
	static public GameObject	s_bonus_1;
	static public GameObject	s_bonus_health;
	static public GameObject	s_bonus_life;
	static public GameObject	s_bonus_weapon;
	static public GameObject	s_bonus_coin_10;
	static public GameObject	s_bonus_coin_50;
	static public GameObject	s_bonus_coin_100;
	static public GameObject	s_bonus_coin_200;
	static public GameObject	s_bonus_bomb;

	public AudioSource	sound_pick;
	
	public int					coins = 0;

	public void OnPickUp()
	{
		if (sound_pick)
		{
			// Stopping first restarts the sound when pickups happen close together.
			sound_pick.Stop();
			sound_pick.Play();
		}

		if (coins != 0)
		{
			player_controller.s_player_coins += coins;
		}
	}

	static public void SpawnGroundBonus( eBonusType bonus_type, Vector3 spawn_pos)
	{
		// Ground bonuses pass true as the third flag; air drops below pass false.
		BonusManager.s_instance.SpawnBonus( bonus_type, spawn_pos, true, false);
	}

	static public void SpawnBonus( eBonusType bonus_type, Vector3 spawn_pos)
	{
		if (bonus_type== eBonusType.BONUS_BOSS_5 || bonus_type == eBonusType.BONUS_BOSS_10)
		{
			BonusManager.s_instance.StartCoroutine( BonusManager.s_instance.SpawnMultiBonus( bonus_type, spawn_pos));
		}
		else	BonusManager.s_instance.SpawnBonus( bonus_type, spawn_pos, false, false);
	}
}
