using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;

namespace ZallaRen.WpfClient.Modules.StyleSheet
{
	/// <summary>
	/// The style sheets used last, newest first and at most as many as the settings allow, kept in the
	/// style sheet state; each is listed under its file name with its path as the data. The list
	/// reports its changes, so the menus that show it are rebuilt.
	/// </summary>
	public sealed class MostRecentlyUsedStyleSheetService : IMostRecentlyUsedStyleSheetService
	{
		private readonly IStyleSheetState m_state;
		private readonly IStyleSheetSettings m_settings;
		private readonly ObservableCollection<ValueDescription<Mri, string>> m_styleSheets = new();

		public MostRecentlyUsedStyleSheetService(IStyleSheetState state, IStyleSheetSettings settings)
		{
			m_state = state;
			m_settings = settings;
			Refresh();
		}

		public IEnumerable<ValueDescription<Mri, string>> StyleSheets => m_styleSheets;

		public void SetUsed(Mri path)
		{
			var paths = m_state.MostRecentlyUsedStyleSheets;
			paths.Remove(path);
			paths.Insert(0, path);
			while (paths.Count > m_settings.MaxNumberOfStyleSheetsInList)
				paths.RemoveAt(paths.Count - 1);
			m_state.Save();
			Refresh();
		}

		public void RemoveStyleSheetUri(Mri path)
		{
			if (!m_state.MostRecentlyUsedStyleSheets.Remove(path))
				return;
			m_state.Save();
			Refresh();
		}

		private void Refresh()
		{
			m_styleSheets.Clear();
			foreach (var path in m_state.MostRecentlyUsedStyleSheets.Take(m_settings.MaxNumberOfStyleSheetsInList))
				m_styleSheets.Add(new ValueDescription<Mri, string>(path, path.ToString(), path.FileOrFolderName()));
		}
	}
}
