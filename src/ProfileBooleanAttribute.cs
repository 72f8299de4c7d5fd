/*
 * Nullable boolean profile setting: empty or unparsable text gives null, and saving null gives an
 * empty string. SetSupportedIDs does nothing, so the allowed list stays empty unless it is set
 * through IProfileAttribute.
 */
using System.Collections.Generic;

namespace Ellemex.Recode.JobManager
{
	public class ProfileBooleanAttribute : ProfileAttribute<bool?>
	{
		public ProfileBooleanAttribute(bool? value)
			: base(value)
		{
		}

		public override void LoadFromString(string value)
		{
			bool parsed;
			if (string.IsNullOrEmpty(value) || !bool.TryParse(value, out parsed))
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
		}
	}

}
