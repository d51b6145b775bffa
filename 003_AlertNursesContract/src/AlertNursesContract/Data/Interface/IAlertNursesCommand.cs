namespace AlertNursesContract.Data.Interface
{
	/// <summary>
	/// What a nurse-call client hands to IAlertNursesClient.OnObtainData.
	/// </summary>
	public interface IAlertNursesCommand
	{
	}
}
