/*
 * A document with no content or behaviour of its own, identified by the type name
 * "EmptyBrowseDocument".
 */
using Unity;

namespace Belnetor.MainApp.Modules.BrowseActivity
{
    public sealed class EmptyDocument : ZallaRen.WpfClient.Documents.DocumentBase
    {
        public const string DocumentTypeName = "EmptyBrowseDocument";

        public EmptyDocument(IUnityContainer container)
            : base(container)
        {
        }

        public override string DocumentType => DocumentTypeName;
    }
}
