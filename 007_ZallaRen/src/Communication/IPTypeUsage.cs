namespace ZallaRen.Communication
{
	/// <summary>
	/// Represents types of IP protocol usage.
	/// </summary>
	public enum IPTypeUsage
	{
		/// <summary>
		/// Default type 
		/// </summary>
		Default = 0,

		/// <summary>
		/// Forces IPv4 connections; Default leaves the choice to the platform.
		/// </summary>
		IPv4 = 1,

		/// <summary>
		/// Forces IPv6 connections.
		/// </summary>
		IPv6 = 2
	}
}
