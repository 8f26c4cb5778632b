using System;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Input;
using ZallaRen.ClientContract.Feedback;
using ZallaRen.Common;
using ZallaRen.WpfClient.Modules.Feedback.FeedbackDialogViewSettings;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.Modules.Feedback
{
	/// <summary>
	/// The message to support and, where the dialog's form asks for it, the address to answer to.
	/// Sending submits them to the server and closes the dialog; a failure is reported and the
	/// dialog stays open with the message.
	/// </summary>
	public sealed class FeedbackDialogViewModel : WindowViewModelBase<IFeedbackDialogView>
	{
		private readonly IFeedbackService m_feedbackService;
		private readonly IErrorSink m_errorSink;
		private IFeedbackDialogViewSettings m_settings = FeedbackDialogViewSettings.FeedbackDialogViewSettings.SupportMessage;
		private string m_message = string.Empty;
		private string m_emailAddress = string.Empty;

		public FeedbackDialogViewModel(IFeedbackDialogView view, IFeedbackService feedbackService, IErrorSink errorSink)
			: base(view, "FeedbackDialog")
		{
			m_feedbackService = feedbackService;
			m_errorSink = errorSink;
			view.Model = this;
			SendCommand = new AsyncRelayCommand(Send, () => !string.IsNullOrWhiteSpace(Message));
			CancelCommand = new RelayCommand(() => View.Close(false));
		}

		public IFeedbackDialogViewSettings Settings
		{
			get => m_settings;
			set => UpdateProperty(ref m_settings, value);
		}

		public string Message
		{
			get => m_message;
			set
			{
				if (UpdateProperty(ref m_message, value))
					SendCommand.NotifyCanExecuteChanged();
			}
		}

		public string EmailAddress
		{
			get => m_emailAddress;
			set => UpdateProperty(ref m_emailAddress, value);
		}

		public AsyncRelayCommand SendCommand { get; }

		public RelayCommand CancelCommand { get; }

		private async Task Send()
		{
			try
			{
				await m_feedbackService.SubmitSupportRequest(Message, Settings.IsEmailAddressBoxVisible ? EmailAddress : string.Empty);
				View.Close(true);
			}
			catch (Exception ex)
			{
				m_errorSink.ReportError(ex, "The message could not be sent.");
			}
		}
	}
}
