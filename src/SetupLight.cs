/*
 * Every frame, including in the editor, passes this light's reverse facing direction to all
 * shaders as one global vector.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class SetupLight : MonoBehaviour
{
	public Transform target;
	
	public void Update ()
	{
		Vector3 dir = -transform.forward;

		if(target)
			dir = target.InverseTransformDirection(dir);

		// Maps each axis from -1..1 into 0..1, so (0,-1,0) is stored as (0.5,0,0.5).
		Shader.SetGlobalVector("_DotLightDirection", new Vector4(dir.x * 0.5f + 0.5f, dir.y * 0.5f + 0.5f, dir.z * 0.5f + 0.5f, 0) );
	}
}
