using System;

namespace Ellemex.Recode.CommonContracts
{
	/// <summary>
	/// The part of a source to keep. An End of -1 ticks means "to the end".
	/// </summary>
	public class TrimRange
	{
		public TimeSpan Start = TimeSpan.Zero;

		public TimeSpan End = TimeSpan.FromTicks(-1L);
	}
}
