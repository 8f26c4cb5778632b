using System;
using System.Collections.Generic;
using System.Windows;
using CommunityToolkit.Mvvm.Input;
using ZallaRen.Common.Enums;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.Chart;
using ZallaRen.WpfClient.Svg;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.Modules.TimeChartCopySpecial
{
	/// <summary>
	/// The copy special dialog of a chart: the format to copy in, whether an embedded chart links
	/// to the document's file, the font rendering and, where the chart allows it, the size in a
	/// unit. An embedded chart holds the data only where the chart may copy it.
	/// </summary>
	public sealed class TimeChartCopySpecialViewModel : WindowViewModelBase<IDialogView<TimeChartCopySpecialViewModel>>
	{
		public sealed record Format(string Name, ChartClipboardFormats ClipboardFormats, ChartClipboardFormats EmbeddedFormats);

		private TimeChartCopySpecialControllerArgs m_args;
		private Format m_selectedFormat;
		private bool m_copyAsLink;

		public TimeChartCopySpecialViewModel(IDialogView<TimeChartCopySpecialViewModel> view, IShowHelpTopic showHelp)
			: base(view, nameof(TimeChartCopySpecialViewModel), showHelp, CommonHelpTopics.TimeChartCopySpecialDialog)
		{
			view.Model = this;
			OkCommand = new RelayCommand(ExecuteOk);
			CancelCommand = new RelayCommand(() => View.Close(false));
		}

		public List<Format> Formats { get; } = new();

		public Format SelectedFormat
		{
			get => m_selectedFormat;
			set
			{
				if (UpdateProperty(ref m_selectedFormat, value))
					OnPropertyChanged(nameof(CanCopyAsLink));
			}
		}

		/// <summary>
		/// Only an embedded chart of a document with a file can link to it.
		/// </summary>
		public bool CanCopyAsLink => m_args.HasFileSource && (SelectedFormat?.ClipboardFormats & ChartClipboardFormats.Ole) != 0;

		public bool CopyAsLink
		{
			get => m_copyAsLink;
			set => UpdateProperty(ref m_copyAsLink, value);
		}

		public FontRenderingPolicy FontRenderingPolicy { get; set; } = FontRenderingPolicy.Selective;

		public IEnumerable<FontRenderingPolicy> FontRenderingPolicies => Enum.GetValues<FontRenderingPolicy>();

		public bool CanChangeSize => m_args.CanChangeSize;

		public double Width { get; set; }

		public double Height { get; set; }

		public ChartSizeUnit Unit { get; set; }

		public IEnumerable<ChartSizeUnit> Units => Enum.GetValues<ChartSizeUnit>();

		/// <summary>
		/// Set when the dialog closes with OK.
		/// </summary>
		public TimeChartCopySpecialInstruction? Result { get; private set; }

		public RelayCommand OkCommand { get; }

		public RelayCommand CancelCommand { get; }

		public void Initialize(TimeChartCopySpecialControllerArgs args)
		{
			m_args = args;
			Formats.Clear();
			Formats.Add(new Format("Picture (EMF)", ChartClipboardFormats.Emf, 0));
			Formats.Add(new Format("Picture (bitmap)", ChartClipboardFormats.Bitmap, 0));
			Formats.Add(new Format("Picture (SVG)", ChartClipboardFormats.Svg, 0));
			if (args.CanEmbed)
			{
				var embedded = args.CanCopyData ? ChartClipboardFormats.FullOle : ChartClipboardFormats.RestrictedOle;
				Formats.Add(new Format("Embedded chart", embedded, embedded));
			}
			if (args.HasFileSource)
				Formats.Add(new Format("Picture with link", ChartClipboardFormats.ImageAndLink, ChartClipboardFormats.ImageAndLink));
			Width = args.SizeInUnit.Width;
			Height = args.SizeInUnit.Height;
			Unit = args.Unit;
			CopyAsLink = false;
			Result = null;
			SelectedFormat = Formats[0];
			OnPropertyChanged(string.Empty);
		}

		private void ExecuteOk()
		{
			var sizeInUnit = new Size(Width, Height);
			// The chart is drawn again only at another size than the one it has; an empty size keeps it.
			var changed = CanChangeSize && Width > 0 && Height > 0 && (sizeInUnit != m_args.SizeInUnit || Unit != m_args.Unit);
			Result = new TimeChartCopySpecialInstruction(
				SelectedFormat.ClipboardFormats,
				SelectedFormat.EmbeddedFormats,
				CopyAsLink && CanCopyAsLink,
				FontRenderingPolicy,
				changed ? new Size(ChartSizeUnitConverter.TransformUnitToPixel(Width, Unit), ChartSizeUnitConverter.TransformUnitToPixel(Height, Unit)) : null,
				changed ? Unit : null,
				changed ? sizeInUnit : null);
			View.Close(true);
		}
	}
}
