namespace ZallaRen.Communication
{
	/// <summary>
	/// Represents types of proxy usage.
	/// </summary>
	public enum ProxyUsage
	{
		/// <summary>
		/// Use the default proxy settings
		/// </summary>
		Default = 0,

		/// <summary>
		/// Use the specified proxy server address
		/// </summary>
		Specified = 1,

		/// <summary>
		/// Do not use a proxy
		/// </summary>
		Bypass = 2
	}
}
