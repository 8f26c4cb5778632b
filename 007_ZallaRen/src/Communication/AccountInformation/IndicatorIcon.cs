namespace ZallaRen.Communication.AccountInformation
{
	/// <summary>
	/// Modified state attribute of file or open file.
	/// </summary>
	public enum IndicatorIcon
	{
		/// <summary>
		/// State shown for a file or an open file.
		/// </summary>
		Green,
		Gray,
		Half,

		/// <summary>
		/// The names the add-on dataset list gives the same states: all owned, some owned, none owned.
		/// </summary>
		Active = Green,
		Inactive = Half,
		Neither = Gray
	}
}
