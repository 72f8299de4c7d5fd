namespace Ellemex.Recode.CommonContracts
{
	/// <summary>
	/// A source item with a subtitle output mode, implemented by the library's caller.
	/// </summary>
	public interface ISubtitleStream
	{
		int SubtitleOutputMode { get; set; }

		bool IsSubtitleOutputModeSupported { get; }
	}
}
