/*
 * Registers the default document services with a Unity container. The string store gets Unity's
 * default per-resolve lifetime, and the template inventory loader receives a fixed relative
 * inventory path as a constructor argument. The template reference source is shared once per
 * container, and the loader and the document upgrader both use a custom externally controlled
 * lifetime manager.
 */
using ZallaRen.Templates;
using ZallaRen.Unity;
using Unity;
using Unity.Lifetime;

namespace ZallaRen.Analytics.Document;

public static class DefaultDocumentRegistration
{
    public static void Register(IUnityContainer container)
    {
        container.RegisterType<IDocumentStringStore, DocumentStringStore>();

        container.RegisterType<ITemplateInventoryLoader, TemplateInventoryLoader>(
            new ExternallyControlledLifetimeManagerEx(),
            new PartialInjectionConstructor("client/templates/templateinventory.xml"));
        
        container.RegisterType<ITemplateReferenceCollectionSource, TemplateReferenceCollectionSource>(new ContainerControlledLifetimeManager());

        container.RegisterType<IDocumentUpgrade, DocumentUpgrade>(new ExternallyControlledLifetimeManagerEx());
    }
}
