/*
 * Describes a folder item in a binder: a PageProperties whose ItemType is Folder, with settings
 * for automatic pages, fixed layout and the number of presentations per page. Both constructors
 * set ItemType, so the protected one keeps the folder type while passing header, footer and chart
 * text on to PageProperties.
 */
#nullable enable

using System;
using ZallaRen.Analytics.Document;

namespace ZallaRen.WpfClient.Analyses.Binder
{
    public class FolderProperties : PageProperties
    {
        private bool m_automaticPages;
        private bool m_fixedLayout;
        private int m_presentationsPerPage = 4;

        public FolderProperties()
        {
            ItemType = BinderItemType.Folder;
        }

        protected FolderProperties(TextProperties header, TextProperties footer, ChartTextProperties chartText) : base(header, footer, chartText)
        {
            ItemType = BinderItemType.Folder;
        }

        public override void Accept(ItemPropertiesVisitor visitor)
        {
            // Here this is typed FolderProperties, so overload resolution picks
            // Visit(FolderProperties) rather than Visit(PageProperties).
            visitor.Visit(this);
        }

        [ManuscriptProperty("Automatic pages", Default = false)]
        public bool AutomaticPages
        {
            get => m_automaticPages;
            set => UpdateProperty(ref m_automaticPages, value);
        }

        [ManuscriptProperty("Fixed layout", Default = false)]
        public bool FixedLayout
        {
            get => m_fixedLayout;
            set => UpdateProperty(ref m_fixedLayout, value);
        }

        [ManuscriptProperty("Presentations per page", Default = 4)]
        public int PresentationsPerPage
        {
            get => m_presentationsPerPage;
            set
            {
                // Equal values return early, and the stored value starts at 4 and never drops
                // below 1. So every value under 1 reaches the check and throws: setting 0 throws,
                // while setting 4 over a current 4 does nothing.
                if (m_presentationsPerPage != value) {

                    if (value < 1)
                        throw new ArgumentOutOfRangeException(nameof(value), value, $"Must be greater than zero.");

                    m_presentationsPerPage = value;
                    OnPropertyChanged();
                }
            }
        }
    }
}
