namespace ZallaRen.Communication
{
	/// <summary>
	/// Configuration for the account profile, allowing access to read only
	/// </summary>
	public interface IAccountProfileConfiguration
	{
		/// <summary>
		/// Gets the profile number. 
		/// </summary>
		int ProfileNumber { get; }

		/// <summary>
		/// Gets a value indicating whether profile are enabled on the connection. 
		/// </summary>
		bool IsProfilesEnabled { get; }
	}
}
