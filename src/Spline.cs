/*
 * Builds a Hermite curve with Catmull-Rom tangents through the child transforms, sorted by name.
 * Node times are spaced evenly over Duration. SetupSplineInterpolator adds one node per child,
 * optionally closes the loop, and then pads the ends so every segment has neighbours for its
 * tangents. A controller calls UpdateInternal to move its transform along the curve segment by
 * segment. The gizmo methods sample the same curve to draw it in the editor.
 */
using UnityEngine;
using System.Collections;
using Array = UnityScript.Lang.Array;

public enum eWrapMode { ONCE, LOOP }
public enum eOrientationMode { NONE, NODE, TANGENT }
enum eEndPointsMode { AUTO, EXPLICIT, AUTOCLOSED }

/// <summary>
/// Orders transforms by game object name; GetTransforms uses it to order the control points.
/// </summary>
public class NameComparer2 : IComparer
{
	public int Compare(System.Object trA, System.Object trB)
	{
		return (trA as Transform).gameObject.name.CompareTo((trB as Transform).gameObject.name);
	}
}

public class Spline : MonoBehaviour
{
	public float Duration = 10;
	public eWrapMode WrapMode = eWrapMode.ONCE;
	public eOrientationMode OrientationMode = eOrientationMode.TANGENT;
	public bool AutoClose = false;
	public bool AutoRolling = false;

	/////// Private variables  
	private eEndPointsMode mEndPointsMode = eEndPointsMode.AUTO;
	/// <summary>
	/// SplineNode list. After padding, the first and last entries exist only to supply tangents.
	/// </summary>
	private Array mNodes;
	private bool mRotations = false;	//!< Rotation provided on input

	static public bool s_splines_visible;

	public void Awake()
	{ 
		// Nodes are built on load so the spline is ready before a controller first updates it.
		Reset();
		SetupSplineInterpolator();
	}

	public void OnDrawGizmos()								{ DrawGizmoInternal(Vector3.zero, false, null); }
	public void OnDrawGizmosSelected()
	{
		// Drawn twice, half a unit apart along z, so a selected spline appears as a band.
		DrawGizmoInternal(new Vector3(0, 0, 0.5f), true, null);
		DrawGizmoInternal(new Vector3(0, 0,-0.5f), true, null);
	}

	public void DrawGizmoInternal(Vector3 _pos_offset, bool selected, GameObject trigger_obj)
	{
		// Nodes are rebuilt from the current children on every draw, so edits in the scene show at
		// once.
		SetupSplineInterpolator();
		
		Array transforms = GetTransforms();
		
		Vector3 prev_pos = (transforms[0] as Transform).position + _pos_offset;
		
		for(int j = 1; j <= 100; ++j)
		{
			// Takes 100 samples spread evenly over Duration; with Duration 10, sample 25 is at
			// time 2.5.
			float t = j * Duration / 100.0f;
			Vector3 new_pos = GetHermiteAtTime(t) + _pos_offset;

			// The colour fades along the curve, so the end shows which way the spline runs.
			if(selected)
				Gizmos.color = new Color(1f - j/100f, 1, 0.5f, 1);
			else
				Gizmos.color = new Color(1, 1f - j/100f, 0, 1);
			
			Gizmos.DrawLine(prev_pos, new_pos);
			prev_pos = new_pos;
		}
		
		if(trigger_obj)
		{
			prev_pos = (transforms[0] as Transform).position + _pos_offset;
			DrawCameraRanges(prev_pos, trigger_obj.transform.position, false, Duration);
			
			prev_pos = (transforms[transforms.length-1] as Transform).position + _pos_offset;
			DrawCameraRanges(prev_pos, trigger_obj.transform.position, true, Duration);
		}
	}

	/// <summary>
	/// Draws the main camera's view footprint on the horizontal plane at the spline point's height.
	/// The footprint is shifted along z by the trigger's distance from the camera. For the end
	/// point it is shifted further by how far the camera travels during the animation.
	/// </summary>
	static public void DrawCameraRanges(Vector3 spline_point_pos, Vector3 trigger_pos, bool end_point, float anim_len)
	{
		Gizmos.color = !end_point ? new Color(0.5f, 1, 1, 1) : new Color(0, 1, 1, 1);
		
		Vector3 cam_pos = Camera.main.transform.position;
		
		// cam_pos.z is reused to hold only the z shift, not a position.
		cam_pos.z = trigger_pos.z - cam_pos.z;
		
		if(end_point)
			cam_pos.z += anim_len * camera_movement.s_speed;
			
		// The aspect is forced square so the four corners are reproducible; ResetAspect below
		// restores it.
		Camera.main.aspect = 1;
		Plane mPlane = new Plane();
		// With the normal pointing down, this plane holds the points where y equals the spline
		// point's height.
		mPlane.distance = spline_point_pos.y;
		mPlane.normal = -Vector3.up;
			
		Vector3 p1 = Vector3.zero;
		Vector3 p2 = Vector3.zero;
		Vector3 p3 = Vector3.zero;
		Vector3 p4 = Vector3.zero;
		
		Ray ray;
		float distance;
		ray = Camera.main.ViewportPointToRay(new Vector3(0, 0, 0));
		// A corner whose ray misses the plane stays at the origin.
		if(mPlane.Raycast(ray, out distance))
			p1 = ray.GetPoint(distance) + new Vector3(0, 0, cam_pos.z);

		ray = Camera.main.ViewportPointToRay(new Vector3(1, 0, 0));
		if(mPlane.Raycast(ray, out distance))
			p2 = ray.GetPoint(distance) + new Vector3(0, 0, cam_pos.z);

		ray = Camera.main.ViewportPointToRay(new Vector3(1, 1, 0));
		if(mPlane.Raycast(ray, out distance))
			p3 = ray.GetPoint(distance) + new Vector3(0, 0, cam_pos.z);
		
		ray = Camera.main.ViewportPointToRay(new Vector3(0, 1, 0));
		if(mPlane.Raycast(ray, out distance))
			p4 = ray.GetPoint(distance) + new Vector3(0, 0, cam_pos.z);
		
		Gizmos.DrawLine(p1, p2);
		Gizmos.DrawLine(p2, p3);
		Gizmos.DrawLine(p3, p4);
		Gizmos.DrawLine(p4, p1);
		
		Camera.main.ResetAspect();
	}

	public void Reset()
	{
		mNodes = new Array();
		mRotations = false;
		mEndPointsMode = eEndPointsMode.AUTO;
	}

	public void AddPoint(Vector3 pos, Quaternion quat, float timeInSeconds, Vector2 easeInOut)
	{
		mNodes.push( new SplineNode(pos, quat, timeInSeconds, easeInOut) );
	}

	public void SetInput()
	{
		// At least two nodes are needed to form one segment.
		if (mNodes.length < 2)
			throw new System.Exception("Invalid number of points");
			
		if (mRotations)
		{
			//change rotation if dot product is below zero
			for(int i = 1; i < mNodes.length; ++i)
			{
				// q and -q are the same rotation, so flipping the sign keeps neighbouring
				// rotations in one hemisphere for smooth interpolation.
				if(Quaternion.Dot((mNodes[i] as SplineNode).Rot, (mNodes[i-1] as SplineNode).Rot) < 0)
				{
					(mNodes[i] as SplineNode).Rot.x = -(mNodes[i] as SplineNode).Rot.x;
					(mNodes[i] as SplineNode).Rot.y = -(mNodes[i] as SplineNode).Rot.y;
					(mNodes[i] as SplineNode).Rot.z = -(mNodes[i] as SplineNode).Rot.z;
					(mNodes[i] as SplineNode).Rot.w = -(mNodes[i] as SplineNode).Rot.w;
				}
			}
		}
		// Default behaviour of Hermite Interpolation is to:
		// Duplicate the first and last points
		if (mEndPointsMode == eEndPointsMode.AUTO)
		{
			// A,B,C becomes A,A,B,C,C, so the real nodes sit at indices 1 to length-2.
			mNodes.Unshift(mNodes[0]);
			mNodes.push(mNodes[mNodes.length - 1]);
		}
		else if (mEndPointsMode == eEndPointsMode.EXPLICIT && mNodes.length < 4)
			throw new System.Exception("Invalid number of points");
	}

	public void SetExplicitMode()
	{
		mEndPointsMode = eEndPointsMode.EXPLICIT;
	}

	/// <summary>
	/// Appends a copy of the first node at joiningPointTime to close the loop. It then adds a
	/// padding node at each end. The front padding lies from the first point toward the last real
	/// point, at the first segment's length. The back padding lies toward the second point, at the
	/// last segment's length. SetInput adds no further padding in this mode.
	/// </summary>
	public void SetAutoCloseMode(float joiningPointTime)
	{
		mEndPointsMode = eEndPointsMode.AUTOCLOSED;
		
		mNodes.push( new SplineNode(mNodes[0] as SplineNode) );
		(mNodes[mNodes.length - 1] as SplineNode).Time = joiningPointTime;
		
		Vector3 dir_pos1, 
	        dir_pos2;
		float dist_1, 
	        dist_2;
			
		dir_pos1  = (mNodes[1] as SplineNode).Point - (mNodes[0] as SplineNode).Point;
		dir_pos2  = (mNodes[mNodes.length-2] as SplineNode).Point - (mNodes[mNodes.length-1] as SplineNode).Point;
		dir_pos1.Normalize();
		dir_pos2.Normalize();
		
		dist_1 = ((mNodes[1] as SplineNode).Point - (mNodes[0] as SplineNode).Point).magnitude;
		dist_2 = ((mNodes[mNodes.length-2] as SplineNode).Point - (mNodes[mNodes.length-1] as SplineNode).Point).magnitude;
		
		SplineNode tgt1 = new SplineNode(mNodes[0] as SplineNode);
		tgt1.Point = (mNodes[0] as SplineNode).Point + dir_pos2 * dist_1;
		
		SplineNode tgt2 = new SplineNode(mNodes[mNodes.length-1] as SplineNode);
		tgt2.Point = (mNodes[0] as SplineNode).Point + dir_pos1 * dist_2;
		
		mNodes.Unshift(tgt1);
		mNodes.push(tgt2);
	}

	//Should be called from MonoBehaviour's Update
	public int UpdateInternal(float mCurrentTime, int mCurrentIdx, SplineControllerEx spline_controller_ex)
	{
		// Fewer than four nodes means there is no padded segment, so the controller is told the
		// spline has finished.
		if (mNodes.length < 4)
		{
			spline_controller_ex.SplineFinished();
			return mCurrentIdx;
		}
		
		Transform tr = spline_controller_ex.GetTransformRef();
		// Find correct (time-fitted) subspline
		while (mCurrentTime >= (mNodes[mCurrentIdx+1] as SplineNode).Time)
		{
			if (mCurrentIdx < mNodes.length - 3)
				mCurrentIdx++;
			else
			{
				if (WrapMode == eWrapMode.ONCE)
				{
					// Snaps to the last real node and returns 0 after reporting that the spline
					// has finished.
					tr.position = (mNodes[mNodes.length-2] as SplineNode).Point + spline_controller_ex.GetPosOffset();
					if (mRotations)
						tr.rotation = (mNodes[mNodes.length-2] as SplineNode).Rot;
					
					spline_controller_ex.SplineFinished();
					
					return 0;
				}
				else
				{
					// mCurrentTime is a by-value copy, so only this call restarts at time 0; the
					// caller gets back index 1 but keeps its own clock.
					mCurrentIdx = 1; // 0 point is fake, for calculating tangents
					mCurrentTime = 0;
				}
			}
		}

		// Normalize current time
		float normTimeInCurrSpline = (mCurrentTime - (mNodes[mCurrentIdx] as SplineNode).Time) / ((mNodes[mCurrentIdx+1] as SplineNode).Time - (mNodes[mCurrentIdx] as SplineNode).Time);

		// The time is normalized within the segment: with node times 2.5 and 5 and a current time
		// of 3.75, t is 0.5.
		tr.position = GetHermiteInternal(mCurrentIdx, normTimeInCurrSpline) + spline_controller_ex.GetPosOffset();
		if (mRotations)
			tr.rotation = GetSquad(mCurrentIdx, normTimeInCurrSpline);
			
		return mCurrentIdx;
	}

	/**
	 * This function calculates the start index based on the start time.
	 */
	public int CalcStartIndex(float mCurrentTime, int mCurrentIdx)
	{
		// Returns -1 when there are too few nodes or when the time is past the last segment.
		if (mNodes.length < 4)
			return -1;
		
		// Find correct (time-fitted) subspline
		while (mCurrentTime >= (mNodes[mCurrentIdx+1] as SplineNode).Time)
		{
			if (mCurrentIdx < mNodes.length - 3)
				mCurrentIdx++;
			else
				return -1;
		}
		return mCurrentIdx;
	}
	public Quaternion GetSquad(int idxFirstPoint, float t)
	{
		// Interpolates between the segment's two node rotations by the same t used for position.
		return Quaternion.Slerp((mNodes[idxFirstPoint] as SplineNode).Rot, (mNodes[idxFirstPoint + 1] as SplineNode).Rot, t);
	}

	/// <summary>
	/// Reads nodes idx-1 to idx+2, so idx must lie between 1 and length-3.
	/// </summary>
	public Vector3 GetHermiteInternal(int idxFirstPoint, float t)
	{
		float t2 = t*t;
		float t3 = t2*t;
		
		Vector3 P0 = (mNodes[idxFirstPoint - 1] as SplineNode).Point;
		Vector3 P1 = (mNodes[idxFirstPoint] as SplineNode).Point;
		Vector3 P2 = (mNodes[idxFirstPoint + 1] as SplineNode).Point;
		Vector3 P3 = (mNodes[idxFirstPoint + 2] as SplineNode).Point;
		
		float help = 0.5f;
		Vector3 T0 = help * (P2 - P0);
		Vector3 T1 = help * (P3 - P1);
		
		// At t=0 the result is P1 and at t=1 it is P2. At t=0.5 the weights are 0.5, 0.5, 0.125
		// and -0.125.
		float Blend1 = 2*t3 - 3*t2 +1;
		float Blend2 =-2*t3 + 3*t2;
		float Blend3 =  t3 - 2*t2 + t;
		float Blend4 =  t3 -   t2;
		
		return Blend1*P1 + Blend2*P2 + Blend3*T0 + Blend4*T1;
	}

	/**
	 * This function returns the position for a particular time. 
	 *
	 * @return Vector3  Returns the position if the time is valid else returns the end position.
	 */
	public Vector3 GetHermiteAtTime(float timeParam)
	{
		// Times at or after the last real node return that node's point.
		if (timeParam >= (mNodes[mNodes.length - 2] as SplineNode).Time)
			return (mNodes[mNodes.length - 2] as SplineNode).Point;
		
		int idx = 1;
		// Finds the first node later than the time. For five children over 10 seconds the padded
		// times are 0,0,2.5,5,7.5,10,10. At t=3 this stops at index 3, so the segment starts at 2
		// with t=0.2.
		for(; idx < mNodes.length - 2; ++idx)
		{
			if ((mNodes[idx] as SplineNode).Time > timeParam)
				break;
		}
			
		int idxFirstPoint = idx - 1;
		// Normalize current time
		float normTimeInCurrSpline = (timeParam - (mNodes[idxFirstPoint] as SplineNode).Time) / ((mNodes[idxFirstPoint + 1] as SplineNode).Time - (mNodes[idxFirstPoint] as SplineNode).Time);
		
		return GetHermiteInternal(idxFirstPoint, normTimeInCurrSpline);
	}

	/**
	 * This function disables all the sub objects of the spline.
	 */
	public void DisableTransforms()
	{
		// Deactivates the spline object together with all its children.
		gameObject.SetActiveRecursively( false );
	}

	/**
	 * This function sets up the interpolator based on the given option.
	 */
	public void SetupSplineInterpolator()
	{
		Array transforms = GetTransforms();

		// Clears the nodes after reading the children, so each call rebuilds them from scratch.
		Reset();
		
		float cur_time;
		
		if(AutoClose)
			cur_time = Duration / transforms.length;
		else
			cur_time = Duration / (transforms.length-1);
		
		int j;
		for(j = 0; j < transforms.length; ++j)
		{
			// NONE takes the nodes' own rotations, as NODE does.
			if (OrientationMode != eOrientationMode.TANGENT)
				AddPoint( (transforms[j] as Transform).position, (transforms[j] as Transform).rotation,
					cur_time * j, new Vector2(0, 1) );
			else if(OrientationMode == eOrientationMode.TANGENT)
			{
				Quaternion quat_rot;
				// The rotation faces the next child. The last child faces the first when the loop
				// is closed, and otherwise keeps its own rotation.
				if(j != transforms.length-1)
					quat_rot = Quaternion.LookRotation((transforms[j+1] as Transform).position - (transforms[j] as Transform).position,(transforms[j] as Transform).up);
				else
					if(AutoClose)
						quat_rot = Quaternion.LookRotation((transforms[0] as Transform).position - (transforms[j] as Transform).position,(transforms[j] as Transform).up);
					else
						quat_rot = (transforms[j] as Transform).rotation;
					
				
				AddPoint( (transforms[j] as Transform).position, quat_rot,
					cur_time * j, new Vector2(0, 1) );
			}
		}
		
		if(AutoClose)
			SetAutoCloseMode(cur_time * j);
			
		// Rotations are always treated as present, so controllers always receive them.
		mRotations = true;
		// Throws when there are fewer than two children.
		SetInput();
	}

	/**
	 * This function returns all the children transforms sorted based on their names.
	 */
	public Array GetTransforms()
	{
		Array transforms = new Array();
		ArrayList result_array = new ArrayList();
		// Includes every active descendant, not just direct children, and excludes this object
		// itself.
		foreach(Transform tr in GetComponentsInChildren(typeof(Transform)))
			if(tr != transform)
				result_array.Add(tr);
		
		// Name order is string order, so Node10 comes before Node2.
		result_array.Sort(new NameComparer2());
		transforms = new Array(result_array);
		
		return transforms;
	}
}
