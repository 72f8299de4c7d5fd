/*
 * Limitation state; Disabled is its single member and default.
 */
namespace Ellemex.Recode.CommonContracts
{
	public enum RecodeLimitationState
	{
		Disabled
	}
}
