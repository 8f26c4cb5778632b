/*
 * Holds the export images dialog's window position and a splitter width, defaulting to 250.
 */
using System.Windows;
using ZallaRen.Settings2;

namespace ZallaRen.WpfClient.Modules.Binder.ViewModels
{
	public sealed class ExportImagesDialogState : WindowPositionConfiguration, IExportImagesDialogState
	{
		[Setting(250)]
		public GridLength SplitterWidth
		{
			get => (GridLength)GetValue();
			set => SetValue(value);
		}
	}
}
