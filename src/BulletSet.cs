using UnityEngine;

/// <summary>
/// The level's bullet managers by eBulletType; a weapon without its own bullets takes the one for its
/// bullet_type.
/// </summary>
[System.Serializable]
public class BulletSet : MonoBehaviour
{
	public BulletsManager[] bullets_managers;

	[System.NonSerialized]
	public static BulletSet s_instance;

	public void Awake()
	{
		s_instance = this;
	}

	public static void SetWeaponBullet(weapons w)
	{
		w.bullet_canon_mng = s_instance.bullets_managers[(int)w.bullet_type];
	}
}
