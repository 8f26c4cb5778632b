/*
 * Loads and shows the central database series picked in the browse tree, deletes series, and
 * passes move or copy to a separate controller. Initialize stores the provider and the series
 * name, clears the shown series, then downloads the series asynchronously. The download's result
 * is applied only if no later Initialize call has changed the provider or the name in the
 * meantime. The one-argument Delete, MoveOrCopy and CreateNewSeries use the provider that
 * Initialize stored. Failed downloads, server refusals and exceptions are reported to the error
 * sink.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen;
using ZallaRen.Analytics.Providers.CentralDatabase;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;
using ZallaRen.DataSeries;
using ZallaRen.Providers;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Modules.MySeriesActivity.ViewModels
{
    /// <summary>
    /// The editor of the in-house series of the central database in My series: shows the series
    /// picked in the tree, deletes series from the database and moves or copies them to another.
    /// Registered under the provider's name (<see cref="WellKnownProviderNames.CentralDatabaseSeriesProvider"/>)
    /// as the editor and its controller.
    /// </summary>
    public sealed class InHouseSeriesEditorViewModel : ViewModelBase, ISeriesProviderEditorViewModel, ISeriesProviderEditorController
    {
        private readonly ICentralDatabaseCommunicator m_communicator;
        private readonly IMoveOrCopyInHouseSeriesController m_moveOrCopyController;
        private readonly IErrorSink m_errorSink;
        private ISeriesProvider? m_provider;
        private Series? m_series;
        /// <summary>
        /// Kept beside m_provider so that a download finishing after a newer pick can tell that its
        /// result is stale.
        /// </summary>
        private string? m_seriesName;

        public InHouseSeriesEditorViewModel(IView<InHouseSeriesEditorViewModel> view, ICentralDatabaseCommunicator communicator,
            IMoveOrCopyInHouseSeriesController moveOrCopyController, IErrorSink errorSink)
        {
            View = view;
            view.Model = this;
            m_communicator = communicator;
            m_moveOrCopyController = moveOrCopyController;
            m_errorSink = errorSink;
        }

        public object View { get; }

        /// <summary>
        /// The series shown; null when none is picked.
        /// </summary>
        public Series? Series
        {
            get => m_series;
            private set => UpdateProperty(ref m_series, value);
        }

        public bool SupportsMoveOrCopy => true;

        public void Initialize(ISeriesProvider provider) => Initialize(provider, null);

        public async void Initialize(ISeriesProvider provider, string? seriesName)
        {
            m_provider = provider;
            m_seriesName = seriesName;
            // The old series is cleared at once, so a null or empty name leaves nothing shown.
            Series = null;
            if (string.IsNullOrEmpty(seriesName))
                return;

            try
            {
                // Only one name is requested, so Single expects exactly one result and throws
                // otherwise, which the catch reports. ConfigureAwait(true) resumes on the calling
                // context, so Series is set there.
                var download = await m_communicator.GetEntities(new[] { seriesName }, CachePreference.DownloadIfExpired, CancellationToken.None).Single().ConfigureAwait(true);
                // A later pick replaces this one when it comes first.
                if (m_provider != provider || m_seriesName != seriesName)
                    return;
                // Reached only for the latest pick: if A is picked and then B, and A's download
                // ends last, the check above returns for A.
                if (download.Result(out var series, out var error))
                    Series = series;
                else
                    m_errorSink.ReportError(error);
            }
            catch (Exception e)
            {
                m_errorSink.ReportError(e, "Failed to load the series {0}", seriesName);
            }
        }

        public void Delete(IEnumerable<IEntityIdentifier> entitiesToDelete) => Delete(m_provider!, entitiesToDelete);

        /// <summary>
        /// The provider argument is unused here; only the entities' primary names are sent.
        /// </summary>
        public async void Delete(ISeriesProvider provider, IEnumerable<IEntityIdentifier> entities)
        {
            try
            {
                // All names go in one Delete call, and each returned download is checked on its
                // own. A transport error is reported, and so is a reply other than Ok, with its
                // name and server message; neither stops the rest from being checked.
                foreach (var download in await Task.WhenAll(m_communicator.Delete(entities.Select(e => e.PrimaryName).ToList(), CancellationToken.None)).ConfigureAwait(true))
                {
                    if (!download.Result(out var response, out var error))
                        m_errorSink.ReportError(error);
                    else if (response.ResponseType != CentralDatabaseResponseType.Ok)
                        m_errorSink.ReportError("{0} was not deleted: {1}", response.PrimaryName, response.ServerMessage);
                }
            }
            catch (Exception e)
            {
                m_errorSink.ReportError(e, "Failed to delete the series");
            }
        }

        /// <summary>
        /// m_provider is passed without a check, so the controller gets null if Initialize has not
        /// run.
        /// </summary>
        public void MoveOrCopy(IReadOnlyCollection<IEntityIdentifier> list) => m_moveOrCopyController.MoveOrCopy(list, m_provider!);

        public void CreateNewSeries() => CreateNewSeries(m_provider!);

        /// <summary>
        /// A new series needs a dialog that no file holds; the user is told so.
        /// </summary>
        public void CreateNewSeries(ISeriesProvider provider) =>
            m_errorSink.ReportUserError("New series can't be created in '{0}' here.", provider.Descriptor.Description);
    }
}
