using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Utilities;
using JetBrains.Annotations;
using Unity;
using Excel = Microsoft.Office.Interop.Excel;

namespace Belnetor.Excel.Core.Modules.InHouse;

/// <summary>
/// Controller to handle data uploads for in-house data.
/// </summary>
public sealed class InHouseLoaderController : IInHouseLoaderController
{
    private readonly IMessageBoxFacade m_messageBoxFacade;
    private readonly IUnityContainer m_container;

    /// <summary>
    /// Initializes a new instance of the InHouseLoaderController class.
    /// </summary>
    /// <param name="container"></param>
    /// <param name="messageBoxFacade"></param>
    public InHouseLoaderController([NotNull] IUnityContainer container,
        [NotNull] IMessageBoxFacade messageBoxFacade)
    {
        m_messageBoxFacade = messageBoxFacade;
        m_container = container;
    }

    #region [IInHouseLoaderController] Implementation

    /// <summary>
    /// Query the excel data for all tagged in-house data and update the managed data source.
    /// </summary>
    void IInHouseLoaderController.LoadAllExcelData()
    {
        InHouseUpdater updater = m_container.Resolve<InHouseUpdater>();
        // This call returns only after the tracker finishes, so WasUpdateCanceled below reflects
        // how the upload ended.
        m_container.Resolve<IProgressTrackerController>().ShowProgressTracker(new[] {updater}, "Uploading in-house data");

        // Cancellation by the user is reported as information and not as an error; a completed
        // upload shows no message.
        if (updater.WasUpdateCanceled)
        {
            m_messageBoxFacade.ShowDialog("Update was cancelled by user.",
                "Update cancelled",
                System.Windows.MessageBoxButton.OK,
                System.Windows.MessageBoxImage.Asterisk);
        }
    }

    /// <summary>
    /// Query the excel data for the currently selected range and update the managed data source.
    /// </summary>
    void IInHouseLoaderController.LoadSelectedExcelData(Microsoft.Office.Interop.Excel.Range selectedRange)
    {
        InHouseUpdater updater = m_container.Resolve<InHouseUpdater>();
        // The range must be given before the tracker runs the updater; without it the updater
        // takes the no-range path used by LoadAllExcelData.
        updater.InitializeRange(selectedRange);
        m_container.Resolve<IProgressTrackerController>().ShowProgressTracker(new[] { updater }, "Uploading in-house data");

        if (updater.WasUpdateCanceled)
        {
            m_messageBoxFacade.ShowDialog("Update was cancelled by user.",
                "Update cancelled",
                System.Windows.MessageBoxButton.OK,
                System.Windows.MessageBoxImage.Asterisk);
        }
    }
    #endregion
}
