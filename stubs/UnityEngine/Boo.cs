// Stands in for Boo.Lang.Runtime.RuntimeServices: the late-bound calls, property access and operators that
// converted UnityScript code makes.
using System;
using System.Linq;
using System.Reflection;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;

		public static string op_Addition(string lhs, string rhs) { return lhs + rhs; }
		public static string op_Addition(string lhs, object rhs) { return lhs + rhs; }

		public static object Invoke(object target, string name, object[] args)
		{
			Type t = target as Type ?? target.GetType();
			for (; t != null; t = t.BaseType)
				foreach (var m in t.GetMethods(All).Where(m => m.Name == name))
				{
					var a = Bind(m.GetParameters(), args);
					// Takes the first fitting overload in the order reflection lists them, nearest
					// type first, where Boo's own dispatcher picks the best-scoring candidate, so
					// an int may reach Foo(object) rather than Foo(int).
					if (a != null) return m.Invoke(m.IsStatic ? null : target, BindingFlags.DoNotWrapExceptions, null, a, null);
				}
			throw new MissingMethodException(target.ToString(), name);
		}

		// The arguments fitted to ps (a trailing params array packed), or null when they do not fit.
		static object[] Bind(ParameterInfo[] ps, object[] args)
		{
			bool pack = ps.Length > 0 && ps[ps.Length - 1].IsDefined(typeof(ParamArrayAttribute)) &&
				!(args.Length == ps.Length && ps[ps.Length - 1].ParameterType.IsInstanceOfType(args[args.Length - 1]));
			int n = pack ? ps.Length - 1 : ps.Length;
			if (pack ? args.Length < n : args.Length != n) return null;
			var a = new object[ps.Length];
			for (int i = 0; i < n; i++)
			{
				Type pt = ps[i].ParameterType;
				if (args[i] == null || pt.IsInstanceOfType(args[i])) a[i] = args[i];
				else if (pt.IsPrimitive && args[i] is IConvertible) a[i] = Convert.ChangeType(args[i], pt);
				else return null;
			}
			if (pack)
			{
				Type et = ps[n].ParameterType.GetElementType();
				var rest = System.Array.CreateInstance(et, args.Length - n);
				for (int i = n; i < args.Length; i++)
				{
					if (args[i] != null && !et.IsInstanceOfType(args[i])) return null;
					rest.SetValue(args[i], i - n);
				}
				a[n] = rest;
			}
			return a;
		}

		public static object GetProperty(object target, string name)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				var p = t.GetProperty(name, All);
				if (p != null) return p.GetValue(target);
				var f = t.GetField(name, All);
				if (f != null) return f.GetValue(target);
			}
			throw new MissingMemberException(target.GetType().Name, name);
		}

		public static object SetProperty(object target, string name, object value)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				var p = t.GetProperty(name, All);
				if (p != null) { p.SetValue(target, Coerce(value, p.PropertyType)); return value; }
				var f = t.GetField(name, All);
				if (f != null) { f.SetValue(target, Coerce(value, f.FieldType)); return value; }
			}
			throw new MissingMemberException(target.GetType().Name, name);
		}

		public static bool ToBool(object o)
		{
			if (o == null) return false;
			if (o is bool) return (bool)o;
			if (o is UnityEngine.Object) return (UnityEngine.Object)o;
			if (o is string) return ((string)o).Length > 0;
			if (IsNumber(o)) return Convert.ToDouble(o) != 0;
			return true;
		}

		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (IsNumber(lhs) && IsNumber(rhs)) return Convert.ToDouble(lhs) == Convert.ToDouble(rhs);
			if ((lhs == null || lhs is UnityEngine.Object) && (rhs == null || rhs is UnityEngine.Object)) return (lhs as UnityEngine.Object) == (rhs as UnityEngine.Object);
			return Equals(lhs, rhs);
		}

		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value)) return value;
			return Convert.ChangeType(value, toType);
		}

		static bool IsNumber(object o) { return o != null && (o.GetType().IsPrimitive && !(o is bool) && !(o is char) || o is decimal); }
	}
}
