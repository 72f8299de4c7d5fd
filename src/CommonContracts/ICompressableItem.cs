namespace Ellemex.Recode.CommonContracts
{
	/// <summary>
	/// A source item whose quality may be set, implemented by the library's caller.
	/// </summary>
	public interface ICompressableItem : IItem
	{
		double Quality { get; set; }

		bool CanSetQuality { get; }
	}
}
