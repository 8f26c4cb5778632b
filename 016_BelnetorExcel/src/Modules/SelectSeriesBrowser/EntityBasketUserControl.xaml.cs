using System.Windows;
using System.Windows.Controls;
using Belnetor.Excel.Core.EmbeddedDataStore.SeriesData;
using Belnetor.Excel.Modules.Common;
using Belnetor.Excel.Core;
using ZallaRen.Common.Extensions;
using ZallaRen.WpfClient.Controls;
using Point = System.Windows.Point;
using Clipboard = System.Windows.Clipboard;
using MessageBox = System.Windows.MessageBox;
using System.Windows.Threading;
using ZallaRen.WpfClient.Utilities;
using Telerik.Windows.Controls;

namespace Belnetor.Excel.Modules.SelectSeriesBrowser
{
    /// <summary>
    /// The names in this file reflected grids of entities to load
    /// or the grids of entities that are loaded...
    /// and the naming should be considered now out-dated but
    /// unmodified in the interest of managing changes.
    /// </summary>
    public partial class EntityBasketUserControl : UserControl
    {
        /// <summary>
        /// Hosts the basket grid; all of its layout is declared in the XAML.
        /// </summary>
        public EntityBasketUserControl()
        {
            InitializeComponent();
            // The settings' fill-down handler and commands act on the grid's own selection.
            DataContextChanged += (_, e) =>
            {
                if (e.NewValue is ProcessedViewSettings settings)
                {
                    settings.CurrentlySelectedItems = ProcessedBasket.SelectedItems;
                }
            };
        }

        /// <summary>
        /// The settings' commands that act on the selected rows are asked again whether they can run.
        /// </summary>
        private void OnBasketSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (DataContext is ProcessedViewSettings settings)
            {
                settings.MoveEntityUpCommand.NotifyCanExecuteChanged();
                settings.MoveEntityDownCommand.NotifyCanExecuteChanged();
                settings.ShowRevisionHistoryCommand.NotifyCanExecuteChanged();
                settings.CopyCommand.NotifyCanExecuteChanged();
            }
        }
    }
}
