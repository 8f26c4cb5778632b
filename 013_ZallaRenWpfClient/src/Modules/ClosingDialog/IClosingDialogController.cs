/*
 * Shows the closing dialog for a set of auto-save users and a kind of document, returning a
 * nullable result.
 */
using ZallaRen.WpfClient.Activities;
using System.Collections.Generic;

namespace ZallaRen.WpfClient.Modules.ClosingDialog {
	public interface IClosingDialogController {
		bool? ShowDialog(IEnumerable<IAutoSaveUser> autoSaveUsers, string kindOfDocument);
	}
}
