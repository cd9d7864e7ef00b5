// Stands in for the engine's base Object: a name, alive (true) until destroyed, Destroy, DontDestroyOnLoad and
// Instantiate, which copies a GameObject hierarchy with every component field by field.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool m_destroyed;
		string m_name = "";

		public virtual string name { get { return m_name; } set { m_name = value; } }

		public static implicit operator bool(Object exists) { return !(exists is null) && !exists.m_destroyed; }

		public static bool operator ==(Object x, Object y)
		{
			bool a = x, b = y;
			return a || b ? ReferenceEquals(x, y) : true;
		}

		public static bool operator !=(Object x, Object y) { return !(x == y); }

		// The object goes at the end of the frame; with a delay, at the end of the first frame t seconds (scaled) later.
		public static void Destroy(Object obj) { Destroy(obj, 0); }

		public static void Destroy(Object obj, float t)
		{
			if (obj) EngineHost.s_destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go) go.m_keep = true;
		}

		// The components of that type on active objects.
		public static Object[] FindObjectsOfType(Type type)
		{
			// Only components are searched, so typeof(GameObject) yields an empty array in this
			// stub, while Unity returns the active GameObjects.
			var list = new List<Object>();
			foreach (GameObject g in EngineHost.s_objects)
				if (g.m_active)
					foreach (Component c in g.m_components)
						if (type.IsInstanceOfType(c)) list.Add(c);
			return list.ToArray();
		}

		public static Object Instantiate(Object original) { return Copy(original, false, Vector3.zero, Quaternion.identity); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Copy(original, true, position, rotation);
		}

		static Object Copy(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			GameObject root = original as GameObject ?? (original as Component)?.gameObject;
			if (root is null) return (Object)original.MemberwiseClone();
			var map = new Dictionary<Object, Object>();
			var gos = new List<GameObject>();
			Collect(root.transform, gos);
			foreach (GameObject g in gos) {
				GameObject c = new GameObject(ReferenceEquals(g, root) ? g.name + "(Clone)" : g.name);
				c.m_active = false;
				c.layer = g.layer;
				map[g] = c;
				map[g.transform] = c.transform;
				foreach (Component k in g.m_components)
					if (!(k is Transform)) {
						Component n = (Component)Activator.CreateInstance(k.GetType());
						c.m_components.Add(n);
						map[k] = n;
					}
			}
			foreach (GameObject g in gos)
				foreach (Component k in g.m_components) {
					Component n = (Component)map[k];
					// Every instance field down to Object is copied here, private and unserialized
					// ones too, while Unity's Instantiate copies only serialized fields.
					for (Type t = k.GetType(); t != typeof(Object); t = t.BaseType)
						foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
							f.SetValue(n, Remap(f.GetValue(k), map));
					if (n is MonoBehaviour s) s.m_awoken = s.m_started = s.m_enableSent = false;
				}
			Transform rt = (Transform)map[root.transform];
			rt.m_parent = null;
			rt.m_pos = place ? position : root.transform.position;
			rt.m_rot = place ? rotation : root.transform.rotation;
			foreach (GameObject g in gos) ((GameObject)map[g]).active = g.m_active;
			return map[original];
		}

		static void Collect(Transform t, List<GameObject> gos)
		{
			gos.Add(t.gameObject);
			foreach (Transform c in t.m_children) Collect(c, gos);
		}

		// Objects inside the copied hierarchy become their copies; arrays and lists become new containers.
		static object Remap(object v, Dictionary<Object, Object> map)
		{
			Object o = v as Object, c;
			if (!(o is null) && map.TryGetValue(o, out c)) return c;
			if (v is Array a && a.Rank == 1) {
				Array n = (Array)a.Clone();
				for (int i = 0; i < n.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
				return n;
			}
			if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>)) {
				IList n = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in l) n.Add(Remap(e, map));
				return n;
			}
			return v;
		}
	}
}
