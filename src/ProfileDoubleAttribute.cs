/*
 * Nullable double profile setting that reads and writes text in the invariant culture, so 1.5 is
 * "1.5" in every locale, and that can clamp a value to its allowed list.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Ellemex.Recode.JobManager
{
	public class ProfileDoubleAttribute : ProfileAttribute<double?>
	{
		public ProfileDoubleAttribute(double? value)
			: base(value)
		{
		}

		public override void LoadFromString(string value)
		{
			double parsed;
			if (string.IsNullOrEmpty(value) || !double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out parsed))
			{
				ID = null;
			}
			else
			{
				ID = parsed;
			}
		}

		public override string SaveToString()
		{
			if (ID.HasValue)
			{
				return ((double)ID).ToString(CultureInfo.InvariantCulture);
			}
			return string.Empty;
		}

		public override void SetSupportedIDs(IEnumerable<string> allowedIds)
		{
		}

		public double? GetValueWithinAllowedRange(double? value)
		{
			// Assumes SupportedItems is sorted ascending: with 0.5, 1 and 2 allowed, 3 becomes 2
			// and 0.1 becomes 0.5. A null value or an empty list passes through unchanged.
			ProfileAttributeItem<double?> lowest = SupportedItems.FirstOrDefault<ProfileAttributeItem<double?>>();
			ProfileAttributeItem<double?> highest = SupportedItems.LastOrDefault<ProfileAttributeItem<double?>>();
			if (highest != null && highest.ID < value)
			{
				value = highest.ID;
			}
			if (lowest != null && lowest.ID > value)
			{
				value = lowest.ID;
			}
			return value;
		}
	}
}
