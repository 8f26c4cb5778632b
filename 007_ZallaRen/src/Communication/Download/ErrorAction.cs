namespace ZallaRen.Communication.Download
{
	/// <summary>
	/// The action to take as the result of an error when downloading - to allow
	/// implementations to take correct action
	/// </summary>
	public enum ErrorAction
	{
		/// <summary>
		/// The item should be retried after authentication issues are resolved
		/// </summary>
		Login,

		/// <summary>
		/// The item should be reported as an error - given as a general
		/// not determinable error
		/// </summary>
		ReportError,

		/// <summary>
		/// The connector should attempt to failover and retry on its current failover list
		/// if failover has not already been attempted - may still need to retry on
		/// current server?
		/// </summary>
		Failover,

		/// <summary>
		/// Should be retried with a delay to cater for packet loss
		/// </summary>
		Retry,
	}
}
