/*
 * Turns animated_object over anim_length seconds, from its rotation at Start to this object's
 * rotation, then deactivates this game object. InvertMovement turns it from this object's rotation
 * back to the one recorded at Start.
 */
using UnityEngine;

[System.Serializable]
public class RotationSlerp : MonoBehaviour
{
	public Transform animated_object;
	public float anim_length = 1;
	
	private Quaternion default_start_rot = Quaternion.identity, start_rot = Quaternion.identity, end_rot = Quaternion.identity;
	private float anim_time;
	
	public virtual void Start ()
	{
		if (animated_object) {
			default_start_rot = animated_object.rotation;
			StartMovement ();
		}
		anim_time = 0;
	}
	
	public virtual void Update ()
	{
		if (anim_time < anim_length) {
			// SmoothStep eases the start and end of the turn: at half time the factor is 0.5, and
			// at a quarter of the time it is about 0.16.
			animated_object.rotation = Quaternion.Slerp (start_rot, end_rot, Mathf.SmoothStep (0, 1, anim_time/anim_length));
			anim_time += Time.deltaTime;
		}
		else gameObject.active = false;
	}

	public virtual void StartMovement ()
	{
		anim_time = 0;

		start_rot = default_start_rot;
		end_rot = transform.rotation;
	}
	
	public virtual void InvertMovement ()
	{
		anim_time = 0;
		
		end_rot = default_start_rot;
		start_rot = transform.rotation;
	}
}
