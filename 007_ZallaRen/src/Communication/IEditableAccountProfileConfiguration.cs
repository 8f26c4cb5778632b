namespace ZallaRen.Communication
{
	/// <summary>
	/// Configuration for the account profile, allowing access to read and write
	/// </summary>
	public interface IEditableAccountProfileConfiguration
	{
		/// <summary>
		/// Gets or sets the profile number.
		/// </summary>
		int ProfileNumber { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether profile are enabled on the connection.
		/// </summary>
		bool IsProfilesEnabled { get; set; }
	}
}
