/*
 * Output container; a profile loaded without Mpeg4 support turns MPG4 into MKV.
 */
namespace Ellemex.Recode.CommonContracts.Encoding
{
	public enum ContainerFormats
	{
		Unknown,
		MPG4,
		MKV
	}
}
