/*
 * Sampling rate setting; Unknown is its single member and default.
 */
namespace Ellemex.Recode.CommonContracts.Encoding
{
	public enum AudioSamplingRate
	{
		Unknown
	}
}
