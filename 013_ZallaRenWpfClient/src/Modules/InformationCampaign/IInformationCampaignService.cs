
/*
 * Runs the information campaign with one parameterless call.
 */
namespace ZallaRen.WpfClient.Modules.InformationCampaign {
	public interface IInformationCampaignService {
		void Run();
	}
}
