/*
 * WPF user control shown for an EmptyDocumentViewModel, which it keeps in DataContext for its XAML
 * bindings.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using ZallaRen.WpfClient;
using Belnetor.MainApp.Modules.BrowseActivity.ViewModels;

namespace Belnetor.MainApp.Modules.BrowseActivity.Views;

/// <summary>
///     Interaction logic for EmptyView.xaml
/// </summary>
public sealed partial class EmptyView : UserControl, IView<EmptyDocumentViewModel>
{
    public EmptyView()
    {
        InitializeComponent();
    }

    public EmptyDocumentViewModel? Model
    {
        get { return DataContext as EmptyDocumentViewModel; }
        // Setting null stores a local null DataContext, which blocks inheritance from the parent,
        // so the bindings resolve against nothing.
        set { DataContext = value; }
    }
}
