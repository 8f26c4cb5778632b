/*
 * Shows and closes entity information for the Excel host by forwarding both calls to a wrapped
 * entity-information controller. When showing, it also passes a callback that makes the host's
 * main window own the information view. Errors while showing go to the error sink instead of the
 * caller, while Close lets them through.
 */
using Belnetor.Excel.Core;
using Belnetor.Excel.Modules.EntityInformationView.ViewModel;
using ZallaRen.WpfClient.Modules.EntityInformation;
using ZallaRen.WpfClient.Modules.EntityInformation.ViewModel;
using ZallaRen.WpfClient.ViewModels;
using Belnetor.Excel.Core.Facades;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using System;
using System.Windows;

namespace Belnetor.Excel
{
  public sealed class ExcelEntityInformationController : IExcelEntityInformationController
  {
    private readonly IEntityInformationController m_controller;
    private readonly IMainWindow m_mainWindow;
    private readonly IErrorSink m_errorSink;
    
    public ExcelEntityInformationController(IEntityInformationController controller, IErrorSink errorSink, IMainWindow mainWindow)
    {
      m_controller = controller;
      m_mainWindow = mainWindow;
      m_errorSink = errorSink;
    }
    
    void IExcelEntityInformationController.ShowInformation(MetaAttributeCollection meta)
    {
      try
      {
        m_controller.ShowInformation(meta, InformationWindowPositioningRuleset);
      }
      catch (Exception e)
      {
        m_errorSink.ReportError(e, "Unable to show series information");
      }

      // Passed to the wrapped controller as the positioning rule; under WPF window ownership the
      // view stays above the host window and is minimized along with it.
      void InformationWindowPositioningRuleset(EntityInformationViewModel a)
      {
        a.View.Owner = m_mainWindow.MainWindow;
      }
    }

    void IExcelEntityInformationController.Close()
    {
      m_controller.Close();
    }
  }
}
