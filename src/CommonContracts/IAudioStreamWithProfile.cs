using Ellemex.Recode.JobManager;

namespace Ellemex.Recode.CommonContracts
{
	/// <summary>
	/// A source item with its own audio attributes, implemented by the library's caller.
	/// </summary>
	public interface IAudioStreamWithProfile
	{
		ProfileAudioAttributes AudioAttributes { get; }
	}
}
