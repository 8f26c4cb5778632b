namespace ZallaRen.Analytics.Analyses.Binder
{
    using System.Windows.Media;

    using ZallaRen.Analytics.Analyses.BarChart;
    using ZallaRen.Analytics.Document;

    /// <summary>
    /// The font properties.
    /// </summary>
    /// <seealso cref="FontTemplateProperties" />
    public class FontProperties : FontTemplateProperties
    {
        /// <summary>
        /// The background color.
        /// </summary>
        private Color m_backgroundColor = Brushes.Transparent.Color;

        /// <summary>
        /// A value indicating whether to use a custom font weight.
        /// </summary>
        private bool m_useCustomFontWeight;

        /// <summary>
        /// A value indicating whether to use a custom font style.
        /// </summary>
        private bool m_useCustomFontStyle;

        /// <summary>
        /// A value indicating whether to use a custom font size.
        /// </summary>
        private bool m_useCustomFontSize;

        /// <summary>
        /// A value indicating whether to use a custom font stretch.
        /// </summary>
        private bool m_useCustomFontStretch;

        /// <summary>
        /// A value indicating whether to use a custom text color.
        /// </summary>
        private bool m_useCustomTextColor;

        /// <summary>
        /// A value indicating whether to use a custom background color.
        /// </summary>
        private bool m_useCustomBackgroundColor;

        /// <summary>
        /// The text decoration.
        /// </summary>
        private TextDecoration m_textDecoration;


        /// <summary>
        /// Gets or sets a value indicating whether to use a custom font weight.
        /// </summary>
        [ManuscriptProperty("Use custom font weight", Default = false)]
        public bool UseCustomFontWeight
        {
            get
            {
                return this.m_useCustomFontWeight;
            }

            set
            {
                // Each UseCustom flag says whether the matching value in this instance replaces
                // the template's value; all start false.
                this.UpdateProperty(ref this.m_useCustomFontWeight, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to use a custom font style.
        /// </summary>
        [ManuscriptProperty("Use custom font style", Default = false)]
        public bool UseCustomFontStyle
        {
            get
            {
                return this.m_useCustomFontStyle;
            }

            set
            {
                this.UpdateProperty(ref this.m_useCustomFontStyle, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to use a custom font size.
        /// </summary>
        [ManuscriptProperty("Use custom font size", Default = false)]
        public bool UseCustomFontSize
        {
            get
            {
                return this.m_useCustomFontSize;
            }

            set
            {
                this.UpdateProperty(ref this.m_useCustomFontSize, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to use a custom font stretch.
        /// </summary>
        [ManuscriptProperty("Use custom font stretch", Default = false)]
        public bool UseCustomFontStretch
        {
            get
            {
                return this.m_useCustomFontStretch;
            }

            set
            {
                this.UpdateProperty(ref this.m_useCustomFontStretch, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to use a custom text color.
        /// </summary>
        [ManuscriptProperty("Use custom text color", Default = false)]
        public bool UseCustomTextColor
        {
            get
            {
                return this.m_useCustomTextColor;
            }

            set
            {
                this.UpdateProperty(ref this.m_useCustomTextColor, value);
            }
        }

        /// <summary>
        /// Gets or sets the color of the background.
        /// </summary>
        /// <value>The color of the background.</value>
        [ManuscriptProperty("Background color", Default = "Transparent")]
        public Color BackgroundColor
        {
            get
            {
                return this.m_backgroundColor;
            }

            set
            {
                // Starts as the transparent color, matching the attribute default of Transparent.
                this.UpdateProperty(ref this.m_backgroundColor, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to use a custom background color.
        /// </summary>
        [ManuscriptProperty("Use custom background color", Default = false)]
        public bool UseCustomBackgroundColor
        {
            get
            {
                return this.m_useCustomBackgroundColor;
            }

            set
            {
                this.UpdateProperty(ref this.m_useCustomBackgroundColor, value);
            }
        }

        /// <summary>
        /// Gets or sets the text decoration.
        /// </summary>
        /// <value>The text decoration.</value>
        [ManuscriptProperty("Text decorations", Default = TextDecoration.None)]
        public TextDecoration TextDecoration
        {
            get
            {
                return this.m_textDecoration;
            }

            set
            {
                // Defaults to TextDecoration.None per the attribute.
                this.UpdateProperty(ref this.m_textDecoration, value);
            }
        }
    }
}
