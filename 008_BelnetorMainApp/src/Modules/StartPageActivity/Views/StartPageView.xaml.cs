/*
 * Code-behind for a start-page control that exposes its view model through DataContext and raises
 * IsActiveChanged when its activation flips. It passes grid row expansion and hyperlink navigation
 * on to the view model.
 */
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Controls;
using Belnetor.MainApp.Modules.StartPageActivity.ViewModels;
using Prism;
using System;
using System.Windows.Controls;
using System.Windows.Navigation;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace Belnetor.MainApp.Modules.StartPageActivity.Views
{
    /// <summary>
    /// Interaction logic for StartPageView.xaml
    /// </summary>
    public sealed partial class StartPageView : UserControl, IView<StartPageViewModel>, IActiveAware
    {
        bool m_isActive = false;

        public StartPageView()
        {
            InitializeComponent();
        }

        public StartPageViewModel Model
        {
            // Yields null when DataContext holds another type, which the handlers below don't
            // guard against.
            get { return DataContext as StartPageViewModel; }
            set { DataContext = value; }
        }

        public bool IsActive
        {
            get { return m_isActive; }
            set
            {
                // Assigning the current value again raises no event.
                if (m_isActive != value)
                {
                    m_isActive = value;
                    OnIsActiveChanged(EventArgs.Empty);
                }
            }
        }

        private void OnIsActiveChanged(EventArgs eventArgs)
        {
            // The local copy keeps a subscriber that detaches mid-call from causing a null invoke.
            var handler = IsActiveChanged;
            handler?.Invoke(this, eventArgs);
        }

        public event EventHandler IsActiveChanged;

        private void RowIsExpandedChanged(object sender, RowEventArgs e)
        {
            // Passes the row's bound data item, not the row control.
            Model.RowExpandedChanged((((RadRowItem)e.Row)).Item);
        }

        /// <summary>
        /// Opens the add-on dataset's web page in the browser through the model.
        /// </summary>
        private void OpenWebPage(object sender, RequestNavigateEventArgs e)
        {
            Model.BrowseToWebpageCommand.Execute(e.Uri);
            // Marks the request handled so no other handler acts on it.
            e.Handled = true;
        }
    }
}
