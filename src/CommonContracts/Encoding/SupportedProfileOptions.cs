/*
 * Profile options read from SupportedOptions; TargetSize is the only named option.
 */
namespace Ellemex.Recode.CommonContracts.Encoding
{
	public enum SupportedProfileOptions
	{
		Unknown,
		TargetSize
	}
}
