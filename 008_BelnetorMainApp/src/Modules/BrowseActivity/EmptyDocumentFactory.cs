/*
 * Factory for EmptyDocument that only passes the container to DocumentFactoryBase.
 */
using ZallaRen.WpfClient.Documents;
using Unity;

namespace Belnetor.MainApp.Modules.BrowseActivity
{
    public sealed class EmptyDocumentFactory : DocumentFactoryBase<EmptyDocument>
    {
        public EmptyDocumentFactory(IUnityContainer container)
            : base(container)
        {
        }
    }
}
