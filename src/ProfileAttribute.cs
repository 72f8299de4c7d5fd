/*
 * Base for a typed profile setting: a current value ID and an ordered list of allowed values,
 * wrapped as shared ProfileAttributeItem objects. Subclasses supply string parsing, saving and the
 * reading of allowed IDs from strings. The non-generic IProfileAttribute view exposes and replaces
 * the same list as objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Ellemex.Recode.CommonContracts.Encoding;
using Ellemex.Recode.Utilities;

namespace Ellemex.Recode.JobManager
{
	public abstract class ProfileAttribute<T> : IProfileAttribute
	{
		protected T _id;

		public virtual T ID
		{
			get
			{
				return _id;
			}
			set
			{
				_id = value;
			}
		}

		public virtual IEnumerable<T> SupportedIDs
		{
			get
			{
				foreach (ProfileAttributeItem<T> item in SupportedItems)
				{
					yield return item.ID;
				}
			}
		}

		public IEnumerable<ProfileAttributeItem<T>> SupportedItems { get; protected set; }

		IEnumerable<object> IProfileAttribute.SupportedAttributes
		{
			get
			{
				foreach (ProfileAttributeItem<T> item in SupportedItems)
				{
					yield return item.ID;
				}
			}
			set
			{
				IEnumerable<ProfileAttributeItem<T>> supportedItems;
				if (value.Any<object>())
				{
					// Each object is cast to T, so a value of another type throws
					// InvalidCastException.
					supportedItems = value.Select((object o) => ProfileAttributeItem<T>.Create((T)o)).ToArray<ProfileAttributeItem<T>>();
				}
				else
				{
					supportedItems = Enumerable.Empty<ProfileAttributeItem<T>>();
				}
				SupportedItems = supportedItems;
			}
		}

		public ProfileAttribute(T value)
		{
			ID = value;
			SupportedItems = Enumerable.Empty<ProfileAttributeItem<T>>();
		}

		public override string ToString()
		{
			if (ID == null)
			{
				return "null";
			}
			return ID.ToString();
		}

		public XElement SaveOptionsToNode(string name)
		{
			// Returns null when nothing is allowed, so callers get no element instead of an empty
			// one.
			if (!SupportedIDs.Any<T>())
			{
				return null;
			}
			return new XElement("Attribute", new object[]
			{
				new XAttribute("Name", name),
				SupportedIDs.Select((T a) => new XElement("SupportedID", new XText(a.ToString())))
			});
		}

		public abstract void LoadFromString(string value);

		public abstract string SaveToString();

		public abstract void SetSupportedIDs(IEnumerable<string> allowedIds);

		public virtual void CopyFrom(ProfileAttribute<T> source)
		{
			if (source != null)
			{
				// Writes the field directly, so an overridden ID setter does not run;
				// ProfileEnumAttribute overrides this method to also copy NumValue.
				_id = source.ID;
			}
		}

		public virtual bool EqualsTo(ProfileAttribute<T> source)
		{
			if (source != null)
			{
				return source.ID.Equals(ID);
			}
			return false;
		}
	}
}
