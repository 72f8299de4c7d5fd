/*
 * Upscaling model choice; Unknown is the default and AnimeV3 the other.
 */
namespace Ellemex.Recode.CommonContracts.Encoding
{
	public enum AIUpscalingModel
	{
		Unknown,
		AnimeV3
	}
}
