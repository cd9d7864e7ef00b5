/*
 * Passes trigger-enter events, with the other collider, on to receiver when one is set.
 */
using UnityEngine;

[System.Serializable]
public class ReflectOnTriggerEnter : MonoBehaviour
{
	public GameObject receiver;

#region Main	
	public virtual void OnTriggerEnter (Collider other)
	{
		if (receiver) receiver.SendMessage ("OnTriggerEnter", other);
	}
#endregion
}
