// Stand-in for Unity's UnityScript runtime (UnityScript.Lang and Boo.Lang.Runtime): the two helpers that the
// scripts converted from UnityScript call. Boo.Lang is served by no registry.
using System;
using System.Globalization;

namespace UnityScript.Lang
{
	public static class UnityBuiltins
	{
		public static float parseFloat(object value) => Convert.ToSingle(value, CultureInfo.InvariantCulture);
	}
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static object op_Addition(string lhs, object rhs) => lhs + rhs;
	}
}
