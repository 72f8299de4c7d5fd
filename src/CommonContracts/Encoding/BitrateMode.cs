/*
 * Bitrate mode; partial profile copies fill it only while it is Unknown.
 */
namespace Ellemex.Recode.CommonContracts.Encoding
{
	public enum BitrateMode
	{
		Unknown,
		CBR,
		VBR
	}
}
