namespace ZallaRen.WpfClient.Utilities
{
	public static class RegistryHelper
	{
		/// <summary>
		/// The key, under the product's registry root, of the stored state of an application's
		/// windows and views: ApplicationState\application\name. The clear settings wizard removes
		/// ApplicationState as a whole.
		/// </summary>
		public static string FormatApplicationStateRegistryKey(string applicationName, string name)
			=> $@"ApplicationState\{applicationName}\{name}";
	}
}
