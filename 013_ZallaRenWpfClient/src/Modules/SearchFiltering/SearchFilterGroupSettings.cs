using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Logging;
using ZallaRen.Settings2;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.Modules.SearchFiltering
{
	/// <summary>
	/// The user's recently used and pinned search filter sets and the default one, kept with the
	/// user's settings on the server so that all the user's computers share them.
	/// </summary>
	public sealed class SearchFilterGroupSettings : AutoSaveSettingsViewModel, ISearchFilterGroupSettings
	{
		public SearchFilterGroupSettings(ILogger logger, IErrorSink errorSink, ISettingsMetadata metadata, ISettingsSource settingsSource)
			: base(logger, errorSink, metadata, settingsSource, loadImmediately: true)
		{
		}

		public Task Load() => LoadCore().IgnoreExceptions(Logger);

		[Setting(UseDefault = false)]
		public IDictionary<Mri, DateTime> RecentlyUsedFiles => (IDictionary<Mri, DateTime>)GetValue();

		[Setting(UseDefault = false)]
		public IDictionary<Mri, DateTime> PinnedFiles => (IDictionary<Mri, DateTime>)GetValue();

		[Setting(UseDefault = false)]
		public Mri DefaultSearchFilter
		{
			get => (Mri)GetValue();
			set => SetValue(value);
		}
	}
}
