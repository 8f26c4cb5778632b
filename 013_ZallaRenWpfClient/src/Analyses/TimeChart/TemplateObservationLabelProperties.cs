/*
 * Holds the editable settings for an observation label on a time chart. These cover the label's
 * distance from its anchor, the anchor's shape, size, padding and colors, the line between label
 * and anchor, and the balloon style. They sit on top of the font, border and background settings
 * inherited from TemplateOrnamentProperties. Each value property is backed by a private field
 * written through the inherited UpdateProperty, and each has a companion string property whose
 * attribute names it in VariableTargets. When used as an IObservationLabelProperties, the line-end
 * style is exposed through the enum-typed member rather than the int one.
 */
using System.Linq;
using System.Windows.Media;
using ZallaRen.Analytics.Analyses.TimeChart;
using ZallaRen.Analytics.Document;

namespace ZallaRen.WpfClient.Analyses.TimeChart
{
    /// <summary>
    /// Every public property here carries a ManuscriptProperty attribute with a description; the
    /// value properties also declare a Default and the string properties are flagged IsSource.
    /// </summary>
    [ManuscriptGenerator]
    public class TemplateObservationLabelProperties : TemplateOrnamentProperties, IObservationLabelProperties
    {
        #region Properties

        /// <summary>
        /// The Default of 10 matches the initializer of m_distanceFromAnchor, so a freshly
        /// constructed instance and the declared default agree; change both together.
        /// </summary>
        [ManuscriptProperty("Observation label distance from anchor", Default = 10d)]
        public double DistanceFromAnchor
        {
            get { return m_distanceFromAnchor; }
            set { UpdateProperty(ref m_distanceFromAnchor, value); }
        }

        /// <summary>
        /// The field initializer Color.FromArgb(12, 0, 0, 0) is black at alpha 12 of 255, the same
        /// starting value the base class uses for its own background.
        /// </summary>
        [ManuscriptProperty("Observation label anchor background color", Default = "#0C000000")]
        public Color AnchorBackgroundColor
        {
            get { return m_anchorBackgroundColor; }
            set { UpdateProperty(ref m_anchorBackgroundColor, value); }
        }

        [ManuscriptProperty("Observation label anchor line color", Default = "DarkGray")]
        public Color AnchorLineColor
        {
            get { return m_anchorLineColor; }
            set { UpdateProperty(ref m_anchorLineColor, value); }
        }

        [ManuscriptProperty("Observation label anchor line width", Default = 1d)]
        public double AnchorLineWidth
        {
            get { return m_anchorLineWidth; }
            set { UpdateProperty(ref m_anchorLineWidth, value); }
        }

        /// <summary>
        /// This int end style is stored apart from AnchorLineEndStyle2; assigning one leaves the
        /// other unchanged, and each has its own source property.
        /// </summary>
        [ManuscriptProperty("The style of the line ending", Default = 0)]
        public int AnchorLineEndStyle
        {
            get { return m_anchorLineEndStyle; }
            set { UpdateProperty(ref m_anchorLineEndStyle, value); }
        }

        /// <summary>
        /// Explicit interface member: reading or writing AnchorLineEndStyle through
        /// IObservationLabelProperties reaches AnchorLineEndStyle2, not the int property of the
        /// same name above. Interface writes therefore pass through that property's UpdateProperty
        /// call.
        /// </summary>
        LineEndStyle IObservationLabelProperties.AnchorLineEndStyle
        {
            get { return AnchorLineEndStyle2; }
            set { AnchorLineEndStyle2 = value; }
        }

        /// <summary>
        /// Its backing field has no initializer, so a new instance holds the enum's zero value
        /// until something assigns it.
        /// </summary>
        [ManuscriptProperty("The style of the line ending", Default = LineEndStyle.None)]
        public LineEndStyle AnchorLineEndStyle2
        {
            get { return m_anchorLineEndStyle2; }
            set { UpdateProperty(ref m_anchorLineEndStyle2, value); }
        }


        /// <summary>
        /// m_balloonStyle has no initializer either, so the stored value starts at the zero value
        /// of BalloonStyle.
        /// </summary>
        [ManuscriptProperty("Observation label style", Default = BalloonStyle.Anchored)]
        public BalloonStyle BalloonStyle
        {
            get { return m_balloonStyle; }
            set { UpdateProperty(ref m_balloonStyle, value); }
        }

        [ManuscriptProperty("The style of the anchor shape", Default = AnchorStyle.Square)]
        public AnchorStyle AnchorStyle
        {
            get { return m_anchorStyle; }
            set { UpdateProperty(ref m_anchorStyle, value); }
        }

        [ManuscriptProperty("Observation label anchor color", Default = "DarkGray")]
        public Color AnchorColor
        {
            get { return m_anchorColor; }
            set { UpdateProperty(ref m_anchorColor, value); }
        }

        [ManuscriptProperty("Observation label anchor width", Default = 1d)]
        public double AnchorWidth
        {
            get { return m_anchorWidth; }
            set { UpdateProperty(ref m_anchorWidth, value); }
        }

        [ManuscriptProperty("Observation label anchor padding", Default = 10d)]
        public double AnchorPadding
        {
            get { return m_anchorPadding; }
            set { UpdateProperty(ref m_anchorPadding, value); }
        }

        /// <summary>
        /// Each source property pairs a string with the property named in VariableTargets. The link
        /// is made by name only, and the compiler does not check these strings, so renaming a
        /// target property means editing the matching string here too.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]{ "DistanceFromAnchor" })]
        public string DistanceFromAnchorSource
        {
            get { return m_distanceFromAnchorSource;}
            set { UpdateProperty(ref m_distanceFromAnchorSource, value); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]{ "AnchorLineColor" })]
        public string AnchorLineColorSource
        {
            get { return m_anchorLineColorSource;}
            set { UpdateProperty(ref m_anchorLineColorSource, value); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]{ "AnchorLineWidth" })]
        public string AnchorLineWidthSource
        {
            get { return m_anchorLineWidthSource;}
            set { UpdateProperty(ref m_anchorLineWidthSource, value); }
        }
        
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]{ "AnchorLineEndStyle" })]
        public string AnchorLineEndStyleSource
        {
            get { return m_anchorLineEndStyleSource;}
            set { UpdateProperty(ref m_anchorLineEndStyleSource, value); }
        }

        /// <summary>
        /// The int and enum end styles each get their own source, in line with the two independent
        /// value properties they target.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]{ "AnchorLineEndStyle2" })]
        public string AnchorLineEndStyle2Source
        {
            get { return m_anchorLineEndStyle2Source;}
            set { UpdateProperty(ref m_anchorLineEndStyle2Source, value); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]{ "BalloonStyle" })]
        public string BalloonStyleSource
        {
            get { return m_balloonStyleSource;}
            set { UpdateProperty(ref m_balloonStyleSource, value); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]{ "AnchorStyle" })]
        public string AnchorStyleSource
        {
            get { return m_anchorStyleSource;}
            set { UpdateProperty(ref m_anchorStyleSource, value); }
        }        
        
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]{ "AnchorBackgroundColor" })]
        public string AnchorBackgroundColorSource
        {
            get { return m_anchorBackgroundColorSource;}
            set { UpdateProperty(ref m_anchorBackgroundColorSource, value); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]{ "AnchorColor" })]
        public string AnchorColorSource
        {
            get { return m_anchorColorSource;}
            set { UpdateProperty(ref m_anchorColorSource, value); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]{ "AnchorWidth" })]
        public string AnchorWidthSource
        {
            get { return m_anchorWidthSource;}
            set { UpdateProperty(ref m_anchorWidthSource, value); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]{ "AnchorPadding" })]
        public string AnchorPaddingSource
        {
            get { return m_anchorPaddingSource;}
            set { UpdateProperty(ref m_anchorPaddingSource, value); }
        }
        #endregion

        #region Private fields

        /// <summary>
        /// These eight initializers set the starting values of a new instance, and the attribute
        /// Defaults above state the same values for the same properties.
        /// </summary>
        private double m_distanceFromAnchor = 10;
        private Color m_anchorBackgroundColor = Color.FromArgb(12, 0, 0, 0);
        private Color m_anchorLineColor = Colors.DarkGray;
        private double m_anchorLineWidth = 1;
        private AnchorStyle m_anchorStyle = AnchorStyle.Square;
        private Color m_anchorColor = Colors.DarkGray;
        private double m_anchorWidth = 1;
        private double m_anchorPadding = 10;

        /// <summary>
        /// Fields from here on have no initializer: the int and the two enums start at zero, and
        /// all eleven source strings start null.
        /// </summary>
        private int m_anchorLineEndStyle;
        private LineEndStyle m_anchorLineEndStyle2;
        private BalloonStyle m_balloonStyle;
        private string m_distanceFromAnchorSource;
        private string m_anchorLineColorSource;
        private string m_anchorLineWidthSource;
        private string m_anchorLineEndStyleSource;
        private string m_anchorLineEndStyle2Source;
        private string m_balloonStyleSource;
        private string m_anchorStyleSource;
        private string m_anchorBackgroundColorSource;
        private string m_anchorColorSource;
        private string m_anchorWidthSource;
        private string m_anchorPaddingSource;
        #endregion
    }
}
