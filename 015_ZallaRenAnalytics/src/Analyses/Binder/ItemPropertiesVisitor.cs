namespace ZallaRen.Analytics.Analyses.Binder
{
    /// <summary>
    /// The item properties visitor.
    /// </summary>
    public abstract class ItemPropertiesVisitor
    {
        /// <summary>
        /// Visits the specified presentation.
        /// </summary>
        /// <param name="presentation">The presentation.</param>
        public abstract void Visit(PresentationProperties presentation);

        /// <summary>
        /// Visits the specified folder.
        /// </summary>
        /// <param name="folder">The folder.</param>
        public virtual void Visit(FolderProperties folder)
        {
            // By default a folder just passes the visitor to each child in order; override to act
            // on the folder itself.
            foreach (var child in folder.Channels)
            {
                child.Accept(this);
            }
        }

        /// <summary>
        /// Visits the specified page.
        /// </summary>
        /// <param name="page">The page.</param>
        public virtual void Visit(PageProperties page)
        {
            // Same as for folders: children are visited in collection order.
            foreach (var child in page.Channels)
            {
                child.Accept(this);
            }
        }
    }
}
