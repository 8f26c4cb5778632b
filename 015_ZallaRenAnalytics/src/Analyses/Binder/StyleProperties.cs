/*
 * Describes one named style. A name defaults to "Normal" and a description defaults to null, and
 * the style owns nested span and paragraph parts. Both parts are get-only, so they are filled in
 * place.
 */
namespace ZallaRen.Analytics.Analyses.Binder
{
    using ZallaRen.Analytics.Analyses.CommonProperties;
    using ZallaRen.Analytics.Document;

    public class StyleProperties : OrderedChannelPropertiesBase
    {
        public StyleProperties() 
            : this(new SpanStyleProperties())
        {
            
        }

        /// <summary>
        /// Protected, so subclasses can pass a SpanStyleProperties subtype. The public constructor
        /// passes a fresh instance, so Span is non-null on that path.
        /// </summary>
        protected StyleProperties(SpanStyleProperties span)
        {
            Span = span;
        }

        /// <summary>
        /// "Normal" matches the attribute's Default, so a new style already reports its default
        /// name.
        /// </summary>
        private string m_name = "Normal";
        private string m_description;

        [ManuscriptProperty("The name", Default = "Normal")]
        public string Name
        {
            get
            {
                return m_name;
            }
            set
            {
                UpdateProperty(ref m_name, value);
            }
        }

        [ManuscriptProperty("Description", Default=null)]
        public string Description
        {
            get
            {
                return m_description;
            }
            set
            {
                UpdateProperty(ref m_description, value);
            }
        }

        [ManuscriptNestedProperty]
        public SpanStyleProperties Span { get; }

        [ManuscriptNestedProperty]
        public ParagraphStyleProperties Paragraph { get; } = new ParagraphStyleProperties();
    }
}
