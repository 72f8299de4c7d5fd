using System;

namespace Ellemex.Recode.Utilities
{
	public static class EnumHelper
	{
		/// <summary>
		/// True, and sets value, only when text names a defined member of T, by name (case
		/// included) or by number; otherwise false and value is unchanged.
		/// </summary>
		public static bool ToEnum<T>(string text, ref T value) where T : struct
		{
			T parsed;
			if (Enum.TryParse<T>(text, out parsed) && Enum.IsDefined(typeof(T), parsed))
			{
				value = parsed;
				return true;
			}
			return false;
		}

		/// <summary>
		/// The member that text names, or fallback.
		/// </summary>
		public static T ToEnum<T>(this string text, T fallback) where T : struct
		{
			T value = fallback;
			ToEnum<T>(text, ref value);
			return value;
		}
	}
}
