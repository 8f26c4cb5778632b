using System.Collections.Generic;
using ZallaRen.WpfClient.Activities;

namespace ZallaRen.WpfClient.Modules.ClosingDialog
{
	/// <summary>
	/// Asks whether the open documents are remembered when the program closes. Forgetting them
	/// clears the auto-recovery of every user; cancelling gives false.
	/// </summary>
	public sealed class ClosingDialogController : IClosingDialogController
	{
		private readonly IResolver m_resolver;
		private readonly IModalDialogHost m_dialogHost;

		public ClosingDialogController(IResolver resolver, IModalDialogHost dialogHost)
		{
			m_resolver = resolver;
			m_dialogHost = dialogHost;
		}

		public bool? ShowDialog(IEnumerable<IAutoSaveUser> autoSaveUsers, string kindOfDocument)
		{
			var dialog = m_resolver.Resolve<ClosingDialogViewModel>();
			dialog.KindOfDocument = kindOfDocument;
			if (m_dialogHost.ShowDialog(dialog) != true || dialog.Remember == null)
				return false;

			if (dialog.Remember == false)
			{
				foreach (var user in autoSaveUsers)
					user.GetAutoRecovery().Clear();
			}

			return true;
		}
	}
}
