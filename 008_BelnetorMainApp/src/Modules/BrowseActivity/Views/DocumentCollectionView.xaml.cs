/*
 * WPF user control that presents a DocumentCollectionViewModel from the shared client library,
 * keeping it in DataContext so the XAML bindings can reach it.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Documents;

namespace Belnetor.MainApp.Modules.BrowseActivity.Views;

/// <summary>
///     Interaction logic for DocumentCollectionView.xaml
/// </summary>
public sealed partial class DocumentCollectionView : UserControl, IView<DocumentCollectionViewModel>
{
    public DocumentCollectionView()
    {
        InitializeComponent();
    }

    public DocumentCollectionViewModel? Model
    {
        // DataContext inherits down the element tree, so this can return a parent's model when
        // that model is a DocumentCollectionViewModel; otherwise it returns null.
        get { return DataContext as DocumentCollectionViewModel; }
        set { DataContext = value; }
    }
}
