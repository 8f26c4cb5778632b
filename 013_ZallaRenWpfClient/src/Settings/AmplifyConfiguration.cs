using ZallaRen.Common;
using ZallaRen.Settings2;

namespace ZallaRen.WpfClient.Settings
{
	/// <summary>
	/// Where charts are published (assets are linked as AmplifyUrl/asset/id), the page on licensed
	/// data, and which series sources keep a chart from being published live: restricted data is
	/// published as an image only, warning data shows the licensed data banner, and data with no
	/// live feed makes the published chart a still.
	/// </summary>
	public sealed class AmplifyConfiguration : SettingsBase, IAmplifyConfiguration
	{
		[Setting("https://www.vendor.example/go/licenseddata")]
		public string LicensedDataInformationUrl => GetValue<string>();

		[Setting("https://amplify.quanovel.com")]
		public string AmplifyUrl => GetValue<string>();

		[Setting(SeriesProviderSourceMaskFlags.InternalRestricted)]
		public SeriesProviderSourceMaskFlags AmplifyRestrictedDataFlags => GetValue<SeriesProviderSourceMaskFlags>();

		[Setting(SeriesProviderSourceMaskFlags.Talrotro | SeriesProviderSourceMaskFlags.CyveLia)]
		public SeriesProviderSourceMaskFlags AmplifyWarningDataFlags => GetValue<SeriesProviderSourceMaskFlags>();

		[Setting(SeriesProviderSourceMaskFlags.InHouseProvider | SeriesProviderSourceMaskFlags.InternalRestricted)]
		public SeriesProviderSourceMaskFlags AmplifyNoLiveDataFlags => GetValue<SeriesProviderSourceMaskFlags>();
	}
}
