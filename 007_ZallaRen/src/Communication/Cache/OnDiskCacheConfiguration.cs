using ZallaRen.Settings2;
using ZallaRen.Utilities;

namespace ZallaRen.Communication.Cache
{
	/// <summary>
	/// Where and how large the cache of downloads on disk is.
	/// </summary>
	public sealed class OnDiskCacheConfiguration : SettingsBase, IOnDiskCacheConfiguration
	{
		[Setting(500000000)]
		public int MaxCacheSize => GetValue<int>();

		[Setting(@"${LocalApplicationData}\Quanovel Financial\Cache")]
		public string BaseDirectory => PathUtilities.ExpandSpecialFolders((string)GetValue())!;
	}
}
