using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZallaRen.Communication.Download;

namespace ZallaRen.Communication.DocumentLabels
{
	/// <summary>
	/// Asks the server for the labels it suggests for a document (DocumentLabels, with path=P for a
	/// saved document), as JSON.
	/// </summary>
	public sealed class DocumentLabelsProvider : IDocumentLabelsProvider
	{
		private readonly IWebConnector m_webConnector;

		public DocumentLabelsProvider(IWebConnector webConnector)
		{
			m_webConnector = webConnector;
		}

		public async Task<IReadOnlyList<string>> GetDocumentLabelSuggestions(DocumentLabelContext context)
		{
			var request = context.Path == null ? "DocumentLabels" : "DocumentLabels?path=" + Uri.EscapeDataString(context.Path.ToString());
			return await m_webConnector.DownloadJsonAsync<string[]>(request).ConfigureAwait(false) ?? Array.Empty<string>();
		}
	}
}
