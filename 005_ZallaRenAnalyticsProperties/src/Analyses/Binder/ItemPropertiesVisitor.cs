namespace ZallaRen.AnalyticsProperties.Analyses.Binder
{
    /// <summary>
    /// The base class for the visitor pattern (double dispatch) for ItemProperties objects.
    /// </summary>
    public abstract class ItemPropertiesVisitor
    {
        /// <summary>
        /// Visits a Presentation.
        /// </summary>
        public abstract void Visit(PresentationProperties presentation);

        /// <summary>
        /// Visits a Folder.
        /// </summary>
        public virtual void Visit(FolderProperties folder)
        {
            // Folders hold no settings of their own here, so visiting a folder only forwards the
            // visitor to each channel in collection order.
            foreach( var channel in folder.Channels )
            {
                channel.Accept(this);
            }
        }

        /// <summary>
        /// Visits a Page.
        /// </summary>
        public virtual void Visit(PageProperties page)
        {
            // Pages are walked like folders; a subclass that overrides this must call the base or
            // visit the channels itself, or page children are never reached.
            foreach( var channel in page.Channels )
            {
                channel.Accept(this);
            }
        }

        protected ItemPropertiesVisitor()
        {
        }
    }
}
