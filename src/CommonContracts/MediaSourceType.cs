/*
 * Source kind; media type text that matches no member loads as Unknown.
 */
namespace Ellemex.Recode.CommonContracts
{
	public enum MediaSourceType
	{
		Unknown,
		VideoFile
	}
}
