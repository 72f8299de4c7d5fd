/*
 * Hardware acceleration setting; None is its single member and default.
 */
namespace Ellemex.Recode.CommonContracts.Encoding
{
	public enum HardwareAccelerationMode
	{
		None
	}
}
