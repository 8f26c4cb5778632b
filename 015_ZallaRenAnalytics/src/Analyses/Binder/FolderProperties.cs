namespace ZallaRen.Analytics.Analyses.Binder
{
    using System;

    using ZallaRen.Analytics.Document;

    /// <summary>
    /// The folder properties.
    /// </summary>
    /// <seealso cref="ZallaRen.Analytics.Analyses.Binder.PageProperties" />
    public class FolderProperties : PageProperties
    {
        /// <summary>
        /// The automatic pages.
        /// </summary>
        private bool m_automaticPages;

        /// <summary>
        /// The fixed layout.
        /// </summary>
        private bool m_fixedLayout;

        /// <summary>
        /// The presentations per page.
        /// </summary>
        private int m_presentationsPerPage = 4;

        /// <summary>
        /// Initializes a new instance of the <see cref="FolderProperties"/> class.
        /// </summary>
        public FolderProperties()
        {
            // A folder is a page subclass, so its item type is set here to tell it apart from a
            // plain page.
            this.ItemType = BinderItemType.Folder;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FolderProperties"/> class.
        /// </summary>
        /// <param name="header">The header.</param>
        /// <param name="footer">The footer.</param>
        /// <param name="chartText">The chart text.</param>
        protected FolderProperties(TextProperties header, TextProperties footer, ChartTextProperties chartText) : base(header, footer, chartText)
        {
            this.ItemType = BinderItemType.Folder;
        }

        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        public override void Accept(ItemPropertiesVisitor visitor)
        {
            visitor.Visit(this);
        }

        /// <summary>
        /// Gets or sets a value indicating whether to allow automatic pages or not.
        /// </summary>
        [ManuscriptProperty("Automatic pages", Default = false)]
        public bool AutomaticPages
        {
            get
            {
                return this.m_automaticPages;
            }

            set
            {
                this.UpdateProperty(ref this.m_automaticPages, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the fixed layout is used or not.
        /// </summary>
        [ManuscriptProperty("Fixed layout", Default = false)]
        public bool FixedLayout
        {
            get
            {
                return this.m_fixedLayout;
            }

            set
            {
                this.UpdateProperty(ref this.m_fixedLayout, value);
            }
        }

        /// <summary>
        /// Gets or sets the presentations per page.
        /// </summary>
        /// <value>The presentations per page.</value>
        /// <exception cref="ArgumentOutOfRangeException">
        /// </exception>
        [ManuscriptProperty("Presentations per page", Default = 4)]
        public int PresentationsPerPage
        {
            get
            {
                return this.m_presentationsPerPage;
            }

            set
            {
                // An unchanged value returns early, so an invalid value equal to the current one
                // never reaches the range check.
                if (this.m_presentationsPerPage != value)
                {
                    // At least one presentation per page is required; zero or a negative count
                    // throws and leaves the old value in place.
                    if (value < 1)
                    {
                        throw new ArgumentOutOfRangeException(nameof(value), value, "Must be greater than zero.");
                    }

                    this.m_presentationsPerPage = value;
                    // Set directly and announced only after the range check has passed.
                    this.OnPropertyChanged();
                }
            }
        }
    }
}
