namespace ZallaRen.Communication.Entity
{
	/// <summary>
	/// The state of an entity
	/// </summary>
	public enum EntityState
	{
		/// <summary>
		/// The numbers are not contiguous, so callers must not assume every value from 0 to 4 is
		/// valid.
		/// </summary>
		Active = 0,

		Disabled = 1,

		/// <summary>
		/// Numbered 4 rather than 2, so only the explicit values are valid when a state is cast
		/// from an int.
		/// </summary>
		Discontinued = 4
	}
}
