using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Prism.Commands;
using ZallaRen.Analytics.Document;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Settings2;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.Modules.SeriesEditor.ViewModels;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.Modules.SeriesEditor
{
    /// <summary>
    /// Base of a dialog that edits several series at once, listed in one group per frequency. The
    /// series are shown by their primary names without <see cref="ProviderPrefix"/>; a new series
    /// gets the first free name "Series1", "Series2" ... that <see cref="IsNameUnique"/> accepts.
    /// </summary>
    public abstract class BaseMultipleSeriesEditor<TView> : WindowViewModelBase<TView>
        where TView : IWindowView
    {
        protected BaseMultipleSeriesEditor(TView view, IErrorSink errorSink, IClipboardToObservationTransformer observationTransformer,
            IResolver resolver, IUndoManager undoManager, ISeriesListEmbeddedSeriesParser clipboardSeriesParser,
            ISettingsRepository settingsRepository, string configurationName, IShowHelpTopic showHelp, string helpTopic)
            : base(view, configurationName, showHelp, helpTopic)
        {
            OkCommand = new DelegateCommand<object>(ExecuteOkCommand);
        }

        /// <summary>
        /// The prefix of the series provider that the edited series belong to.
        /// </summary>
        protected abstract string ProviderPrefix { get; }

        /// <summary>
        /// The longest primary name (without prefix) that a series may get: 32 characters, the length
        /// of an in-house series name, unless the editor sets another.
        /// </summary>
        public int MaximumPrimaryNameLength { get; set; } = 32;

        public ObservableCollection<SeriesFrequencyGroupViewModel> Groups { get; } = new ObservableCollection<SeriesFrequencyGroupViewModel>();

        public bool? DialogResult => View.DialogResult;

        public DelegateCommand<object> OkCommand { get; }

        protected abstract void ExecuteOkCommand(object commandParameter);

        /// <summary>
        /// Whether no other series has this primary name (without prefix).
        /// </summary>
        protected abstract Task<bool> IsNameUnique(string name);

        /// <summary>
        /// Lists <paramref name="series"/> by frequency. With <paramref name="createNew"/> and no series
        /// given, a new series with no observations is listed instead.
        /// </summary>
        public async Task Initialize(IReadOnlyCollection<Series>? series, bool createNew)
        {
            Groups.Clear();
            foreach (var s in series ?? Array.Empty<Series>())
            {
                var name = s.PrimaryName.StartsWith(ProviderPrefix, StringComparison.OrdinalIgnoreCase)
                    ? s.PrimaryName.Substring(ProviderPrefix.Length)
                    : s.PrimaryName;
                GetGroup(s.Calendar.Frequency).Series.Add(new GroupedSeriesViewModel(s, name));
            }

            if (createNew && Groups.Count == 0)
            {
                var name = await GetUniquePrimaryName().ConfigureAwait(true);
                GetGroup(SeriesCalendarFrequency.Ordinal).Series.Add(new GroupedSeriesViewModel(null, name));
            }
        }

        private SeriesFrequencyGroupViewModel GetGroup(SeriesCalendarFrequency frequency)
        {
            var group = Groups.FirstOrDefault(g => g.Frequency == frequency);
            if (group == null)
            {
                group = new SeriesFrequencyGroupViewModel(frequency);
                Groups.Add(group);
            }

            return group;
        }

        private async Task<string> GetUniquePrimaryName()
        {
            var used = Groups.SelectMany(g => g.Series).Select(s => s.PrimaryName).ToHashSet(StringComparer.OrdinalIgnoreCase);
            for (int i = 1; ; i++)
            {
                var name = "Series" + i;
                if (name.Length > MaximumPrimaryNameLength)
                {
                    throw new UserErrorException("No free series name is left.");
                }

                if (!used.Contains(name) && await IsNameUnique(name).ConfigureAwait(true))
                {
                    return name;
                }
            }
        }
    }
}
