/*
 * Code-behind for a dialog view that keeps its view model in the WPF DataContext through the Model
 * property, so the XAML bindings resolve against whatever Model is set to.
 */
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.Modules.Binder.ViewModels;
using CommunityToolkit.Mvvm.Messaging;
using System.Windows;
using System.Windows.Controls;

namespace ZallaRen.WpfClient.Modules.Binder.Views
{
    /// <summary>
    /// Interaction logic for BinderToChartResourceView.xaml
    /// </summary>
    public sealed partial class BinderToChartResourceView : Dialog, IDialogView<BinderToChartResourceViewModelBase>
    {
        public BinderToChartResourceView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// A direct cast: reading Model throws InvalidCastException if DataContext holds another
        /// type, while a null DataContext reads as null.
        /// </summary>
        public BinderToChartResourceViewModelBase Model { get { return (BinderToChartResourceViewModelBase)this.DataContext; } set { this.DataContext = value; } }
    }
}
