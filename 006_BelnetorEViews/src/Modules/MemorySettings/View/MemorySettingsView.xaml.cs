/*
 * Code-behind for the memory settings dialog. Its Model property is the view's DataContext, so
 * setting it binds the view, and reading it returns null when the context holds something else.
 */
using System.Windows;
using Belnetor.EViews.Modules.MemorySettings.ViewModel;
using ZallaRen.WpfClient.Controls;

namespace Belnetor.EViews.Modules.MemorySettings.View
{
    /// <summary>
    /// Interaction logic for MemorySettingsView.xaml
    /// </summary>
    public partial class MemorySettingsView : Dialog, IMemorySettingsView
    {
        public MemorySettingsView()
        {
            InitializeComponent();
        }

        public MemorySettingsViewModel Model
        {
            get => DataContext as MemorySettingsViewModel;
            set => DataContext = value;
        }
    }
}
