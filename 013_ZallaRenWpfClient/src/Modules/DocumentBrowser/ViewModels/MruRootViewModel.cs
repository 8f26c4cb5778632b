using System.Collections.Generic;
using System.Linq;
using ZallaRen.Common;
using ZallaRen.WpfClient.Utilities;

namespace ZallaRen.WpfClient.Modules.DocumentBrowser.ViewModels {
	/// <summary>
	/// The document browser's folder of recently used documents: it has no place in a store, so it
	/// goes by <see cref="StaticPath"/>, and its files are the recent files, most recent first.
	/// </summary>
	public sealed class MruRootViewModel {
		public static Mri StaticPath { get; } = new("quanovel://mru/");

		private readonly IMruDocumentManager m_mruDocumentManager;

		public MruRootViewModel(IMruDocumentManager mruDocumentManager) {
			m_mruDocumentManager = mruDocumentManager;
		}

		public IReadOnlyList<Mri> Files => m_mruDocumentManager.RecentFiles.Select(f => f.Mri).ToList();
	}
}
