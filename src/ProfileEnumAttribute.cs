/*
 * Enum-valued profile setting that keeps NumValue beside the enum ID, so a number with no enum
 * member of its own can be stored as the enum's Custom member plus that number. The ID setter
 * resyncs NumValue, while the load and copy paths write _id directly so a custom number is kept.
 * SaveToString writes the number whenever it differs from the ID's own value.
 */
using System.Collections.Generic;
using System.Linq;
using Ellemex.Recode.Utilities;


namespace Ellemex.Recode.JobManager
{
	public class ProfileEnumAttribute<T> : ProfileAttribute<T> where T : struct
	{
		public ProfileEnumAttribute(T value)
			: base(value)
		{
		}

		public int NumValue { get; set; }

		public override bool EqualsTo(ProfileAttribute<T> source)
		{
			ProfileEnumAttribute<T> profileEnumAttribute = source as ProfileEnumAttribute<T>;
			if (profileEnumAttribute != null && profileEnumAttribute.ID.Equals(ID))
			{
				return profileEnumAttribute.NumValue == NumValue;
			}
			return false;
		}

		public override void CopyFrom(ProfileAttribute<T> source)
		{
			ProfileEnumAttribute<T> profileEnumAttribute = source as ProfileEnumAttribute<T>;
			if (profileEnumAttribute != null)
			{
				_id = profileEnumAttribute.ID;
				NumValue = profileEnumAttribute.NumValue;
			}
		}

		public override T ID
		{
			get
			{
				return base.ID;
			}
			set
			{
				base.ID = value;
				NumValue = System.Convert.ToInt32(value);
			}
		}

		public override void LoadFromString(string value)
		{
			if (!string.IsNullOrEmpty(value))
			{
				T id = ID;
				if (EnumHelper.ToEnum<T>(value, ref id))
				{
					ID = id;
					return;
				}
				// Only enums with a member named Custom can hold a free number; otherwise a string
				// that EnumHelper.ToEnum does not convert leaves ID and NumValue unchanged.
				if (System.Enum.TryParse<T>("Custom", out id))
				{
					_id = id;
					int numValue;
					if (int.TryParse(value, out numValue))
					{
						NumValue = numValue;
					}
				}
			}
		}

		public override string SaveToString()
		{
			if (System.Convert.ToInt32(ID) != NumValue)
			{
				return NumValue.ToString();
			}
			return ID.ToString();
		}

		public override void SetSupportedIDs(IEnumerable<string> allowedIds)
		{
			List<ProfileAttributeItem<T>> list = new List<ProfileAttributeItem<T>>();
			if (allowedIds != null)
			{
				foreach (string value in allowedIds)
				{
					T anEnum = base.ID;
					// Names that fail to parse and the Unknown member are dropped, so an empty or
					// null list leaves no allowed values.
					if (System.Enum.TryParse<T>(value, out anEnum) && !anEnum.ToString().Equals("Unknown", System.StringComparison.InvariantCultureIgnoreCase))
					{
						list.Add(ProfileAttributeItem<T>.Create(anEnum));
					}
				}
			}
			SupportedItems = list.ToArray<ProfileAttributeItem<T>>();
		}

		public int GetValueWithinAllowedRange(int value)
		{
			if (!SupportedItems.Any<ProfileAttributeItem<T>>())
			{
				return value;
			}
			// Members whose number is zero or negative are skipped for the lower bound. With
			// allowed values 0, 128 and 320 in that order, 500 becomes 320 and 64 becomes 128.
			ProfileAttributeItem<T> lowest = SupportedItems.FirstOrDefault((ProfileAttributeItem<T> o) => System.Convert.ToInt32(o.ID) > 0);
			ProfileAttributeItem<T> highest = SupportedItems.LastOrDefault<ProfileAttributeItem<T>>();
			if (highest != null && System.Convert.ToInt32(highest.ID) < value)
			{
				value = System.Convert.ToInt32(highest.ID);
			}
			if (lowest != null && System.Convert.ToInt32(lowest.ID) > value)
			{
				value = System.Convert.ToInt32(lowest.ID);
			}
			return value;
		}
	}
}
