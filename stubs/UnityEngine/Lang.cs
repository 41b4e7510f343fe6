// Stand-in for the Unity engine: the UnityScript and Boo runtime pieces the converted scripts use. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace UnityScript.Lang
{
	/// <summary>
	/// Only length, an indexer, Push and enumeration exist here; UnityScript's Array also has
	/// members such as Pop, Shift and Sort.
	/// </summary>
	public class Array : IEnumerable
	{
		readonly List<object> items = new List<object>();

		public Array() { }

		public int length => items.Count;

		public object this[int index] { get => items[index]; set => items[index] = value; }

		public int Push(object value) { items.Add(value); return items.Count; }

		public IEnumerator GetEnumerator() => items.GetEnumerator();
	}

	public static class Extensions
	{
		public static int get_length(System.Array a) => a.Length;
	}
}

namespace Boo.Lang
{
	public interface ICallable
	{
		object Call(object[] args);
	}
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value)) return value;
			if (typeof(UnityEngine.Object).IsAssignableFrom(toType))
				throw new InvalidCastException("Cannot cast " + value.GetType() + " to " + toType + ".");
			return Convert.ChangeType(value, toType, CultureInfo.InvariantCulture);
		}

		public static bool ToBool(object value)
		{
			switch (value)
			{
				case null: return false;
				case bool b: return b;
				case UnityEngine.Object o: return o;
				case string s: return s.Length > 0;
				case float f: return f != 0f;
				case double d: return d != 0.0;
				case decimal m: return m != 0m;
				case char c: return c != '\0';
				case IConvertible n when value.GetType().IsPrimitive || value is Enum: return Convert.ToDecimal(n, CultureInfo.InvariantCulture) != 0m;
				default: return true;
			}
		}
	}
}
