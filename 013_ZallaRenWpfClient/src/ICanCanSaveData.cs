/*
 * Exposes an editable connector configuration and whether saving it needs server validation.
 */
using System.Windows;
using ZallaRen.Communication;

namespace ZallaRen.WpfClient {
	public interface ICanCanSaveData {
		IEditableConnectorConfiguration Configuration { get; }
		bool NeedsServerValidation { get; }
	}
}
