/*
 * Deinterlacing setting; Unknown is its single member and default.
 */
namespace Ellemex.Recode.CommonContracts.Encoding
{
	public enum Deinterlacing
	{
		Unknown
	}
}
