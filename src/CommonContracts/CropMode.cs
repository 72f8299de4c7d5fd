/*
 * Whether a source is cropped; None is the zero default.
 */
namespace Ellemex.Recode.CommonContracts
{
	public enum CropMode
	{
		None,
		Auto
	}
}
