/*
 * Serves as the view model for a calculated-series analysis. It keeps all channels and visible
 * channels, and offers edit and delete commands plus routed Help. After Initialize binds a
 * document, the helper calls OnChannelsUpdated. That method pulls the latest calculation result
 * and copies each channel's series onto its view, which drives HasSeriesData. Edit opens a dialog
 * through a controller factory, and delete runs inside an undo transaction on the document.
 */
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.MyCalculatedSeries;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.WpfClient.Modules.CentralDatabaseProvider.ViewModels;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace Belnetor.MainApp.Documents
{
    public sealed class MyCalculatedSeriesViewProperties : MyCalculatedSeriesProperties, IAnalysisViewModel, ICommandTarget
    {
        private readonly IConverter m_converter;
        private readonly IRecordFactory m_recordFactory;
        /// <summary>
        /// Holds a factory rather than a controller, so each edit asks for its controller at the
        /// time of use.
        /// </summary>
        private readonly Func<ICreateCalculatedSeriesController> m_controller;
        private IManuscriptDataViewModel m_document;

        /// <summary>
        /// Channels holds every channel, and VisibleChannels holds those shown. The helper receives
        /// both, and OnChannelsUpdated walks Channels.
        /// </summary>
        public ObservableCollection<MyCalculatedSeriesChannelViewProperties> Channels { get; } = new ObservableCollection<MyCalculatedSeriesChannelViewProperties>();
        public ObservableCollection<MyCalculatedSeriesChannelViewProperties> VisibleChannels { get; } = new ObservableCollection<MyCalculatedSeriesChannelViewProperties>();


        public MyCalculatedSeriesViewProperties(IConverter converter, IRecordFactory recordFactory, IShowHelpTopic showHelp, Func<ICreateCalculatedSeriesController> controller, IViewPropertiesState state)
        {
            m_converter = converter;
            m_recordFactory = recordFactory;
            m_controller = controller;
            State = state;
            m_routedCommandHelper.AddHandler(ApplicationCommands.Help, x => showHelp.Show("myseriesanalysis"));
            // A null parameter is ignored by ShowEditDialog.
            EditCommand = new DelegateCommand<MyCalculatedSeriesChannelViewProperties>(ShowEditDialog);
            // The command parameter is expected to be the selected items, passed as an enumerable,
            // such as the grid's SelectedItems.
            DeleteCommand = new DelegateCommand<object>(ExecuteDelete, CanExecuteDelete);
        }

        public IViewPropertiesState State { get; }

        private void ExecuteDelete(object obj)
        {
            // A parameter that is not an enumerable of objects makes the command do nothing;
            // CanExecuteDelete returns false in the same case.
            var selected = obj as IEnumerable<object>;
            if (selected is null)
                return;
            // Items of other types in the selection are skipped, and the list is taken before the
            // transaction starts.
            var channels = selected.OfType<MyCalculatedSeriesChannelViewProperties>().ToList();
            // The work is grouped into one undo step named "Delete", and it takes effect only
            // through Commit. If an exception leaves the block first, the using block disposes the
            // transaction without committing it. This depends on m_document, which is set only by
            // Initialize.
            using (var x = new ManuscriptViewModelUndoTransaction(m_document, "Delete"))
            {
                foreach (var item in channels)
                {
                    // For each item, builds channel properties from the item's AnalysisChannelId
                    // and loads the item's values into them through the converter.
                    var props = ManuscriptPropertiesBase.CreateChannelProperties(item.AnalysisChannelId);
                    props.LoadRecord(item, m_converter);
                }
                x.Commit();
            }
        }

        private static bool CanExecuteDelete(object arg)
        {
            var selected = arg as IEnumerable<object>;
            if (selected is null)
                return false;
            // The command is enabled only if at least one selected channel view has IsPublished
            // set.
            return selected.OfType<MyCalculatedSeriesChannelViewProperties>().Any(p => p.IsPublished);
        }

        public ICommand EditCommand { get; }
        public ICommand DeleteCommand { get; }
        
        private Guid m_analysisId;
        private bool m_isInitializedWithData;

        void IAnalysisViewModel.Initialize(Guid analysisId, IManuscriptDataViewModel manuscriptViewModel, bool isBackgroundRender)
        {
            m_analysisId = analysisId;
            m_document = manuscriptViewModel ?? throw new ArgumentNullException(nameof(manuscriptViewModel));
            // Unlike the lag view model, this passes the record factory, both collections and
            // OnChannelsUpdated as the callback for channel updates.
            Helper = new AnalysisViewHelperInstance<MyCalculatedSeriesChannelViewProperties>(m_document, m_converter,m_recordFactory,  Channels, VisibleChannels,  m_analysisId, () => new MyCalculatedSeriesChannelViewProperties(), OnChannelsUpdated);
            // Set after Helper exists, so observers of the flag can use it.
            IsInitializedWithData = true;
        }

        private void OnChannelsUpdated()
        {
            // Looks up each channel in the result by its AnalysisChannelId. A channel with no
            // match gets a null Series, so its HasSeriesData becomes false.
            var result = m_document.GetCalculationResult(m_analysisId);
            foreach (var ch in Channels)
                ch.Series = result.FindInternalChannelSettings(ch.AnalysisChannelId)?.Series;
        }

        public AnalysisViewHelperInstance<MyCalculatedSeriesChannelViewProperties> Helper { get; private set; }

        /// <summary>
        /// Always true, unlike the lag analysis.
        /// </summary>
        public bool IsBusyDuringCalculate { get { return true; } }

        public bool IsInitializedWithData
        {
            get { return m_isInitializedWithData; }
            private set { UpdateProperty(ref m_isInitializedWithData, value, nameof(IsInitializedWithData)); }
        }

        public AnalysisViewModelCapabilities Capabilities { get { return AnalysisViewModelCapabilities.None; } }

        private void ShowEditDialog(MyCalculatedSeriesChannelViewProperties channelProperties)
        {
            if (channelProperties is null)
                return;
            // Each edit gets a controller from the factory and passes the channel, its current
            // series and its description to the dialog.
            var controller = m_controller();
            controller.ShowDialog(channelProperties, channelProperties.Series, channelProperties.Description);
        }

        private readonly RoutedCommandHelper m_routedCommandHelper = new RoutedCommandHelper();

        /// <summary>
        /// The command-target members pass routed events to m_routedCommandHelper, where only Help
        /// is registered.
        /// </summary>
        void ICommandTarget.PreviewExecute(ExecutedRoutedEventArgs e)
        {
            m_routedCommandHelper.PreviewExecute(e);
        }

        void ICommandTarget.Execute(ExecutedRoutedEventArgs e)
        {
            m_routedCommandHelper.Execute(e);
        }

        void ICommandTarget.CanExecute(CanExecuteRoutedEventArgs e)
        {
            m_routedCommandHelper.CanExecute(e);
        }
    }
}
