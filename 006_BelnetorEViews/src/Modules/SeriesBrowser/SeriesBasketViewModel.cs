/*
 * Keeps the series chosen in the browser dialog and loads each newly added name from the series
 * catalog before it is shown. Loading blocks the caller while the dispatcher keeps running. Each
 * loaded series is then wrapped in a freshly resolved item view model and given a generated title,
 * and failures go to the error sink. GetContent hands the chosen series back as an array in basket
 * order.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Communication.Entity;
using ZallaRen.DataSeries;
using ZallaRen.WpfClient.Modules.EntityInformation;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.EViews.Modules.SeriesBrowser
{
    /// <summary>
    /// The series picked in the browser. Adding loads each series once; a series that fails to
    /// load is reported and left out.
    /// </summary>
    public sealed class SeriesBasketViewModel : ViewModelBase, ISeriesBasketViewModel
    {
        private readonly IResolver m_resolver;
        private readonly ISeriesCatalog m_seriesCatalog;
        private readonly ITitleGenerator m_titleGenerator;
        private readonly IEntityInformationController m_entityInformationController;
        private readonly IErrorSink m_errorSink;

        public SeriesBasketViewModel(IResolver resolver, ISeriesCatalog seriesCatalog, ITitleGenerator titleGenerator, IEntityInformationController entityInformationController, IErrorSink errorSink)
        {
            m_resolver = resolver;
            m_seriesCatalog = seriesCatalog;
            m_titleGenerator = titleGenerator;
            m_entityInformationController = entityInformationController;
            m_errorSink = errorSink;
        }

        public ObservableCollection<SelectedSeriesViewModel> Items { get; } = new ObservableCollection<SelectedSeriesViewModel>();

        public int Count => Items.Count;

        public void AddSeries(IReadOnlyCollection<string> primaryNames)
        {
            // Drops names already in the basket and repeats within the input, so each series is
            // loaded once. For example, with A in the basket, the input A, B, B leaves only B.
            string[] names = primaryNames.Where(n => Items.All(i => i.Series.PrimaryName != n)).Distinct().ToArray();
            // With nothing new to add, it returns before any loading and without raising a Count
            // change.
            if (names.Length == 0)
            {
                return;
            }

            var load = Task.WhenAll(m_seriesCatalog.LoadSeriesAsync(names, new CalculationContext(cachePreference: null, downloadReason: EntityDownloadReason.EViewsSeriesBrowser), CancellationToken.None));
            // Blocks until every load has finished while the dispatcher keeps pumping, so
            // load.Result below reads completed results.
            WaitWithDispatcher.Wait(load);

            foreach (var result in load.Result)
            {
                // A missing Data means that series failed to load, so its download error is
                // reported and it is skipped, while the other series are still added.
                if (result.Data == null)
                {
                    m_errorSink.ReportError(result.DownloadError);
                    continue;
                }

                SelectedSeriesViewModel item = m_resolver.Resolve<SelectedSeriesViewModel>().Initialize(result.Data);
                // The title lookup is waited on synchronously through Result, which blocks the
                // calling thread once per added series.
                item.Title = m_titleGenerator.GetTitleForEntity("TimeSeries", result.Data.MetaAttributes, null, CancellationToken.None).Result;
                Items.Add(item);
            }

            // Count is derived from Items and raises no change notice of its own, so it is
            // announced once after all additions.
            OnPropertyChanged(nameof(Count));
        }

        public Series[] GetContent() => Items.Select(i => i.Series).ToArray();

        public void ShowSeriesInformation(MetaAttributeCollection metaAttributeCollection)
        {
            m_entityInformationController.ShowInformation(metaAttributeCollection, null);
        }
    }
}
