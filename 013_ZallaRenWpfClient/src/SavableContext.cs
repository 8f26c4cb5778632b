using System;
using ZallaRen.Communication;

namespace ZallaRen.WpfClient
{
	/// <summary>
	/// What the pages of the settings dialog share while they are checked and saved: the edited
	/// connector configuration, and the failure of its check against the server, if any.
	/// </summary>
	public sealed class SavableContext
	{
		public SavableContext(IEditableConnectorConfiguration connectorConfiguration)
		{
			ConnectorConfiguration = connectorConfiguration;
		}

		public IEditableConnectorConfiguration ConnectorConfiguration { get; }

		/// <summary>
		/// Set when the server refused the configuration (the account check); null when it passed
		/// or was not checked.
		/// </summary>
		public Exception? ServerValidationException { get; set; }
	}
}
