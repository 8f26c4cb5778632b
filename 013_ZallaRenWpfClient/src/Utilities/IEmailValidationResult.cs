namespace ZallaRen.WpfClient.Utilities
{
	/// <summary>
	/// Interface exposing all the properties present on the validation result implementation
	/// for access without casting to the implementation type.
	/// </summary>
	public interface IEmailValidationResult
	{ 
		/// <summary>
		/// Gets a value indicating whether this instance is valid.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance is valid; otherwise, <c>false</c>.
		/// </value>
		bool IsOk { get; }

		/// <summary>
		/// Gets the short description of the failure.
		/// </summary>
		/// <value>The short description of the failure.</value>
		string ShortDescription { get; }
	}
}
