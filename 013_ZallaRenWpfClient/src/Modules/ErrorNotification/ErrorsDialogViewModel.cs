using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using CommunityToolkit.Mvvm.Input;
using ZallaRen.Common.AntlrHelpers;
using ZallaRen.Logging;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.Modules.ErrorNotification
{
	/// <summary>
	/// The errors reported when the dialog opened. Closing dismisses them from the errors service;
	/// their text can be copied to the clipboard first.
	/// </summary>
	public sealed partial class ErrorsDialogViewModel : ViewModel<IErrorsDialogView>
	{
		private readonly IErrorsService m_errorsService;
		private readonly IClipboardAccessor m_clipboardAccessor;

		public ErrorsDialogViewModel(IErrorsDialogView view, IErrorsService errorsService, IClipboardAccessor clipboardAccessor)
			: base(view)
		{
			m_errorsService = errorsService;
			m_clipboardAccessor = clipboardAccessor;
			Errors = errorsService.CreateErrorsSnapshot();
			view.Model = this;
		}

		public IList<ErrorData> Errors { get; }

		/// <summary>
		/// Each error's message, followed by its exception when it has one.
		/// </summary>
		public string Details => string.Join(Environment.NewLine + Environment.NewLine,
			Errors.Select(e => e.Exception == null ? e.Message : e.Message + Environment.NewLine + e.Exception));

		[RelayCommand]
		private void Copy()
		{
			var data = new DataObject();
			data.SetText(Details);
			m_clipboardAccessor.SetClipboardDataObject(data);
		}

		[RelayCommand]
		private void Close()
		{
			m_errorsService.RemoveErrors(Errors);
			View.Close();
		}
	}
}
