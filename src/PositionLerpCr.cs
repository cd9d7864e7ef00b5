/*
 * Does the same linear move as a coroutine. StartMovement glides animated_object to this object's
 * position over anim_length seconds, and InvertMovement glides it back to the position recorded in
 * Start. Start must have run before InvertMovement, or the target is the zero vector.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PositionLerpCr : MonoBehaviour
{
	public Transform animated_object;
	public float anim_length = 1;

	private Vector3 start_pos = Vector3.zero, default_start_pos = Vector3.zero, end_pos = Vector3.zero;
	private float anim_time;
	
	public virtual void Start ()
	{
		default_start_pos = animated_object.position;
		anim_time = 0;
	}
	
	public virtual void StartMovement ()
	{
		anim_time = 0;
		
		start_pos = animated_object.position;
		end_pos = transform.position;
		
		// Coroutines started by earlier calls keep running and read the same anim_time and
		// endpoints.
		StartCoroutine (LerpPosition ());
	}

	public virtual void InvertMovement ()
	{
		anim_time = 0;
		
		end_pos = default_start_pos;
		start_pos = animated_object.position;
		
		StartCoroutine (LerpPosition ());
	}

	public virtual IEnumerator LerpPosition ()
	{
		while (anim_time<anim_length) {
			animated_object.position = Vector3.Lerp (start_pos, end_pos, anim_time/anim_length);
			anim_time += Time.deltaTime;
			yield return null;
		}
	}
}
