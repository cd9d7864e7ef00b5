/*
 * Each frame sets animated_object's local z angle to the curve's value at the elapsed time. With
 * the default curve, 5 seconds gives 5 degrees.
 */
using UnityEngine;

[System.Serializable]
public class RotationCurve : MonoBehaviour
{
	public Transform animated_object;
	public AnimationCurve curve = AnimationCurve.Linear(0,0,10,10);
	public float anim_time;
	
	public virtual void Update ()
	{
		anim_time += Time.deltaTime;
		float value = curve.Evaluate (anim_time);
		Vector3 euler_angles = animated_object.localEulerAngles;
		euler_angles.z = value;
		animated_object.localEulerAngles = euler_angles;
		print ("CURVE "+curve.Evaluate (anim_time));
	}
}
