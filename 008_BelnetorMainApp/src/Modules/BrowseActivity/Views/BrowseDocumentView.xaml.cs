/*
 * WPF user control that builds its element tree from XAML and binds it to a
 * BrowseDocumentViewModel held in DataContext.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using ZallaRen.WpfClient;
using Belnetor.MainApp.Modules.BrowseActivity.ViewModels;

namespace Belnetor.MainApp.Modules.BrowseActivity.Views;

/// <summary>
///     Interaction logic for BrowseDocumentView.xaml
/// </summary>
public sealed partial class BrowseDocumentView : UserControl, IView<BrowseDocumentViewModel>
{
    public BrowseDocumentView()
    {
        InitializeComponent();
    }

    public BrowseDocumentViewModel? Model
    {
        get { return DataContext as BrowseDocumentViewModel; }
        // Assigning here replaces DataContext, so bindings in this control and in children that
        // set no DataContext of their own re-evaluate against the new model.
        set { DataContext = value; }
    }
}
