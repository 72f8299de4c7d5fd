/*
 * Resolution choice; profiles compare width and height only under Custom.
 */
namespace Ellemex.Recode.CommonContracts.Encoding
{
	public enum Resolution
	{
		Unknown,
		Custom
	}
}
