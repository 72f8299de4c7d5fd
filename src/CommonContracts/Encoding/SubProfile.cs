/*
 * Sub-profile setting; None is its single member and default.
 */
namespace Ellemex.Recode.CommonContracts.Encoding
{
	public enum SubProfile
	{
		None
	}
}
