namespace ZallaRen.Communication.AccountInformation
{
	/// <summary>
	/// Extra information about an entity click that <see cref="IUserActionReporter.ReportEntityClick"/> reports.
	/// </summary>
	public sealed class ExtendedClickInformation
	{
	}
}
