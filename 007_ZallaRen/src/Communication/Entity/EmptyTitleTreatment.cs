namespace ZallaRen.Communication.Entity
{
	/// <summary>
	/// How an entity without a title is treated
	/// </summary>
	public enum EmptyTitleTreatment
	{
		/// <summary>
		/// Values are persisted or exchanged as numbers, so the existing numbers must not be
		/// reassigned.
		/// </summary>
		Avoid = 0,

		/// <summary>
		/// Entities with an empty title are accepted as they are.
		/// </summary>
		Accept = 1,

		/// <summary>
		/// A third treatment that is distinct from both Avoid and Accept.
		/// </summary>
		AvoidButShort = 2
	}
}
