/*
 * Audio codec choice; Unknown is the default and AAC the other.
 */
namespace Ellemex.Recode.CommonContracts.Encoding
{
	public enum AudioEncoding
	{
		Unknown,
		AAC
	}
}
