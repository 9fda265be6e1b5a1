// Stand-in for Boo.Lang's runtime helpers, which compiled UnityScript calls: only the members the scripts use.
using System;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		/// <summary>UnityScript's "+" with a string on the left: joins both as text.</summary>
		public static string op_Addition(string lhs, object rhs)
		{
			return lhs + rhs;
		}

		/// <summary>Gives the value as the asked type, converting numbers and text where it isn't one already.</summary>
		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value))
				return value;
			return Convert.ChangeType(value, toType);
		}

		/// <summary>UnityScript's "==" between two untyped values: Equals, with nulls.</summary>
		public static bool EqualityOperator(object lhs, object rhs)
		{
			return Equals(lhs, rhs);
		}
	}
}
