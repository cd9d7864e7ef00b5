/*
 * Relays OnPlayerTriggerEnter to receiver and, if receiver_parent is set, to this object's parent
 * as well; both can be sent.
 */
using UnityEngine;

[System.Serializable]
public class ReflectOnPlayerTriggerEnter : MonoBehaviour
{
	public GameObject receiver;
	public bool receiver_parent = false;

#region Main
	public virtual void OnPlayerTriggerEnter ()
	{
		if (receiver) receiver.SendMessage ("OnPlayerTriggerEnter");
		if (receiver_parent) transform.parent.SendMessage ("OnPlayerTriggerEnter");
	}
#endregion
}
