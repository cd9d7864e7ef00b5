using UnityEngine;

/// <summary>
/// Counts the destroyed objects that report to it (destroyable.notify_destroyed_counter, or
/// boss_parts through its parent); when destroy_count of them are down, the objects of
/// destroy_list are destroyed too.
/// </summary>
[System.Serializable]
public class destroyed_counter2 : MonoBehaviour
{
	public int destroy_count = 1;
	public GameObject[] destroy_list;

	private int m_destroyed_cnt;

	public void OnObjectDestroyed()
	{
		m_destroyed_cnt++;
		if (m_destroyed_cnt != destroy_count)
			return;
		foreach (GameObject obj in destroy_list)
			obj.SendMessage("OnForcedDestroy", null, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// boss_parts sends this to its parent when its third part breaks.
	/// </summary>
	private void OnObjectDestroy(GameObject part)
	{
		OnObjectDestroyed();
	}
}
