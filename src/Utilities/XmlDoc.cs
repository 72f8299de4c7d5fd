using System;
using System.Globalization;
using System.Xml.Linq;

namespace Ellemex.Recode.Utilities
{
	/// <summary>
	/// Reads and writes XML attributes. A missing or unparsable attribute gives the fallback, and
	/// numbers are read in the invariant culture, the form XAttribute writes them in.
	/// </summary>
	public static class XmlDoc
	{
		/// <summary>
		/// Null, which XElement ignores, when value equals defaultValue; so a null default always
		/// writes.
		/// </summary>
		public static XAttribute CreateAttribute(string name, object value, object defaultValue)
		{
			if (Equals(value, defaultValue))
			{
				return null;
			}
			return new XAttribute(name, value);
		}

		/// <summary>
		/// Null for null or empty text.
		/// </summary>
		public static XAttribute CreateStringAttribute(string name, string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				return null;
			}
			return new XAttribute(name, value);
		}

		/// <summary>
		/// Adds the attribute only when condition is true.
		/// </summary>
		public static void AddAttribute(this XElement element, string name, object value, bool condition)
		{
			if (condition)
			{
				element.Add(new XAttribute(name, value));
			}
		}

		public static string GetAttribute(this XElement element, string name)
		{
			return element.GetAttribute(name, "");
		}

		public static string GetAttribute(this XElement element, string name, string fallback)
		{
			XAttribute attribute = element.Attribute(name);
			if (attribute == null)
			{
				return fallback;
			}
			return attribute.Value;
		}

		public static int GetIntAttribute(this XElement element, string name)
		{
			return element.GetIntAttribute(name, 0);
		}

		public static int GetIntAttribute(this XElement element, string name, int fallback)
		{
			int value;
			if (int.TryParse(element.GetAttribute(name, ""), NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
			{
				return value;
			}
			return fallback;
		}

		public static bool GetBoolAttribute(this XElement element, string name)
		{
			return element.GetBoolAttribute(name, false);
		}

		public static bool GetBoolAttribute(this XElement element, string name, bool fallback)
		{
			bool value;
			if (bool.TryParse(element.GetAttribute(name, ""), out value))
			{
				return value;
			}
			return fallback;
		}

		public static double GetDoubleAttribute(this XElement element, string name, double fallback)
		{
			double value;
			if (double.TryParse(element.GetAttribute(name, ""), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
			{
				return value;
			}
			return fallback;
		}

		public static T GetEnumAttribute<T>(this XElement element, string name, T fallback) where T : struct
		{
			return element.GetAttribute(name, "").ToEnum(fallback);
		}
	}
}
