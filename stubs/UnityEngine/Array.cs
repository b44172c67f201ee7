// Stand-in for UnityScript's Array (UnityScript.Lang.Array), as shipped with the Unity engine.
using System.Collections.Generic;

namespace UnityScript.Lang
{
	public class Array
	{
		readonly List<object> items = new List<object>();

		public int length { get { return items.Count; } }
		public object this[int index] { get { return items[index]; } set { items[index] = value; } }
		public void push(object value) { items.Add(value); }
		public void Clear() { items.Clear(); }
	}
}
