/*
 * Sets up list documents in a Unity container: it registers the view, the named document view
 * model, the data model and the validator, then for each document shares one view-properties
 * object and points the validator at that document.
 */
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Documents;
using Belnetor.MainApp.Modules.MyListsActivity.ViewModels;
using Belnetor.MainApp.Modules.MyListsActivity.Views;
using Unity;

namespace Belnetor.MainApp.Modules.MyListsActivity
{
  public static class MyListDocumentExtensions
  {
    public static MyListDocument MyListDocument(this IDocumentReference @this)
    {
      // Throws InvalidCastException when the referenced document is not a MyListDocument.
      return (MyListDocument)@this.Document;
    }
  }

  public class MyListDocumentFactory : DocumentFactoryBase<MyListDocument>
  {
    public MyListDocumentFactory(IUnityContainer container) :
      base(container)
    { }

    protected override void DoRegistration(IUnityContainer documentContainer)
    {
      base.DoRegistration(documentContainer);
      documentContainer.RegisterType<IView<MyListDocumentViewModel>, MyListsDocumentView>();
      documentContainer.RegisterType<IDocumentViewModel, MyListDocumentViewModel>(nameof(MyListDocument));
      documentContainer.RegisterSingleton<MyListDataModel>();
      documentContainer.RegisterSingleton<MyListValidator>();
    }

    protected override void DoDocumentRegistration(IUnityContainer documentContainer,
      MyListDocument document)
    {
      var viewModel = documentContainer.Resolve<MyListViewModel>();
      // Registering the resolved instance makes later MyListViewModel resolutions from this
      // container return this same object.
      documentContainer.RegisterInstance(viewModel);
      document.MyListViewProperties = viewModel.MyListViewProperties =
        documentContainer.Resolve<MyListViewProperties>();

      var validator = documentContainer.Resolve<MyListValidator>();
      // MyListValidator is registered as a singleton, so each resolve from this container sees
      // this document.
      validator.Document = document;
    }
  }
}
