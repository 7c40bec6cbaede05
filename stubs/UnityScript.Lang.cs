// Stand-in for UnityScript's runtime (UnityScript.Lang): its dynamic Array and the helper that
// writes a loop variable back. Written from the scripts' calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityScript.Lang
{
	public class Array : IList
	{
		readonly List<object> items = new List<object>();

		public Array() { }
		public Array(int capacity) { for (int i = 0; i < capacity; i++) items.Add(null); }
		public Array(params object[] values) { items.AddRange(values); }

		public int length { get { return items.Count; } }

		// Assigning past the end grows the list, as UnityScript's Array does.
		public object this[int index]
		{
			get { return items[index]; }
			set { while (items.Count <= index) items.Add(null); items[index] = value; }
		}

		public int Add(object value) { items.Add(value); return items.Count; }
		public void RemoveAt(int index) { items.RemoveAt(index); }
		public void Clear() { items.Clear(); }

		public System.Array ToBuiltin(System.Type type)
		{
			System.Array result = System.Array.CreateInstance(type, items.Count);
			for (int i = 0; i < items.Count; i++)
				if (items[i] != null) result.SetValue(items[i], i);
			return result;
		}

		// Over a copy: the scripts add and remove while they loop.
		public IEnumerator GetEnumerator() { return items.ToArray().GetEnumerator(); }
		int ICollection.Count { get { return items.Count; } }
		bool ICollection.IsSynchronized { get { return false; } }
		object ICollection.SyncRoot { get { return this; } }
		bool IList.IsFixedSize { get { return false; } }
		bool IList.IsReadOnly { get { return false; } }
		bool IList.Contains(object value) { return items.Contains(value); }
		int IList.IndexOf(object value) { return items.IndexOf(value); }
		void IList.Insert(int index, object value) { items.Insert(index, value); }
		void IList.Remove(object value) { items.Remove(value); }
		void ICollection.CopyTo(System.Array array, int index) { ((ICollection)items).CopyTo(array, index); }
	}

	public static class UnityRuntimeServices
	{
		// UnityScript calls this after a foreach body changed its variable; value types were copies
		// and the objects the scripts loop over are classes, so there is nothing to write back.
		public static void Update(IEnumerator e, object value) { }
	}
}
