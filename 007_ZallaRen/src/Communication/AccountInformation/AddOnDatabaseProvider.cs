using System.Threading.Tasks;
using ZallaRen.Communication.Download;

namespace ZallaRen.Communication.AccountInformation
{
	/// <summary>
	/// Downloads the signed-in user's add-on datasets from the account information endpoint
	/// (AddOnDatabases, as JSON): the classifications with their package groups and packages, each
	/// package marked Active when the account owns it.
	/// </summary>
	public sealed class AddOnDatabaseProvider : IAddOnDatabaseProvider
	{
		private readonly IWebConnector m_webConnector;

		public AddOnDatabaseProvider(IWebConnector webConnector)
		{
			m_webConnector = webConnector;
		}

		public async Task<AddonDatabaseItem> GetAddOnDatabases() =>
			await m_webConnector.DownloadJsonAsync<AddonDatabaseItem>("AddOnDatabases").ConfigureAwait(false) ?? new AddonDatabaseItem();
	}
}
