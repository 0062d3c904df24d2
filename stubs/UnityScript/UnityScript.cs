// Stand-in for the UnityScript runtime the game's converted scripts call: the growable Array, GetTypeOf, parseInt,
// and the Boo runtime namespace their `using` names.
using System.Collections;
using System.Collections.Generic;

namespace UnityScript.Lang
{
	public class Array : IEnumerable
	{
		readonly List<object> items = new List<object>();
		public int length => items.Count;
		public void Push(object v) => items.Add(v);
		public object this[int i]
		{
			get => i < items.Count ? items[i] : null;
			set { while (items.Count <= i) items.Add(null); items[i] = value; }
		}
		public IEnumerator GetEnumerator() => items.GetEnumerator();
	}

	public static class UnityRuntimeServices
	{
		public static System.Type GetTypeOf(object o) => o?.GetType();
	}

	public static class UnityBuiltins
	{
		public static int parseInt(string s) => int.Parse(s.Trim());
	}
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices { }
}
