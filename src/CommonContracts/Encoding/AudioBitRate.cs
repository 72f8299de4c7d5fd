/*
 * Named rates carry their number as value; Custom is -1 and Unknown 0.
 */
namespace Ellemex.Recode.CommonContracts.Encoding
{
	public enum AudioBitRate
	{
		Custom = -1,
		Unknown = 0,
		Kbps64 = 64,
		Kbps128 = 128,
		Kbps320 = 320
	}
}
