// Stands in for the engine's Component, Behaviour and MonoBehaviour (coroutines, Invoke), the yield instructions
// and the script attributes.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_gameObject;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }
		public override string name { get { return m_gameObject is null ? base.name : m_gameObject.name; } set { m_gameObject.name = value; } }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

		// Called once a frame, after the scripts' Update, on every component of every active object.
		internal virtual void EngineUpdate() { }

		public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return m_gameObject.GetComponent<T>(); }
		public Component GetComponent(string type) { return m_gameObject.GetComponent(type); }
		public Component GetComponentInChildren(Type t) { return m_gameObject.GetComponentInChildren(t); }
		public Component[] GetComponentsInChildren(Type t) { return m_gameObject.GetComponentsInChildren(t); }

		public void SendMessage(string methodName) { m_gameObject.SendMessage(methodName); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			m_gameObject.SendMessage(methodName, value, options);
		}

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			m_gameObject.BroadcastMessage(methodName, parameter, options);
		}
	}

	public class Behaviour : Component
	{
		bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set {
				if (m_enabled == value) return;
				m_enabled = value;
				if (this is MonoBehaviour s) {
					if (value) EngineHost.Wake(s); else EngineHost.Sleep(s);
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken, m_started, m_enableSent;

		public bool useGUILayout { get; set; } = true;

		/// <summary>
		/// This stub writes the message to standard error, unlike Unity, which logs it through
		/// Debug.Log.
		/// </summary>
		public static void print(object message) { Console.Error.WriteLine(message); }

		// The routine runs at once up to its first yield, then on in the frame's coroutine step.
		public Coroutine StartCoroutine(IEnumerator routine) { return new Coroutine(this, routine, null); }

		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = EngineHost.Method(GetType(), methodName, false);
			IEnumerator routine = m == null ? null : m.Invoke(this, new object[m.GetParameters().Length]) as IEnumerator;
			if (routine != null) return new Coroutine(this, routine, methodName);
			EngineHost.Error("Coroutine '" + methodName + "' couldn't be started!");
			return null;
		}

		// Stops the coroutines started by this name.
		public void StopCoroutine(string methodName) { EngineHost.StopCoroutines(null, this, methodName); }

		public void StopAllCoroutines() { EngineHost.StopCoroutines(null, this, null); }

		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1); }

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			EngineHost.s_invokes.Add(new EngineHost.Invocation { owner = this, name = methodName, time = Time.time + time, repeat = repeatRate });
		}

		public void CancelInvoke(string methodName)
		{
			EngineHost.s_invokes.RemoveAll(v => ReferenceEquals(v.owner, this) && v.name == methodName);
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	/// <summary>
	/// This stub's AsyncOperation is empty, with no isDone or progress, and a coroutine yielding
	/// one resumes the next frame, unlike Unity, where the coroutine waits until the operation has
	/// finished.
	/// </summary>
	public sealed class AsyncOperation : YieldInstruction { }

	// A running coroutine. It resumes in a later frame: after a null (or any other value) at once, after
	// WaitForSeconds when scaled time has passed, after a Coroutine or a nested IEnumerator when that has ended.
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal string m_name;
		internal bool m_done;
		readonly IEnumerator m_routine;
		int m_frame;
		float m_wake;
		Coroutine m_wait;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			m_owner = owner;
			m_routine = routine;
			m_name = name;
			EngineHost.s_coroutines.Add(this);
			Step();
		}

		internal bool Due
		{
			get { return EngineHost.Frame > m_frame && Time.time >= m_wake && (m_wait == null || m_wait.m_done); }
		}

		internal void Step()
		{
			m_frame = EngineHost.Frame;
			m_wake = 0;
			m_wait = null;
			bool more = false;
			try { more = m_routine.MoveNext(); }
			catch (Exception e) { EngineHost.Error(e); }
			if (!more) { m_done = true; return; }
			object y = m_routine.Current;
			if (y is WaitForSeconds w) m_wake = Time.time + w.m_seconds;
			else if (y is Coroutine c) m_wait = c;
			else if (y is IEnumerator e) m_wait = new Coroutine(m_owner, e, null);
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal Type m_type;
		public RequireComponent(Type requiredComponent) { m_type = requiredComponent; }
	}

	public sealed class ExecuteInEditMode : Attribute { }
}
