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
		Half
	}
}
