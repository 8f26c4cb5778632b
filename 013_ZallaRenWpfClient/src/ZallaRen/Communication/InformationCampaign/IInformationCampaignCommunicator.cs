/*
 * Defines the client calls for information campaigns. It lists the campaigns for a client name and
 * version, and sends an update for one campaign. Both calls are asynchronous and accept a
 * cancellation token. A static class holds the short string codes for the known campaign types.
 */
using System.Threading;
using System.Threading.Tasks;

namespace ZallaRen.Communication.InformationCampaign
{
    public interface IInformationCampaignCommunicator
    {
        Task<InformationCampaignCollection> List(string clientName, System.Version clientVersion, CancellationToken cancellationToken);

        /// <summary>
        /// The client name and version are sent again with each update, alongside the campaign
        /// being updated.
        /// </summary>
        Task<InformationCampaignUpdateResult> Update(string clientName, System.Version clientVersion, BaseInformationCampaign campaign, CancellationToken cancellationToken);
    }

    public static class WellKnownInformationCampaignTypes
    {
        public const string Textual = "text";

        public const string NetPromoterScore = "nps";

        public const string Html = "html";
    }
}
