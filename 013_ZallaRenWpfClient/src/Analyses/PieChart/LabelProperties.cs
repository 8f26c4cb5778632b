/*
 * Holds the settings for pie chart labels, extending text properties with a nested border, an
 * inside/outside flag and an optional custom distance, each with a matching variable-source
 * string. The defaults for Text and Distance are computed from IsInside rather than fixed.
 */
namespace ZallaRen.WpfClient.Analyses.PieChart
{
    using Analytics.Document;

    [ManuscriptGenerator]
    public class LabelProperties : TextProperties
    {
        private bool m_useCustomDistance;

        private double m_distance;

        private string m_useCustomDistanceSource;

        private string m_distanceSource;

        public LabelProperties() :
            this(new FontProperties(), new BorderProperties())
        {
        }

        /// <summary>
        /// The public constructor calls this one with new font and border objects, while this
        /// overload lets the caller supply the border.
        /// </summary>
        protected LabelProperties(FontProperties fontProperties, BorderProperties borderProperties) :
            base(fontProperties)
        {
            Border = borderProperties;
        }

        /// <summary>
        /// A plain auto-property, not routed through UpdateProperty; it only switches which
        /// defaults GetDefaultValue returns.
        /// </summary>
        public bool IsInside { get; set; }

        [ManuscriptNestedProperty]
        public BorderProperties Border { get; }

        [ManuscriptProperty("Use custom distance", Default = false)]
        public bool UseCustomDistance
        {
            get => m_useCustomDistance;
            set => UpdateProperty(ref m_useCustomDistance, value);
        }

        [ManuscriptProperty("Distance", Default = 2d)]
        public double Distance
        {
            get => m_distance;
            set => UpdateProperty(ref m_distance, value);
        }

        /// <summary>
        /// Text and Distance always report a default because GetDefaultValue computes one for them
        /// here; any other name goes to the base class.
        /// </summary>
        public override bool HasDefaultValue(string propertyName)
        {
            switch (propertyName)
            {
                case nameof(Text):
                case nameof(Distance):
                    return true;
                default:
                    return base.HasDefaultValue(propertyName);
            }
        }

        public override object GetDefaultValue(string propertyName)
        {
            switch (propertyName)
            {
                case nameof(Text):
                    // Inside labels default to the value template and outside labels to the label
                    // template.
                    return IsInside ? "{s .Value}" : "{s .Label}";
                case nameof(Distance):
                    // Inside gives 80 and outside gives 2, so the attribute's Default of 2 matches
                    // outside labels only.
                    return IsInside ? 80 : 2;
                default:
                    return base.GetDefaultValue(propertyName);
            }
        }

        /// <summary>
        /// VariableTargets ties this source string to UseCustomDistance, as DistanceSource below is
        /// tied to Distance.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(UseCustomDistance) })]
        public string UseCustomDistanceSource
        {
            get => m_useCustomDistanceSource;
            set => UpdateProperty(ref m_useCustomDistanceSource, value);
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(Distance) })]
        public string DistanceSource
        {
            get => m_distanceSource;
            set => UpdateProperty(ref m_distanceSource, value);
        }
    }
}
