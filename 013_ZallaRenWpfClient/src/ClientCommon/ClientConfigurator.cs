namespace ZallaRen.WpfClient.ClientCommon
{
	/// <summary>
	/// Settings configurator of the main application: the WPF client's sources. The shell resolves it
	/// to register the connector configuration of another profile.
	/// </summary>
	public class ClientConfigurator : DefaultWpfClientConfigurator
	{
		public ClientConfigurator(IResolver resolver) : base(resolver)
		{
		}
	}
}
