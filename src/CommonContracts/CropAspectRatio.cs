/*
 * Aspect ratio a crop keeps; Unknown is the zero default.
 */
namespace Ellemex.Recode.CommonContracts
{
	public enum CropAspectRatio
	{
		Unknown,
		Ratio16x9
	}
}
