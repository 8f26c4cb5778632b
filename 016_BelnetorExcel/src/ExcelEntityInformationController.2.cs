/*
 * Adapts the shared entity information controller for Excel. It shows the information window owned
 * by the host's main window, and it turns display failures into error reports instead of
 * exceptions. Both members are explicit interface implementations, so callers reach them only
 * through IExcelEntityInformationController.
 */
using System;
using System.Windows;
using Belnetor.Excel.Core;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.WpfClient.Modules.EntityInformation;
using ZallaRen.WpfClient.Modules.EntityInformation.ViewModel;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.Excel
{
	public sealed class ExcelEntityInformationController : IExcelEntityInformationController
	{
		private readonly IEntityInformationController m_controller;
		private readonly IMainWindow m_mainWindow;
		private readonly IErrorSink m_errorSink;

		public ExcelEntityInformationController(
			IEntityInformationController controller,
			IErrorSink errorSink,
			IMainWindow mainWindow)
		{
			m_controller = controller;
			m_mainWindow = mainWindow;
			m_errorSink = errorSink;
		}

		void IExcelEntityInformationController.ShowInformation(MetaAttributeCollection meta)
		{
			try
			{
				// The callback sets the information window's Owner to the main window. Any
				// exception thrown by this call is reported to the error sink and never reaches
				// the caller.
				m_controller.ShowInformation(meta, (EntityInformationViewModel a) =>
				{
					((Window)a.View).Owner = m_mainWindow.MainWindow;
				});
			}
			catch (Exception exception)
			{
				m_errorSink.ReportError(exception, "Unable to show series information");
			}
		}

		void IExcelEntityInformationController.Close()
		{
			// Close has no error handling, so exceptions from the shared controller reach the
			// caller.
			m_controller.Close();
		}
	}
}
