/*
 * Walks binder items by double dispatch: each item's Accept calls the Visit overload for its own
 * type. By default, the folder and page overloads recurse into their Channels, and an override
 * that skips the base call stops the walk below that item.
 */
#nullable enable

namespace ZallaRen.WpfClient.Analyses.Binder
{
    public abstract class ItemPropertiesVisitor
    {
        public abstract void Visit(PresentationProperties presentation);

        public virtual void Visit(FolderProperties folder)
        {
            foreach (BinderItemPropertiesBase item in folder.Channels)
                item.Accept(this);
        }

        public virtual void Visit(PageProperties page)
        {
            foreach (BinderItemPropertiesBase item in page.Channels)
                item.Accept(this);
        }
    }
}
