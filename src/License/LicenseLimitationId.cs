namespace Ellemex.License
{
	/// <summary>
	/// The vendor limitation a profile carries. Data only: nothing here checks a licence.
	/// </summary>
	public enum LicenseLimitationId
	{
		NONE
	}
}
