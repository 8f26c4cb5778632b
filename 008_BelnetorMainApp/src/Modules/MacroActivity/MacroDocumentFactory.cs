/*
 * Creates macro documents through the shared factory base. For each document's container it adds
 * the macro document view and registers MacroDocumentViewModel as the document view model, named
 * with the MacroDocument type constant.
 */
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.Documents;
using Belnetor.MainApp.Modules.MacroActivity.ViewModels;
using Belnetor.MainApp.Modules.MacroActivity.Views;
using Unity;

namespace Belnetor.MainApp.Modules.MacroActivity;

/// <summary>
/// Macro document factory
/// </summary>
public sealed class MacroDocumentFactory : DocumentFactoryBase<MacroDocument>
{
    /// <summary>
    /// Constructor.
    /// </summary>
    public MacroDocumentFactory(IUnityContainer container)
        : base(container)
    {
    }

    /// <inheritdoc/>
    protected override void DoRegistration(IUnityContainer documentContainer)
    {
        base.DoRegistration(documentContainer);

        documentContainer.RegisterType<IView<MacroDocumentViewModel>, MacroDocumentView>();
        // The registration name is the same constant that MacroDocument returns as its
        // DocumentType.
        documentContainer.RegisterType<IDocumentViewModel, MacroDocumentViewModel>(MacroDocument.MacroDocumentType);
    }
}
