using System.Collections.Generic;

namespace Ellemex.Recode.CommonContracts.Encoding
{
	/// <summary>
	/// A profile option seen without its value type: its supported values as objects.
	/// </summary>
	public interface IProfileAttribute
	{
		IEnumerable<object> SupportedAttributes { get; set; }
	}
}
