/*
 * Video codec; a profile's format and its bitrate limitations are keyed by it.
 */
namespace Ellemex.Recode.CommonContracts.Encoding
{
	public enum VideoEncoding
	{
		Unknown,
		H264,
		HEVC
	}
}
