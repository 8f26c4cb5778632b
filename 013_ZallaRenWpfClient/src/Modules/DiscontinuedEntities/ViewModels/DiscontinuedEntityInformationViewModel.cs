using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Prism.Commands;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;
using ZallaRen.DataSeries;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.Modules.DiscontinuedEntities.ViewModels
{
    /// <summary>
    /// The discontinued series dialog: each series with the reason it was discontinued and the
    /// series offered in its place, and whether the warnings are hidden from now on.
    /// </summary>
    public sealed class DiscontinuedEntityInformationViewModel : WindowViewModelBase<IDialogView<DiscontinuedEntityInformationViewModel>>
    {
        private readonly IEntityCatalog m_entityCatalog;
        private readonly ITitleGenerator m_titleGenerator;
        private readonly IErrorSink m_errorSink;
        private readonly ObservableCollection<DiscontinuedEntityViewModel> m_entities = new();
        private DiscontinuedDialogSettings m_settings = DiscontinuedDialogSettings.For(ReplacementKind.DiscontinuedSeries, false);
        private bool m_isBusy;
        private bool m_hideWarnings = true;
        private bool m_canHideAnyEntities;

        public DiscontinuedEntityInformationViewModel(IDialogView<DiscontinuedEntityInformationViewModel> view, IShowHelpTopic helpTopic,
            IEntityCatalog entityCatalog, ITitleGenerator titleGenerator, IErrorSink errorSink)
            : base(view, nameof(DiscontinuedEntityInformationViewModel), helpTopic, "discontinuedentityinformationdialog")
        {
            m_entityCatalog = entityCatalog;
            m_titleGenerator = titleGenerator;
            m_errorSink = errorSink;
            OkCommand = new DelegateCommand<object?>(HandleOk);
            view.Model = this;
        }

        public IEnumerable<DiscontinuedEntityViewModel> Entities => m_entities;

        public DelegateCommand<object?> OkCommand { get; }

        public DiscontinuationEntityResult? Result { get; private set; }

        /// <summary>
        /// Whether a series may be added beside the one it replaces instead of taking its place.
        /// </summary>
        public bool AllowAdditions => m_settings.AllowAdditions;

        public bool IsBusy
        {
            get => m_isBusy;
            private set => UpdateProperty(ref m_isBusy, value);
        }

        /// <summary>
        /// True when a shown series has its warning not yet suppressed.
        /// </summary>
        public bool CanHideAnyEntities
        {
            get => m_canHideAnyEntities;
            private set => UpdateProperty(ref m_canHideAnyEntities, value);
        }

        public bool HideWarnings
        {
            get => m_hideWarnings;
            set => UpdateProperty(ref m_hideWarnings, value);
        }

        /// <summary>
        /// Loads the series; the dialog opens while they load (IsBusy).
        /// </summary>
        public async void Initialize(DiscontinuedInformation information, DiscontinuedDialogSettings settings)
        {
            m_settings = settings;
            OnPropertyChanged(nameof(AllowAdditions));
            IsBusy = true;
            try
            {
                var series = information.DiscontinuedSeries.ToList();
                var results = await Task.WhenAll(m_entityCatalog.LoadEntitiesAsync(series.Select(s => s.id),
                    new CalculationContext(CachePreference.DownloadIfExpired), CancellationToken.None)).ConfigureAwait(true);

                foreach (var (result, (id, _)) in results.ZipSafe(series))
                {
                    if (result.Data == null)
                    {
                        m_errorSink.ReportWarning(result.DownloadError, "Unable to download entity");
                        continue;
                    }

                    var item = new DiscontinuedEntityViewModel(id);
                    m_entities.Add(item);
                    await item.Initialize(result.Data, m_entityCatalog, m_titleGenerator).ConfigureAwait(true);
                }

                CanHideAnyEntities = m_entities.Any(e => !information.Suppressed.Contains(e.Identifier));
            }
            catch (Exception exception)
            {
                m_errorSink.ReportError(exception, "Unable to load the discontinued series");
            }
            finally
            {
                IsBusy = false;
            }
        }

        private void HandleOk(object? parameter)
        {
            var replacements = new Dictionary<string, string>();
            var additions = new Dictionary<string, IReadOnlyCollection<string>>();
            foreach (var entity in m_entities.Where(e => e.SelectedReplacement?.PrimaryName != null))
            {
                if (AllowAdditions && entity.AddBeside)
                    additions[entity.Identifier] = new[] { entity.SelectedReplacement!.PrimaryName! };
                else
                    replacements[entity.Identifier] = entity.SelectedReplacement!.PrimaryName!;
            }

            Result = new DiscontinuationEntityResult(m_settings.Kind, replacements, additions, HideWarnings && CanHideAnyEntities);
            View.Close(true);
        }
    }
}
