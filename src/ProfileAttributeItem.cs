/*
 * Wraps one allowed value of a profile attribute with its caption and licensing flags. Instances
 * are interned, so each distinct ID has one shared instance per type argument.
 */
using System;
using System.Collections.Generic;
using Ellemex.Recode.CommonContracts;

namespace Ellemex.Recode.JobManager
{
	public class ProfileAttributeItem<T>
	{
		/// <summary>
		/// Shared across all attributes with the same T: setting IsBlocked, LicenseLim or Caption
		/// on an item from Create affects every list that holds that ID.
		/// </summary>
		public static Dictionary<T, ProfileAttributeItem<T>> dict = new Dictionary<T, ProfileAttributeItem<T>>();

		private string _localizedCaption;

		public static ProfileAttributeItem<T> Create(T id)
		{
			ProfileAttributeItem<T> profileAttributeItem = null;
			if (!ProfileAttributeItem<T>.dict.TryGetValue(id, out profileAttributeItem))
			{
				profileAttributeItem = new ProfileAttributeItem<T>(id);
				ProfileAttributeItem<T>.dict.Add(id, profileAttributeItem);
			}
			return profileAttributeItem;
		}

		public RecodeLimitationState LicenseLim { get; set; }

		public bool IsBlocked { get; set; }

		public T ID { get; private set; }

		private ProfileAttributeItem(T value)
		{
			ID = value;
			LicenseLim = RecodeLimitationState.Disabled;
		}

		public override string ToString()
		{
			return Caption;
		}

		public string Caption
		{
			get
			{
				// An empty localized caption falls back to the ID text.
				if (!String.IsNullOrEmpty(this._localizedCaption))
				{
					return this._localizedCaption;
				}
				return ID.ToString();
			}
			set
			{
				this._localizedCaption = value;
			}
		}

		public int NumValue
		{
			get
			{
				return Convert.ToInt32(ID);
			}
		}
	}
}
