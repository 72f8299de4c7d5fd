/*
 * Nullable integer profile setting whose allowed values come from numeric strings; it can clamp a
 * value into that list's range.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ellemex.Recode.JobManager
{
	public class ProfileIntAttribute : ProfileAttribute<int?>
	{
		public ProfileIntAttribute(int? value)
			: base(value)
		{
		}

		public override void LoadFromString(string value)
		{
			int parsed;
			// Empty or non-numeric text clears the value to null instead of keeping the old one.
			if (string.IsNullOrEmpty(value) || !int.TryParse(value, out parsed))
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
				return ID.ToString();
			}
			return string.Empty;
		}

		public override void SetSupportedIDs(IEnumerable<string> allowedIds)
		{
			List<ProfileAttributeItem<int?>> list = new List<ProfileAttributeItem<int?>>();
			if (allowedIds != null)
			{
				foreach (string value in allowedIds)
				{
					int parsed;
					if (!string.IsNullOrEmpty(value) && int.TryParse(value, out parsed))
					{
						// Duplicate strings add the same shared item again, and unparsable ones
						// are skipped.
						list.Add(ProfileAttributeItem<int?>.Create(parsed));
					}
				}
			}
			SupportedItems = (list.Count <= 0) ? Enumerable.Empty<ProfileAttributeItem<int?>>() : list.ToArray();
		}

		public int? GetValueWithinAllowedRange(int? value)
		{
			// Takes the first and last items as the bounds, so the list must be in ascending
			// order. A null value or an empty list is returned unchanged.
			ProfileAttributeItem<int?> lowest = SupportedItems.FirstOrDefault<ProfileAttributeItem<int?>>();
			ProfileAttributeItem<int?> highest = SupportedItems.LastOrDefault<ProfileAttributeItem<int?>>();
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
