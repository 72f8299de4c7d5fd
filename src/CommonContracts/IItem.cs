namespace Ellemex.Recode.CommonContracts
{
	/// <summary>
	/// A source item, implemented by the library's caller.
	/// </summary>
	public interface IItem
	{
		string UniqueId { get; }

		bool Enabled { get; set; }

		int Index { get; set; }
	}
}
