/*
 * Toolbar view model for the macro activity. It adds no members of its own and only binds its view
 * to itself.
 */
using ZallaRen.AttachedProperties;
using ZallaRen.Attributes;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.Extensions;
using ZallaRen.FileStorage;
using ZallaRen.SharedTypes;
using ZallaRen.TableViewer.MultipleSuppliers;
using ZallaRen.UsageStatistics;
using ZallaRen.Utilities.Async;
using ZallaRen.Data2DStorage.Providers;
using ZallaRen.Data2DStorage.Providers.DataTable;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules.Properties;
using ZallaRen.WpfClient.ViewModels;
using System.Windows;
using Microsoft.Win32;
using ZallaRen;

namespace Belnetor.MainApp.Modules.MacroActivity.ViewModels
{
    public sealed class ToolBarViewModel : ViewModel<IView<ToolBarViewModel>>
    {
        public ToolBarViewModel(IView<ToolBarViewModel> view)
            : base(view)
        {
            // Binding happens after the base constructor has stored the view.
            view.Model = this;
        }
    }
}
