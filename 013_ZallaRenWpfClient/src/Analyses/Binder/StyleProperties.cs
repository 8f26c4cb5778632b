using ZallaRen.Analytics.Analyses.CommonProperties;
using ZallaRen.Analytics.Document;
namespace ZallaRen.WpfClient.Analyses.Binder
{
    /// <summary>
    /// StyleProperties
    /// </summary>
    public class StyleProperties : OrderedChannelPropertiesBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StyleProperties" /> class.
        /// </summary>
        public StyleProperties() : this(new SpanStyleProperties())
        {
        }
        /// <summary>
        /// Paragraph
        /// </summary>
        [ManuscriptNestedProperty]
        public ParagraphStyleProperties Paragraph { get; } = new ParagraphStyleProperties();
        /// <summary>
        /// m_name
        /// </summary>
        private string m_name = "Normal";
        /// <summary>
        /// Initializes a new instance of the <see cref="StyleProperties"/> class.
        /// </summary>
        ///  /// <param name="span">The span.</param>        
        protected StyleProperties(SpanStyleProperties span)
        {
            // Lets subclasses supply their own span style; the public constructor passes a fresh
            // SpanStyleProperties, and the get-only Span never changes afterwards.
            Span = span;
        }
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        [ManuscriptProperty("The name", Default = "Normal")]
        public string Name
        {
            // The field starts as "Normal" to match the declared default, so a new style reads as
            // the normal style.
            get { return m_name; }
            set { UpdateProperty(ref m_name, value, "Name"); }
        }

        /// <summary>
        /// m_description
        /// </summary>
        private string m_description;

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        [ManuscriptProperty("Description", Default = null)]
        public string Description
        {
            get { return m_description; }
            set { UpdateProperty(ref m_description, value, "Description"); }
        }

        /// <summary>
        /// Span
        /// </summary>
        [ManuscriptNestedProperty]
        // ReSharper disable once MemberCanBePrivate.Global
        public SpanStyleProperties Span { get; }
    }
}
