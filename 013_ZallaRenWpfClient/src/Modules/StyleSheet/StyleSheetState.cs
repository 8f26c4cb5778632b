using System;
using System.Collections.Generic;
using System.Linq;

using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.Settings2;
using ZallaRen.WpfClient.Settings;

namespace ZallaRen.WpfClient.Modules.StyleSheet
{
	/// <summary>
	/// What the style sheet activity keeps between runs (in the user's registry): the default style
	/// sheet, the style sheets used last and the directory chosen in the style sheet dialog.
	/// </summary>
	public sealed class StyleSheetState : SettingsViewModel, IStyleSheetState
	{
		private List<Mri>? m_mostRecentlyUsed;

		public StyleSheetState(ILogger logger, ISettingsMetadata metadata, ISettingsSource settingsSource)
			: base(logger, metadata, settingsSource, false)
		{
		}

		[Setting(UseDefault = false)]
		public string DefaultStyleSheet
		{
			get => GetValue<string>();
			set => SetValue(value);
		}

		[Setting(0)]
		public int SelectedStyleSheetDirectoryIndex
		{
			get => GetValue<int>();
			set => SetValue(value);
		}

		[Setting(UseDefault = false)]
		public string[] MostRecentlyUsedStyleSheetPaths
		{
			get => GetValue<string[]>();
			set => SetValue(value);
		}

		public IList<Mri> MostRecentlyUsedStyleSheets => m_mostRecentlyUsed ??= (MostRecentlyUsedStyleSheetPaths ?? Array.Empty<string>()).Select(p => new Mri(p)).ToList();

		public void ResetDefaultStyleSheet() => DefaultStyleSheet = null!;

		public void Save()
		{
			if (m_mostRecentlyUsed != null)
				MostRecentlyUsedStyleSheetPaths = m_mostRecentlyUsed.Select(p => p.ToString()).ToArray();
			SaveCore().Wait();
		}
	}

	/// <summary>
	/// How many recently used style sheets the menus list.
	/// </summary>
	public sealed class StyleSheetSettings : SettingsViewModel, IStyleSheetSettings
	{
		public StyleSheetSettings(ILogger logger, ISettingsMetadata metadata, ISettingsSource settingsSource)
			: base(logger, metadata, settingsSource, false)
		{
		}

		[Setting(10)]
		public int MaxNumberOfStyleSheetsInList
		{
			get => GetValue<int>();
			set => SetValue(value);
		}
	}
}
