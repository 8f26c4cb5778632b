/*
 * Column template for custom settings: it fixes the axis type to CustomAxisTemplateProperties,
 * builds header and footer as CustomColumnHeaderTemplateProperties, and adds nine pinning booleans
 * that all default to false. The flags sit beside inherited values with matching names, such as
 * GraphHeight and UseCustomGraphHeight. The values themselves and their change handling stay in
 * ColumnTemplateProperties.
 */
using ZallaRen.Analytics.Document;

namespace ZallaRen.WpfClient.Analyses.BarChart
{
    public class CustomColumnTemplateProperties : ColumnTemplateProperties<CustomAxisTemplateProperties, GridLineTemplateProperties>
    {
        private bool m_useCustomMargin;
        private bool m_useCustomGraphHeight;
        private bool m_useCustomGroupMargin;
        private bool m_useCustomGraphMargin;
        private bool m_useCustomGlyphOverhang;
        private bool m_useCustomRelativeValue;
        /// <summary>
        /// Backs UseCustomIncludeNegativeValues. It shares its name with the base class's private
        /// field behind IncludeNegativeValues, but it is a separate field, because private base
        /// members are not in scope here.
        /// </summary>
        private bool m_includeNegativeValues;
        private bool m_useCustomBubbleSize;
        private bool m_useCustomCellTextAlignment;

        /// <summary>
        /// Header and footer are created as the custom subtype, but the base class exposes them as
        /// ColumnHeaderTemplateProperties, so reaching UseCustomTextAlignment through Header or
        /// Footer takes a cast.
        /// </summary>
        public CustomColumnTemplateProperties() : this(new CustomAxisTemplateProperties(), new CustomColumnHeaderTemplateProperties(), new CustomColumnHeaderTemplateProperties(), new FontProperties()) { }

        /// <summary>
        /// The parameters are typed to the custom subtypes, so callers cannot pass plain header or
        /// axis templates; cellFont keeps the same FontProperties type as the base constructor.
        /// </summary>
        protected CustomColumnTemplateProperties(CustomAxisTemplateProperties axisTemplate, CustomColumnHeaderTemplateProperties header, CustomColumnHeaderTemplateProperties footer, FontProperties cellFont) : base(axisTemplate, header, footer, cellFont) { }

        /// <summary>
        /// A single flag with no left or right in its name, while the base class has separate
        /// ColumnMarginLeft and ColumnMarginRight values.
        /// </summary>
        [ManuscriptProperty("Use custom margin", Default = false, IsPinning = true)]
        public bool UseCustomMargin
        {
            get { return m_useCustomMargin; }
            set { UpdateProperty(ref m_useCustomMargin, value); }
        }

        [ManuscriptProperty("Use custom graph height", Default = false, IsPinning = true)]
        public bool UseCustomGraphHeight
        {
            get { return m_useCustomGraphHeight; }
            set { UpdateProperty(ref m_useCustomGraphHeight, value); }
        }

        [ManuscriptProperty("Use custom bubble size", Default = false, IsPinning = true)]
        public bool UseCustomBubbleSize
        {
            get { return m_useCustomBubbleSize; }
            set { UpdateProperty(ref m_useCustomBubbleSize, value); }
        }

        [ManuscriptProperty("Use custom glyph overhang", Default = false, IsPinning = true)]
        public bool UseCustomGlyphOverhang
        {
            get { return m_useCustomGlyphOverhang; }
            set { UpdateProperty(ref m_useCustomGlyphOverhang, value); }
        }

        [ManuscriptProperty("Use custom relative value", Default = false, IsPinning = true)]
        public bool UseCustomRelativeValue
        {
            get { return m_useCustomRelativeValue; }
            set { UpdateProperty(ref m_useCustomRelativeValue, value); }
        }

        [ManuscriptProperty("Use custom show negative bubbles", Default = false, IsPinning = true)]
        public bool UseCustomIncludeNegativeValues
        {
            get { return m_includeNegativeValues; }
            set { UpdateProperty(ref m_includeNegativeValues, value); }
        }

        [ManuscriptProperty("Use custom group margin", Default = false, IsPinning = true)]
        public bool UseCustomGroupMargin
        {
            get { return m_useCustomGroupMargin; }
            set { UpdateProperty(ref m_useCustomGroupMargin, value); }
        }

        [ManuscriptProperty("Use custom graph margin", Default = false, IsPinning = true)]
        public bool UseCustomGraphMargin
        {
            get { return m_useCustomGraphMargin; }
            set { UpdateProperty(ref m_useCustomGraphMargin, value); }
        }

        /// <summary>
        /// This label leaves out the word custom that the property name and the other labels carry;
        /// the label is the string given here and is not derived from the name.
        /// </summary>
        [ManuscriptProperty("Use cell text alignment", Default = false, IsPinning = true)]
        public bool UseCustomCellTextAlignment
        {
            get { return m_useCustomCellTextAlignment; }
            set { UpdateProperty(ref m_useCustomCellTextAlignment, value); }
        }
    }
}
