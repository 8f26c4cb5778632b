namespace ZallaRen.Communication
{
	/// <summary>
	/// Configuration for the Data Compliance, allowing access to read only
	/// </summary>
	public interface IDataComplianceConfiguration
	{
		/// <summary>
		/// Gets a value indicating whether a dialog should be shown
		/// for ensuring the users complies to the plan/data terms
		/// </summary>
		/// <value><c>true</c> if a dialog should be shown for regular
		/// compliance testing; otherwise, <c>false</c>.</value>
		bool EnableDataComplianceDialog { get; }
	}
}
