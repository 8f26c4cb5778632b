namespace ZallaRen.WpfClient.Modules.InformationCampaign.ViewModel
{
	/// <summary>
	/// Interface for shoing more campaign information.
	/// </summary>
	public interface ICanShowMoreInformation
	{
		/// <summary>
		/// Gets whether the full banner is clicked.
		/// </summary>
		bool FullBannerClick { get; }

		/// <summary>
		/// Opens web page about the campaign.
		/// </summary>
		void ShowMoreInformation();
	}
}
