/*
 * Asks the web connector whether the EULA consent has been signed, and reduces the JSON reply to a
 * single boolean.
 */
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using ZallaRen.Communication.Download;

namespace ZallaRen.AccountSettings;

public class AmplifyAccess
{
	private readonly IWebConnector m_webConnector;

	public AmplifyAccess(IWebConnector webConnector)
	{
		m_webConnector = webConnector;
	}

	public async Task<bool> CheckEula()
	{
		var result = await m_webConnector.DownloadJsonAsync<ConsentResponse>("legal_consent?consent=eula")
			.ConfigureAwait(false);

		// A null reply counts as not signed, so callers get false rather than null.
		return result?.Signed ?? false;
	}

	private sealed record ConsentResponse
	{
		[JsonPropertyName("signed")]
		public bool Signed { get; set; }
	}
}
