/*
 * WPF user control whose XAML bindings resolve against a BrowseActivityViewModel, which is stored
 * in and read back from DataContext.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using ZallaRen.WpfClient;
using Belnetor.MainApp.Modules.BrowseActivity.ViewModels;

namespace Belnetor.MainApp.Modules.BrowseActivity.Views;

/// <summary>
///     Interaction logic for BrowseActivityView.xaml
/// </summary>
public sealed partial class BrowseActivityView : UserControl, IView<BrowseActivityViewModel>
{
    public BrowseActivityView()
    {
        InitializeComponent();
    }

    public BrowseActivityViewModel? Model
    {
        // The as cast yields null rather than throwing when DataContext is unset or holds some
        // other type.
        get { return DataContext as BrowseActivityViewModel; }
        set { DataContext = value; }
    }
}
