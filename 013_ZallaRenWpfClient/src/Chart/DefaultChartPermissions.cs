namespace ZallaRen.WpfClient.Chart
{
	/// <summary>
	/// Charts may be edited unless a program registers other permissions.
	/// </summary>
	public sealed class DefaultChartPermissions : IChartPermissions
	{
		public bool IsReadOnly => false;
	}
}
