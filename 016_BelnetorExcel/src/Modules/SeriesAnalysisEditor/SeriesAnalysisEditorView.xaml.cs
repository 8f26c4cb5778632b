using System;
using System.Windows;
using Belnetor.Excel.Core.EmbeddedDataStore;
using Belnetor.Excel.Core.Utilities;
using ZallaRen;
using ZallaRen.AnalyticsProperties;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Controls;

namespace Belnetor.Excel.Modules.SeriesAnalysisEditor
{
    /// <summary>
    /// Interaction logic for SeriesAnalysisEditorView.xaml
    /// </summary>
    public partial class SeriesAnalysisEditorView : Dialog, ISeriesAnalysisEditorView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SeriesAnalysisEditorView"/> class.
        /// </summary>
        public SeriesAnalysisEditorView()
        {
            InitializeComponent();
        }

        ///<inheritdoc />
        public override void Close(Boolean result)
        {
            // Closing is queued on the dispatcher so that setting DialogResult and closing happen
            // after the current command handler has returned, on the UI thread.
            Dispatcher.BeginInvoke((Action)(() =>
            {
                DialogResult = result;
                Close();
            }));
        }

        /// <summary>
        /// Gets or sets the SeriesAnalysisEditor model.
        /// </summary>
        public SeriesAnalysisEditorViewModel Model
        {
            get
            {
                return DataContext as SeriesAnalysisEditorViewModel;
            }
            set
            {
                DataContext = value;
            }
        }

        /// <inheritdoc />
        public override Boolean AllowErrorNotification => false;
    }
}
