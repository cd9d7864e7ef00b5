/*
 * A component whose only content is one public GameObject field.
 */
using UnityEngine;

[System.Serializable]
public class ObjectReference : MonoBehaviour {
	
	public GameObject object_reference;
}
