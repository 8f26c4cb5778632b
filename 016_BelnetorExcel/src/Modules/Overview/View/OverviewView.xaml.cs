using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Belnetor.Excel.Modules.Overview.ViewModel;
using ZallaRen.Common.Entities;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Controls;

namespace Belnetor.Excel.Modules.Overview.View
{
    public partial class OverviewView : Dialog, IOverviewView, IDialogView<OverviewViewModel>, IView<OverviewViewModel>, IWindowView
    {
        public OverviewView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// State is saved after the base handler runs, even if closing is cancelled.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            Model.SaveState();
        }

        public OverviewViewModel Model
        {
            get
            {
                return base.DataContext as OverviewViewModel;
            }
            set
            {
                base.DataContext = value;
                if (value != null)
                {
                    // The move commands read the basket grid's selection.
                    value.SelectedItems = Basket.SelectedItems;
                }
            }
        }

        /// <summary>
        /// Hands the rows selected in a list or grid of the browser to the model, which keeps them
        /// for the Add button; the browser's combo boxes are not a selection of series.
        /// </summary>
        private void BrowserSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var selection = e.OriginalSource switch
            {
                ListBox list => list.SelectedItems,
                MultiSelector grid => grid.SelectedItems,
                _ => null
            };
            if (selection != null)
            {
                Model?.SelectEntitiesCommand.Execute(selection);
            }
        }

        /// <summary>
        /// Hands the node selected in a tree of the browser to the model.
        /// </summary>
        private void BrowserTreeSelectionChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            Model?.SelectEntitiesCommand.Execute(e.NewValue);
        }

        /// <summary>
        /// A double-click adds the series under the mouse to the basket (the selection, where the
        /// item clicked is no series); a folder, which names no entity, adds nothing.
        /// </summary>
        private void BrowserDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var item = (e.OriginalSource as FrameworkElement)?.DataContext;
            if (item is IEntityIdentifier { PrimaryName: null or "" })
            {
                return;
            }
            Model?.AddEntityToBasketCommand.Execute(item);
        }

        /// <summary>
        /// A cell reference pasted into the start or end date goes to the output settings, which
        /// set it on the picker; other text is pasted as usual.
        /// </summary>
        private void OnCellReferencePasting(object sender, DataObjectPastingEventArgs e)
        {
            var paste = new RoutedEventArgs(e.RoutedEvent, sender);
            Model?.OutputSettings.CellReferencePasteCommand.Execute(paste);
            if (paste.Handled)
            {
                e.CancelCommand();
            }
        }

        /// <summary>
        /// Always false for this dialog.
        /// </summary>
        public override bool AllowErrorNotification
        {
            get
            {
                return false;
            }
        }
    }
}
