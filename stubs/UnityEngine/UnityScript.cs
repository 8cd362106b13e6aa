// Stands in for UnityScript.Lang: the script Array (an ArrayList) and the UnityRuntimeServices calls of converted code.
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

namespace UnityScript.Lang
{
	public class Array : ArrayList
	{
		public Array(params object[] items) : base(items) { }

		public int length { get { return Count; } }

		public void Push(object value) { Add(value); }

		public System.Array ToBuiltin(Type type) { return ToArray(type); }

		public override string ToString() { return string.Join(",", ToArray()); }
	}

	public static class UnityRuntimeServices
	{
		// Calls by name; a returned IEnumerator runs as a coroutine of a MonoBehaviour target, as UnityScript did.
		public static object Invoke(object target, string name, object[] args, Type scriptBaseType)
		{
			object r = RuntimeServices.Invoke(target, name, args);
			var mb = target as MonoBehaviour;
			return r is IEnumerator && mb != null ? mb.StartCoroutine((IEnumerator)r) : r;
		}

		public static IEnumerator GetEnumerator(object obj) { return ((IEnumerable)obj).GetEnumerator(); }

		public static void Update(IEnumerator e, object newValue) { }
	}
}
