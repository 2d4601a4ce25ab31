// Stand-in for the UnityScript runtime (UnityScript.Lang) that code converted from UnityScript calls.
using System;
using System.Collections.Generic;

namespace UnityScript.Lang
{
	public class Array
	{
		List<object> m_items = new List<object>();

		public int length { get { return m_items.Count; } }
		public object this[int index] { get { return m_items[index]; } set { m_items[index] = value; } }
		public void Add(object value) { m_items.Add(value); }

		/// <summary>A typed array of the items.</summary>
		public System.Array ToBuiltin(Type type)
		{
			System.Array result = System.Array.CreateInstance(type, m_items.Count);
			for (int i = 0; i < m_items.Count; i++) result.SetValue(m_items[i], i);
			return result;
		}
	}
}
