using System;
using System.Collections.Generic;
using System.Linq;

using Ellemex.Recode.Utilities;

namespace Ellemex.Recode.JobManager
{
    /// <summary>
    /// Helpers that fill profile attributes from text, where empty text means no value.
    /// </summary>
    public static class ProfileAttributeExtensions
    {
        /// <summary>
        /// Loads the attribute with a value.
        /// Takes null into account.
        /// </summary>
        /// <param name="attribute">The attribute.</param>
        /// <param name="value">The value.</param>
        public static void LoadIntFromString(this ProfileAttribute<int?> attribute, string value)
        {
            // An empty or null string clears only ID; NumValue keeps its previous value.
            if (!string.IsNullOrEmpty(value))
            {
                // Text that does not parse as an int leaves the attribute unchanged, since the
                // exception is swallowed.
                try
                {
                    attribute.NumValue = System.Convert.ToInt32(value);
                    // For int attributes ID and NumValue always hold the same number after a
                    // successful parse.
                    attribute.ID = attribute.NumValue;
                }
                catch (Exception)
                { }
            }
            else
                attribute.ID = null;
        }


        /// <summary>
        /// Loads the attribute with a value.
        /// Takes null into account.
        /// </summary>
        /// <param name="attribute">The attribute.</param>
        /// <param name="value">The value.</param>
        public static void LoadDoubleFromString(this ProfileAttribute<double?> attribute, string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                // Unparseable text leaves both ID and NumValue unchanged.
                try
                {
                    attribute.ID = System.Convert.ToDouble(value);
                    // NumValue holds the double scaled by 1000 and truncated toward zero, e.g.
                    // "2.5" gives 2500 and "0.0019" gives 1.
                    attribute.NumValue = (int)( (attribute.ID ?? 0.0) * 1000.0 );
                }
                catch (Exception)
                { }
            }
            else
                attribute.ID = null;
        }

        /// <summary>
        /// Saves an attribute to a string.
        /// </summary>
        /// <param name="attribute">The attribute.</param>
        /// <returns>The string form of the attribute value.</returns>
        public static string SaveDoubleToString(this ProfileAttribute<double?> attribute)
        {
            // A null ID yields an empty string, which LoadDoubleFromString reads back as null.
            return attribute.ID.ToString();
        }
    }

    /// <summary>
    /// Associates a value from a given enum list with a value ID.
    /// </summary>
    public class ProfileAttributeExtended<T> : ProfileAttribute<T>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProfileAttributeExtended{T}"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="supportedItems">The supported items.</param>
        public ProfileAttributeExtended(T value, ProfileAttributeItem<T>[] supportedItems)
            : base(value)
        {
            this.SupportedItems = supportedItems;
        }

        /// <summary>
        /// Supported items of a given type/type list that this profile attribute object will accept.
        /// </summary>
        public override IEnumerable<T> SupportedIDs
        {
            get
            {
                // Yields the IDs in the order the supported items were given.
                foreach (ProfileAttributeItem<T> item in this.SupportedItems)
                    yield return item.ID;
            }
        }

        /// <summary>
        /// Supported item elements associated with this attribute value.
        /// </summary>
        public IEnumerable<ProfileAttributeItem<T>> SupportedItems { get { return base.SupportedItems; } private set { base.SupportedItems = value; } }

        /// <summary>
        /// Create an extended attribute object with a given list of allowed id names.
        /// Parses each given enum supported item string, skipping invalid and unknown ones.
        /// </summary>
        /// <param name="allowedIds">Example: "V_720x480", "V_352x288", "V_704x576", "V_528x385" ...</param>
        /// <param name="initialAttribute">The initial attribute value to start with. This will be the starting value for the lowest level attribute parent.
        /// Also provides type inference for this function.</param>
        /// <returns>The extended attribute.</returns>
        public static ProfileAttribute<T> Factory(IEnumerable<string> allowedIds, ProfileAttribute<T> initialAttribute)
        {
            System.Collections.Generic.List<ProfileAttributeItem<T>> supported = new System.Collections.Generic.List<ProfileAttributeItem<T>>();
            if (allowedIds != null)
            {
                foreach (string currEnumString in allowedIds)
                {
                    // A null entry in allowedIds throws here.
                    string currEnumStringTrim = currEnumString.Trim();
                    if (!string.IsNullOrEmpty(currEnumStringTrim))
                    {
                        // Seeds the parse output with the current ID so ToEnum has a value of type
                        // T to work on.
                        T parsedEnumVal = initialAttribute.ID;
                        bool parseOk = EnumHelper.ToEnum<T>(currEnumStringTrim, ref parsedEnumVal);
                        if (parseOk == true)
                        {
                            // Values named "Unknown" in any case are never offered as supported
                            // choices.
                            if (parsedEnumVal.ToString().Equals("Unknown", StringComparison.InvariantCultureIgnoreCase) == false)
                            {
                                supported.Add(ProfileAttributeItem<T>.Create(parsedEnumVal));
                            }
                        }
                    }
                }
            }

            // Entries that are blank, unparseable or Unknown are left out, so the list can be
            // empty.
            ProfileAttributeExtended<T> result = new ProfileAttributeExtended<T>(initialAttribute.ID, supported.ToArray());
            // Copies the remaining state of the initial attribute onto the new extended one.
            result.CopyFrom(initialAttribute);
            return result;
        }

        /// <summary>
        /// Builds an extended int attribute whose allowed values are the listed numbers.
        /// </summary>
        public static ProfileAttribute<int?> FactoryInt(IEnumerable<string> allowedIds, ProfileAttribute<int?> initialAttribute)
        {
            System.Collections.Generic.List<ProfileAttributeItem<int?>> supported = new System.Collections.Generic.List<ProfileAttributeItem<int?>>();
            if (allowedIds != null)
            {
                foreach (string currEnumString in allowedIds)
                {
                    string currEnumStringTrim = currEnumString.Trim();
                    if (!string.IsNullOrEmpty(currEnumStringTrim))
                    {
                        // Unlike Factory, a non-numeric entry throws rather than being skipped.
                        supported.Add(ProfileAttributeItem<int?>.Create(System.Convert.ToInt32(currEnumStringTrim)));
                    }
                }
            }

            ProfileAttributeExtended<int?> result = new ProfileAttributeExtended<int?>(initialAttribute.ID, supported.ToArray());
            result.CopyFrom(initialAttribute);
            return result;
        }        
    }
}
