// Stands in for the script runtime that compiled engine scripts call: the Boo runtime helpers and the UnityScript
// dynamic Array with its enumeration helpers. The namespaces Boo.Lang and UnityScript only need to exist.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Boo.Lang
{
	public static class NamespacePlaceholder { }
}

namespace UnityScript
{
	public static class NamespacePlaceholder { }
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		/// <summary>The value itself when it already is a toType (or null), else a conversion of it.</summary>
		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value)) return value;
			return Convert.ChangeType(value, toType);
		}

		public static string op_Addition(string lhs, string rhs) { return lhs + rhs; }

		public static int UnboxInt32(object value) { return Convert.ToInt32(value); }
	}
}

namespace UnityScript.Lang
{
	/// <summary>The scripts' dynamic array: a list of objects.</summary>
	public class Array : IEnumerable
	{
		List<object> m_items = new List<object>();

		public Array() { }
		public Array(IEnumerable collection) { foreach (object o in collection) m_items.Add(o); }

		public static implicit operator Array(System.Array a) { return new Array(a); }

		public object this[int index] { get { return m_items[index]; } }

		public int length { get { return m_items.Count; } }

		public void Add(object value) { m_items.Add(value); }
		public void Clear() { m_items.Clear(); }

		public int push(object value) { m_items.Add(value); return m_items.Count; }

		public object Pop()
		{
			object last = m_items[m_items.Count - 1];
			m_items.RemoveAt(m_items.Count - 1);
			return last;
		}

		/// <summary>Puts the values at the front, in their order; returns the new length.</summary>
		public int Unshift(object value, params object[] items)
		{
			m_items.InsertRange(0, items);
			m_items.Insert(0, value);
			return m_items.Count;
		}

		/// <summary>A typed array of the elements (callers cast it, e.g. to MissionData[]).</summary>
		public System.Array ToBuiltin(Type type)
		{
			System.Array a = System.Array.CreateInstance(type, m_items.Count);
			for (int i = 0; i < m_items.Count; i++) a.SetValue(Boo.Lang.Runtime.RuntimeServices.Coerce(m_items[i], type), i);
			return a;
		}

		public IEnumerator GetEnumerator() { return m_items.GetEnumerator(); }
	}

	public static class Extensions
	{
		public static int get_length(System.Array a) { return a.Length; }
	}

	public static class UnityRuntimeServices
	{
		public static IEnumerator GetEnumerator(object obj) { return ((IEnumerable)obj).GetEnumerator(); }

		/// <summary>Writes a loop variable back into a value-type collection; elements here are references, so nothing to do.</summary>
		public static void Update(IEnumerator e, object newValue) { }
	}
}
