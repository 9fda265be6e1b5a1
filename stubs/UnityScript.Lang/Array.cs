// Stand-in for UnityScript.Lang: its growable Array.
using System.Collections.Generic;

namespace UnityScript.Lang
{
	/// <summary>UnityScript's untyped, growable list.</summary>
	public class Array
	{
		readonly List<object> items = new List<object>();

		public int length { get { return items.Count; } }

		/// <summary>
		/// Read-only here; UnityScript's Array also lets an element be set.
		/// </summary>
		public object this[int index]
		{
			get { return items[index]; }
		}

		public int push(object value)
		{
			items.Add(value);
			return items.Count;
		}

		public object pop()
		{
			object last = items[items.Count - 1];
			items.RemoveAt(items.Count - 1);
			return last;
		}

		public void Add(object value)
		{
			items.Add(value);
		}

		public void RemoveAt(int index)
		{
			items.RemoveAt(index);
		}
	}
}
