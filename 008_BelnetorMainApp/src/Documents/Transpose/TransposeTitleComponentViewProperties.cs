/*
 * Wraps a title component with a description and exposes its inclusion flag as a selectable item.
 * The two-argument constructor stores the option's enum name as Id, and IsIncluded reads and
 * writes the inherited flag.
 */
using ZallaRen.AnalyticsProperties.Analyses.Transpose;
using ZallaRen.WpfClient.Infrastructure;

namespace Belnetor.MainApp.Documents.Transpose
{
    public class TransposeTitleComponentViewProperties : TransposeTitleComponent, ISelectableItem
    {
        public TransposeTitleComponentViewProperties()
        {
        }

        public TransposeTitleComponentViewProperties(TitleOptions id, string description)
        {
            Id = id.ToString();
            Description = description;
        }

        public string Description
        {
            get => m_description;
            // Raises change notification, so a description refreshed in place by the transpose
            // view model shows up in bound views.
            set => UpdateProperty(ref m_description, value, nameof(Description));
        }
        private string m_description;

        bool ISelectableItem.IsIncluded { get => base.IsIncluded; set => base.IsIncluded = value; }
    }
}
