/*
 * Resolves a new move/copy dialog view model for the given series, initializes it and shows it
 * modally; only when the dialog is accepted with both a copy/move choice and a target are the
 * names of the series without errors sent to the central database communicator in one call. The
 * tasks it returns are awaited together, and every download error, skipped series or missing
 * source, and any exception raised while waiting, goes to the error sink instead of reaching the
 * caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen;
using ZallaRen.Common;
using ZallaRen.Analytics.Providers.CentralDatabase;
using ZallaRen.Common.Entities;
using ZallaRen.DataSeries;
using ZallaRen.WpfClient;
using Belnetor.MainApp.Modules.MySeriesActivity.ViewModels;

namespace Belnetor.MainApp.Modules.MySeriesActivity
{
    /// <summary>
    /// Shows the move/copy dialog, a new one each time; when it closes with Copy or Move, the
    /// series that can be moved go to the chosen database. Existing series there are not
    /// overwritten; each series that fails or is skipped is reported.
    /// </summary>
    public sealed class MoveOrCopyInHouseSeriesController : IMoveOrCopyInHouseSeriesController
    {
        private readonly IResolver m_resolver;
        private readonly IModalDialogHost m_modalDialogHost;
        private readonly ICentralDatabaseCommunicator m_communicator;
        private readonly IErrorSink m_errorSink;

        public MoveOrCopyInHouseSeriesController(IResolver resolver, IModalDialogHost modalDialogHost, ICentralDatabaseCommunicator communicator, IErrorSink errorSink)
        {
            m_resolver = resolver;
            m_modalDialogHost = modalDialogHost;
            m_communicator = communicator;
            m_errorSink = errorSink;
        }

        /// <summary>
        /// Everything before the first await, including the modal dialog, runs on the caller's
        /// thread; control goes back to the caller once the database tasks are awaited.
        /// </summary>
        public async void MoveOrCopy(IReadOnlyCollection<IEntityIdentifier> entities, ISeriesProvider provider)
        {
            var dialogViewModel = m_resolver.Resolve<MoveOrCopyInHouseSeriesViewModel>();
            dialogViewModel.Initialize(entities, provider, CancellationToken.None);
            // A result other than true, a missing copy/move choice or a missing target returns
            // here without sending anything.
            if (m_modalDialogHost.ShowDialog<IDialogView<MoveOrCopyInHouseSeriesViewModel>, IWindowPositionConfiguration>(dialogViewModel) != true
                || dialogViewModel.IsCopy is not { } isCopy || dialogViewModel.TargetLocation is not { } target)
            {
                return;
            }

            // Series flagged with an error in the dialog are left out of the request.
            var names = dialogViewModel.SeriesList.Where(s => !s.HasError).Select(s => s.PrimaryName).ToList();
            try
            {
                // Task.WhenAll gives the results in the order of the tasks, and a faulted task
                // makes it throw, which the catch below reports; ConfigureAwait(true) keeps the
                // loop on the captured context.
                foreach (var download in await Task.WhenAll(m_communicator.CopyOrMoveEntities(names, target.Name, isCopy, false, CancellationToken.None)).ConfigureAwait(true))
                {
                    // A failed transfer reports its own error; a successful call that skipped the
                    // series or found no source reports the name, the verb and the server's
                    // message.
                    if (!download.Result(out var response, out var error))
                        m_errorSink.ReportError(error);
                    else if (response.Skipped || response.SourceNotFound)
                        m_errorSink.ReportError("{0} was not {1}: {2}", response.PrimaryName, isCopy ? "copied" : "moved", response.ServerMessage);
                }
            }
            catch (Exception e)
            {
                m_errorSink.ReportError(e);
            }
        }
    }
}
