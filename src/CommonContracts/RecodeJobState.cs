/*
 * Job progress state; Idle, the zero member, is a new job's default.
 */
namespace Ellemex.Recode.CommonContracts
{
	public enum RecodeJobState
	{
		Idle,
		Running,
		Finished
	}
}
