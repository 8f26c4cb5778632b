using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Windows;
using System.Windows.Interop;
using Belnetor.Excel.Core;
using ZallaRen;
using ZallaRen.Logging;
using ZallaRen.Settings2;
using ZallaRen.WpfClient;

namespace Belnetor.Excel
{
	/// <summary>
	/// The add-in has no shell window: its dialogs are shown modally over Excel's main window (the
	/// main window of the process that loaded the add-in), and a dialog opened from a dialog is
	/// owned by that one. Errors reach the error notification only while a command has enabled it.
	/// </summary>
	public sealed class ExcelModalDialogHost : IModalDialogHost, IErrorsServiceFilter, IMainWindow, ICurrentWindow
	{
		private readonly ModalDialogHost m_host;
		private readonly Stack<Window> m_openDialogs = new Stack<Window>();
		private int m_errorNotificationCount;

		public ExcelModalDialogHost(ISettingsRepository settingsRepository)
		{
			m_host = new ModalDialogHost(settingsRepository);
		}

		/// <summary>
		/// The innermost dialog open through this host, or null when none is.
		/// </summary>
		public Window MainWindow => m_openDialogs.Count != 0 ? m_openDialogs.Peek() : null;

		public IntPtr Handle => Process.GetCurrentProcess().MainWindowHandle;

		/// <summary>
		/// Errors are added while the returned object is not disposed; calls may nest.
		/// </summary>
		public IDisposable EnableErrorNotification()
		{
			Interlocked.Increment(ref m_errorNotificationCount);
			return new ErrorNotification(this);
		}

		public bool ShouldAddError(Exception exception) => Volatile.Read(ref m_errorNotificationCount) > 0;

		public bool? ShowDialog<TView, TState>(IWindowViewModel<TView, TState> viewModel) where TView : IWindowView
		{
			return Show((Window)(object)viewModel.View, () => m_host.ShowDialog(viewModel));
		}

		public bool? ShowDialog(Window window, string configurationName = null)
		{
			return Show(window, () => m_host.ShowDialog(window, configurationName));
		}

		public bool? ShowDialog(Window window, ISettingsRepository settingsRepository, string configurationName)
		{
			return Show(window, () => m_host.ShowDialog(window, settingsRepository, configurationName));
		}

		public void ActivateIfAny() => m_host.ActivateIfAny();

		private bool? Show(Window window, Func<bool?> show)
		{
			if (m_openDialogs.Count != 0)
			{
				window.Owner = m_openDialogs.Peek();
			}
			else
			{
				new WindowInteropHelper(window).Owner = Handle;
			}

			m_openDialogs.Push(window);
			try
			{
				return show();
			}
			finally
			{
				m_openDialogs.Pop();
			}
		}

		private sealed class ErrorNotification : IDisposable
		{
			private ExcelModalDialogHost m_host;

			public ErrorNotification(ExcelModalDialogHost host)
			{
				m_host = host;
			}

			public void Dispose()
			{
				var host = Interlocked.Exchange(ref m_host, null);
				if (host != null)
				{
					Interlocked.Decrement(ref host.m_errorNotificationCount);
				}
			}
		}
	}
}
