// Stands in for the engine's GameObject: name, active flag (the object's own, as in the engine of the scripts' era),
// layer, its components, Find, and SendMessage/BroadcastMessage to its scripts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> m_components = new List<Component>();
		internal bool m_active = true, m_keep;
		readonly Transform m_transform = new Transform();

		public int layer { get; set; }

		public GameObject(string name)
		{
			this.name = name;
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			EngineHost.s_objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return m_transform; } }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

		// Activation wakes the scripts (Awake once, then OnEnable); deactivation sends OnDisable and stops their coroutines.
		public bool active
		{
			get { return m_active; }
			set {
				if (m_active == value || m_destroyed) return;
				m_active = value;
				foreach (Component c in m_components.ToArray())
					if (c is MonoBehaviour s) {
						if (value) EngineHost.Wake(s); else EngineHost.Sleep(s);
					}
				if (!value) EngineHost.StopCoroutines(this, null, null);
			}
		}

		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (Transform c in m_transform) c.gameObject.SetActiveRecursively(state);
		}

		/// <summary>
		/// A name containing '/' is compared as a whole name here and matches only an object named
		/// exactly that, whereas Unity treats it as a path through the hierarchy.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject g in EngineHost.s_objects)
				if (g.m_active && g.name == name) return g;
			return null;
		}

		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_type) == null) AddComponent(r.m_type);
			Component c = (Component)Activator.CreateInstance(componentType);
			c.m_gameObject = this;
			m_components.Add(c);
			if (c is MonoBehaviour s) EngineHost.Wake(s);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component GetComponent(string type)
		{
			foreach (Component c in m_components)
				if (c.GetType().Name == type) return c;
			return null;
		}

		// Only active objects count, as in the engine.
		public Component GetComponentInChildren(Type type)
		{
			Component[] all = GetComponentsInChildren(type);
			return all.Length > 0 ? all[0] : null;
		}

		public Component[] GetComponentsInChildren(Type type)
		{
			var list = new List<Component>();
			Collect(m_transform, type, list);
			return list.ToArray();
		}

		static void Collect(Transform t, Type type, List<Component> list)
		{
			if (!t.gameObject.m_active) return;
			foreach (Component c in t.gameObject.m_components)
				if (type.IsInstanceOfType(c)) list.Add(c);
			foreach (Transform c in t.m_children) Collect(c, type, list);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }

		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Send(methodName, value) && options == SendMessageOptions.RequireReceiver)
				EngineHost.Error("SendMessage " + methodName + " has no receiver!");
		}

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			if (!Broadcast(methodName, parameter) && options == SendMessageOptions.RequireReceiver)
				EngineHost.Error("BroadcastMessage " + methodName + " has no receiver!");
		}

		bool Broadcast(string methodName, object value)
		{
			bool found = Send(methodName, value);
			foreach (Transform c in m_transform) found |= c.gameObject.Broadcast(methodName, value);
			return found;
		}

		// Calls the method on every script of this object that has it; true when one had it.
		internal bool Send(string methodName, object value)
		{
			bool found = false;
			foreach (Component c in m_components.ToArray())
				if (c is MonoBehaviour s && s) found |= EngineHost.Send(s, methodName, value);
			return found;
		}
	}
}
