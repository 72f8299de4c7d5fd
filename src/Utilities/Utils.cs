using System;

namespace Ellemex.Recode.Utilities
{
	public static class Utils
	{
		/// <summary>
		/// Ordinal comparison that ignores case; two nulls are the same.
		/// </summary>
		public static bool SameStringNoCase(string a, string b)
		{
			return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
		}
	}
}
