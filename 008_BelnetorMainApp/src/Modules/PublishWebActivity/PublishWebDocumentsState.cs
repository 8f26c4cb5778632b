/*
 * Keeps layout and publishing choices for the Publish web activity as auto-saved settings. Every
 * property reads and writes through the settings base, and each Setting attribute supplies that
 * property's default. The widths are strings, so values such as "*" and "5*" are kept as text
 * rather than numbers.
 */
using System.Collections.Generic;
using ZallaRen;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.PublishDocument;
using ZallaRen.Settings2;
using ZallaRen.WpfClient.ViewModels;
using ZallaRen.Common;

namespace Belnetor.MainApp.Modules.PublishWebActivity
{
	public sealed class PublishWebDocumentsState : AutoSaveSettingsViewModel, IPublishWebDocumentsState
	{
		public PublishWebDocumentsState(ILogger logger, IErrorSink errorSink, ISettingsMetadata metadata, ISettingsSource settingsSource) : 
			base(logger, errorSink, metadata, settingsSource, true)
		{
		}

		[Setting("*")]
		public string LeftWidth
		{
			get => (string) GetValue();
			set => SetValue(value);
		}

		[Setting("-1")]
		public string NewLeftWidth
		{
			get => (string)GetValue();
			set => SetValue(value);
		}

		[Setting("5*")]
		public string RightWidth
		{
			get => (string)GetValue();
			set => SetValue(value);
		}

		/// <summary>
		/// The selected tab index and the publishing type both default to 0.
		/// </summary>
		[Setting(0)]
		public int SelectedPublishTabIndex
		{
			get => (int) GetValue();
			set => SetValue(value);
		}

		[Setting(0)]
		public int PublishingType
		{
			get => (int)GetValue();
			set => SetValue(value);
		}

		/// <summary>
		/// The image format for publishing defaults to SVG.
		/// </summary>
		[Setting(PublishDocumentImageFormat.Svg)]
		public PublishDocumentImageFormat PublishingFormat
		{
			get => (PublishDocumentImageFormat) GetValue();
			set => SetValue(value);
		}

		/// <summary>
		/// This property has no setter, so callers change entries in the returned dictionary
		/// instead of replacing it.
		/// </summary>
		[Setting(double.NaN)]
		public IDictionary<string, double> ColumnWidth => (IDictionary<string, double>) GetValue();
	}
}
