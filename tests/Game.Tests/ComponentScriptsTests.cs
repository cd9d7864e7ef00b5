// The small component scripts of src, run through the engine's frame loop as a scene runs them.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Counts physics trigger entries and OnPlayerTriggerEnter messages in one counter, so a test reads
/// how many of either reached this object; the reflect test puts one on the receiver and one on the
/// reflector's parent.
/// </summary>
public class TriggerRecorder : MonoBehaviour
{
	public int entered;
	public void OnTriggerEnter(Collider other) { entered++; }
	public void OnPlayerTriggerEnter() { entered++; }
}

public class ComponentScriptsTests
{
	/// <summary>
	/// Makes a named GameObject at a world position. It is called both inside scene setup and
	/// outside it: the comparer test builds bare objects this way.
	/// </summary>
	static GameObject Obj(string name, Vector3 pos)
	{
		GameObject go = new GameObject(name);
		go.transform.position = pos;
		return go;
	}

	/// <summary>
	/// xUnit makes a new instance for each test method, so this constructor gives every test a
	/// freshly reset engine world.
	/// </summary>
	public ComponentScriptsTests() { TestEngine.Reset(); }

	[Fact]
	public void PositionLerpMovesItsTargetToItsOwnPositionThenDeactivates()
	{
		GameObject target = null, lerp = null;
		TestEngine.Scene(() => {
			target = Obj("target", Vector3.zero);
			lerp = Obj("lerp", new Vector3(10, 0, 0));
			PositionLerp p = (PositionLerp)lerp.AddComponent(typeof(PositionLerp));
			p.animated_object = target.transform;
		});
		// The target starts at x 0 and the lerp object sits at x 10. After 15 frames the target
		// must be roughly halfway (4 to 6). After 35 frames in all it must be past 9.5, and the
		// lerp object must have switched itself off.
		TestEngine.Frames(15);
		Assert.InRange(target.transform.position.x, 4f, 6f);
		TestEngine.Frames(20);
		Assert.True(target.transform.position.x > 9.5f);
		Assert.False(lerp.active);
	}

	[Fact]
	public void PositionLerpCrRunsItsMovementAsACoroutine()
	{
		GameObject target = null, lerp = null;
		TestEngine.Scene(() => {
			target = Obj("target", Vector3.zero);
			lerp = Obj("lerp", new Vector3(0, 0, 6));
			((PositionLerpCr)lerp.AddComponent(typeof(PositionLerpCr))).animated_object = target.transform;
		});
		// StartMovement is sent only after one frame has run, so it reaches a component the frame
		// loop has already started.
		TestEngine.Frames(1);
		lerp.SendMessage("StartMovement");
		TestEngine.Frames(31);
		Assert.True(target.transform.position.z > 5.5f);
		// InvertMovement runs the same path back: 31 more frames must bring the target from past z
		// 5.5 to below z 0.5.
		lerp.SendMessage("InvertMovement");
		TestEngine.Frames(31);
		Assert.True(target.transform.position.z < 0.5f);
	}

	[Fact]
	public void RotationSlerpTurnsItsTargetToItsOwnRotationThenDeactivates()
	{
		GameObject target = null, slerp = null;
		TestEngine.Scene(() => {
			target = Obj("target", Vector3.zero);
			slerp = Obj("slerp", Vector3.zero);
			slerp.transform.rotation = Quaternion.Euler(0, 90, 0);
			((RotationSlerp)slerp.AddComponent(typeof(RotationSlerp))).animated_object = target.transform;
		});
		// The target starts unrotated and the slerp object is turned 90 degrees about y. The 88 to
		// 90.5 range accepts a yaw still settling onto 90.
		TestEngine.Frames(32);
		Assert.InRange(target.transform.eulerAngles.y, 88f, 90.5f);
		Assert.False(slerp.active);
	}

	[Fact]
	public void LookAtTargetTurnsTowardItsTargetOnTheHorizontal()
	{
		GameObject looker = null;
		TestEngine.Scene(() => {
			// The target is 5 units up and 10 to the side. The check needs forward along +x with
			// no y part, so only the yaw follows the target and the height difference is ignored.
			GameObject target = Obj("target", new Vector3(10, 5, 0));
			looker = Obj("looker", Vector3.zero);
			LookAtTarget l = (LookAtTarget)looker.AddComponent(typeof(LookAtTarget));
			l.target_transform = target.transform;
			l.smooth = 5;
		});
		TestEngine.Frames(60);
		Vector3 f = looker.transform.forward;
		Assert.True(f.x > 0.99f && Mathf.Abs(f.y) < 0.01f);
	}

	[Fact]
	public void ShadowStaysUnderItsObjectAtTheFixedHeightUntilDestroyed()
	{
		GameObject plane = null, shadow = null;
		TestEngine.Scene(() => {
			plane = Obj("plane", new Vector3(3, 20, 7));
			shadow = Obj("shadow", Vector3.zero);
			Shadow s = (Shadow)plane.AddComponent(typeof(Shadow));
			s.shadow = shadow.transform;
			s.shadow_pos = new Vector3(0, 0.5f, 0);
		});
		// One frame runs before the plane moves, so the component is already running when the
		// position changes.
		TestEngine.Frames(1);
		plane.transform.position = new Vector3(-4, 30, 12);
		TestEngine.Frames(1);
		// The shadow takes the plane's x and z (-4 and 12) and keeps y at the shadow_pos height of
		// 0.5, whatever the plane's height of 30.
		Assert.Equal(new Vector3(-4, 0.5f, 12), shadow.transform.position);
		// No frame runs between the message and the check, so OnDestroyMy must hide the shadow at
		// once.
		plane.SendMessage("OnDestroyMy");
		Assert.False(shadow.active);
	}

	[Fact]
	public void AnimationEventTestInstantiatesItsPrefabAtOneSecond()
	{
		TestEngine.Scene(() => {
			GameObject prefab = new GameObject("spark");
			prefab.active = false;
			((AnimationEventTest)Obj("anim", Vector3.zero).AddComponent(typeof(AnimationEventTest))).prefab = prefab;
		});
		// Frames 25 and 35 straddle one second. Matching on "spark(Clone)" leaves the inactive
		// template out of the count, and Single demands exactly one copy.
		TestEngine.Frames(25);
		Assert.DoesNotContain(EngineHost.GameObjects, g => g.name.StartsWith("spark(Clone)"));
		TestEngine.Frames(10);
		Assert.Single(EngineHost.GameObjects, g => g.name.StartsWith("spark(Clone)"));
	}

	[Fact]
	public void RotationCurveSetsTheZAngleFromItsCurve()
	{
		GameObject target = null;
		TestEngine.Scene(() => {
			target = Obj("target", Vector3.zero);
			((RotationCurve)Obj("curve", Vector3.zero).AddComponent(typeof(RotationCurve))).animated_object = target.transform;
		});
		// No curve is set here, so the z angle of about 2 after 60 frames comes from the
		// component's own default curve.
		TestEngine.Frames(60);
		Assert.InRange(target.transform.localEulerAngles.z, 1.9f, 2.1f);
	}

	[Fact]
	public void SpeedPositionOffsetPushesForwardWhileMovingAndDampsBack()
	{
		GameObject parent = null, child = null;
		TestEngine.Scene(() => {
			parent = Obj("parent", Vector3.zero);
			child = Obj("child", Vector3.zero);
			child.transform.parent = parent.transform;
			child.AddComponent(typeof(SpeedPositionOffset));
		});
		// The parent moves 1 unit in z every frame for 30 frames. The child's local offset must
		// then exceed 1, and 90 still frames must damp it below half of that.
		for (int i = 0; i < 30; i++) {
			parent.transform.position += new Vector3(0, 0, 1);
			TestEngine.Frames(1);
		}
		float pushed = child.transform.localPosition.z;
		Assert.True(pushed > 1);
		TestEngine.Frames(90);
		Assert.True(child.transform.localPosition.z < pushed / 2);
	}

	[Fact]
	public void ProjectorColorFadesToItsColourOnItsOwnMaterialAndDeactivates()
	{
		GameObject go = null;
		Material shared = new Material();
		shared.color = Color.white;
		TestEngine.Scene(() => {
			go = Obj("projector", Vector3.zero);
			((Projector)go.AddComponent(typeof(Projector))).material = shared;
			ProjectorColor pc = (ProjectorColor)go.AddComponent(typeof(ProjectorColor));
			pc.auto_deactivate = true;
		});
		// The fade coroutine is started by name.
		go.GetComponent<ProjectorColor>().StartCoroutine("ProjectorLerpColor");
		TestEngine.Frames(35);
		// The shared material stays white while the projector's current material ends near black.
		// So the fade must write to a material other than the one assigned in setup.
		Assert.Equal(Color.white, shared.color);
		Assert.True(((Projector)go.GetComponent(typeof(Projector))).material.color.r < 0.05f);
		Assert.False(go.active);
	}

	[Fact]
	public void SetupLightPublishesTheLightDirectionInTheTargetsSpace()
	{
		TestEngine.Scene(() => {
			GameObject target = Obj("target", Vector3.zero);
			target.transform.rotation = Quaternion.Euler(0, 90, 0);
			GameObject light = Obj("light", Vector3.zero);
			((SetupLight)light.AddComponent(typeof(SetupLight))).target = target.transform;
		});
		TestEngine.Frames(1);
		Vector4 v = Shader.GetGlobalVector("_DotLightDirection");
		// The light looks along +z; its reverse, -z, is +x in a target turned by 90 degrees.
		Assert.Equal(1f, v.x, 3);
		Assert.Equal(0.5f, v.z, 3);
	}

	[Fact]
	public void AnimSpeedSetsPlayTheirAnimationsAtTheirSpeed()
	{
		Animation anim = null;
		GameObject root = null;
		TestEngine.Scene(() => {
			anim = (Animation)Obj("anim", Vector3.zero).AddComponent(typeof(Animation));
			AnimationClip clip = new AnimationClip();
			// The clip moves local x linearly from 0 to 4 over 4 seconds. At speed 2, the 1.9 to
			// 2.1 range after 30 frames means those frames run about one second here.
			clip.SetCurve(string.Empty, typeof(Transform), "m_LocalPosition.x", AnimationCurve.Linear(0, 0, 4, 4));
			anim.AddClip(clip, "fly");
			anim.clip = clip;
			AnimSpeedSet2 s = (AnimSpeedSet2)Obj("set2", Vector3.zero).AddComponent(typeof(AnimSpeedSet2));
			s.animation_list = new Animation[] { anim };
			s.anim_speed = 2;
			root = Obj("root", Vector3.zero);
			Obj("child", Vector3.zero).transform.parent = root.transform;
			// AnimSpeedSet sits on the child of root. The test expects both the child and root to
			// end up inactive.
			root.transform.GetChild(0).gameObject.AddComponent(typeof(AnimSpeedSet));
		});
		TestEngine.Frames(30);
		Assert.True(anim.isPlaying);
		Assert.All(anim.Cast<AnimationState>(), s => Assert.Equal(2f, s.speed));
		Assert.InRange(anim.transform.localPosition.x, 1.9f, 2.1f);
		Assert.False(root.active || root.transform.GetChild(0).gameObject.active);
	}

	[Fact]
	public void ReflectScriptsPassTriggersOnToTheirReceivers()
	{
		TriggerRecorder receiver = null, parent = null;
		GameObject reflector = null;
		TestEngine.Scene(() => {
			// The receiver sits 50 units away, beyond the bullet. Only the bullet, 0.2 from the
			// reflector, overlaps the reflector's trigger.
			receiver = (TriggerRecorder)Obj("receiver", new Vector3(50, 0, 0)).AddComponent(typeof(TriggerRecorder));
			parent = (TriggerRecorder)Obj("parent", Vector3.zero).AddComponent(typeof(TriggerRecorder));
			reflector = Obj("reflector", Vector3.zero);
			reflector.transform.parent = parent.transform;
			((SphereCollider)reflector.AddComponent(typeof(SphereCollider))).isTrigger = true;
			((ReflectOnTriggerEnter)reflector.AddComponent(typeof(ReflectOnTriggerEnter))).receiver = receiver.gameObject;
			ReflectOnPlayerTriggerEnter p = (ReflectOnPlayerTriggerEnter)reflector.AddComponent(typeof(ReflectOnPlayerTriggerEnter));
			p.receiver = receiver.gameObject;
			p.receiver_parent = true;
			Obj("bullet", new Vector3(0.2f, 0, 0)).AddComponent(typeof(SphereCollider));
		});
		// The one overlap is forwarded to the receiver as a single trigger entry.
		TestEngine.Frames(1);
		Assert.Equal(1, receiver.entered);
		// With receiver_parent set, one OnPlayerTriggerEnter reaches both the receiver (total 2,
		// after the earlier trigger) and the reflector's parent (1).
		reflector.SendMessage("OnPlayerTriggerEnter");
		Assert.Equal(2, receiver.entered);
		Assert.Equal(1, parent.entered);
	}

	[Fact]
	public void ComparersSortByNameAndByScoreHighestFirst()
	{
		// NameComparer sorts ascending by name. ScoreComparer sorts descending by score.
		Transform[] list = { new GameObject("b").transform, new GameObject("c").transform, new GameObject("a").transform };
		Array.Sort(list, new NameComparer());
		Assert.Equal("abc", string.Concat(list.Select(t => t.name)));
		PlayerScoreData[] scores = new[] { 10, 30, 20 }.Select(s => new PlayerScoreData { score = s }).ToArray();
		Array.Sort(scores, new ScoreComparer());
		Assert.Equal(new[] { 30, 20, 10 }, scores.Select(s => s.score));
	}
}
