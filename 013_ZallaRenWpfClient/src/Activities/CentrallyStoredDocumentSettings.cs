using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZallaRen.FileStorage;
using ZallaRen.Logging;
using ZallaRen.Settings2;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient.Modules.MruBrowser;
using ZallaRen.WpfClient.ViewModels;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;

namespace ZallaRen.WpfClient.Activities
{
	/// <summary>
	/// Represents document settings shared between different client instances
	/// </summary>
	/// <remarks>
	/// When used as dependency, special consider should be taken as the instance is used
	/// to share state amongst different MJOs.
	/// </remarks>
	public sealed class CentrallyStoredDocumentSettings : AutoSaveSettingsViewModel, ICentrallyStoredDocumentSettings
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CentrallyStoredDocumentSettings"/> class.
		/// </summary>
		/// <param name="logger">The logger.</param>
		/// <param name="errorSink">The error sink.</param>
		/// <param name="metadata">Meta data to be used when managing settings.</param>
		/// <param name="settingsSource">The setting location.</param>
		public CentrallyStoredDocumentSettings(ILogger logger, IErrorSink errorSink, ISettingsMetadata metadata, ISettingsSource settingsSource)
			: base(logger, errorSink, metadata, settingsSource, loadImmediately: true)
		{
		}

		/// <summary>
		/// Instruct the object to load the value of supported settings from the underlying <see cref="ISettingsRepository"/>
		/// </summary>
		/// <returns>It's not recommended to use <see langword="async"/> to hide the inherent synchronous IO, but
		/// instead present it as-is using an asynchronous approach and let the client assume asynchronous by using the Task API
		/// </returns>
		public Task Load() => LoadCore().IgnoreExceptions(Logger);

		/// <summary>
		/// Gets the pinned files.
		/// </summary>
		/// <value>The pinned files.</value>
		[Setting(UseDefault = false)]
		public IDictionary<Mri, DateTime> PinnedFiles
		{
			// The returned value is cast directly, so a stored value of another dictionary type
			// throws InvalidCastException here.
			get => (IDictionary<Mri, DateTime>)GetValue();
		}

		/// <summary>
		/// Gets the recently used files.
		/// </summary>
		/// <value>The recently opened files.</value>
		[Setting(UseDefault = false)]
		public IDictionary<Mri, DateTime> RecentlyUsedFiles
		{
			get => (IDictionary<Mri, DateTime>)GetValue();
		}

		/// <summary>
		/// Gets the recently used templates.
		/// </summary>
		[Setting(UseDefault = false)]
		public IDictionary<Mri, DateTime> RecentlyUsedTemplates
		{
			get => (IDictionary<Mri, DateTime>)GetValue();
		}


		/// <summary>
		/// Gets the recently used expressions.
		/// </summary>
		/// <value>The recently opened expressions.</value>
		[Setting(UseDefault = false)]
		public IDictionary<string, DateTime> RecentlyUsedExpressions
		{
			get => (IDictionary<string, DateTime>)GetValue();
		}
	}
}
