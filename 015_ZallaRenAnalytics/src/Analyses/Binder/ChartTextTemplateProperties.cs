namespace ZallaRen.Analytics.Analyses.Binder
{
    using ZallaRen.Analytics.Document;
    using ZallaRen.Utilities;

    /// <summary>
    /// The chart text template properties.
    /// </summary>
    /// <seealso cref="ZallaRen.Utilities.PropertyChangedBase" />
    public class ChartTextTemplateProperties : PropertyChangedBase
    {
        /// <summary>
        /// The height.
        /// </summary>
        private double m_height = double.NaN;

        /// <summary>
        /// The width.
        /// </summary>
        private double m_width = 100;

        /// <summary>
        /// The distance.
        /// </summary>
        private double m_distance;

        /// <summary>
        /// The position.
        /// </summary>
        private ChartTextMode m_position;

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        /// <value>The height.</value>
        [ManuscriptProperty("Height", Default = double.NaN)]
        public double Height
        {
            get
            {
                return this.m_height;
            }

            set
            {
                // Height starts as NaN, matching the attribute default, and NaN is accepted as a
                // value here, unlike Width.
                this.UpdateProperty(ref this.m_height, value);
            }
        }

        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        /// <value>The width.</value>
        [ManuscriptProperty("Width", Default = 100)]
        public double Width
        {
            get
            {
                return this.m_width;
            }

            set
            {
                // A NaN width is replaced with 100, the default, so Width is never NaN; for
                // example setting NaN on a width of 50 stores 100.
                this.UpdateProperty(ref this.m_width, double.IsNaN(value) ? 100 : value);
            }
        }

        /// <summary>
        /// Gets or sets the distance.
        /// </summary>
        /// <value>The distance.</value>
        [ManuscriptProperty("Distance", Default = 0)]
        public double Distance
        {
            get
            {
                return this.m_distance;
            }

            set
            {
                this.UpdateProperty(ref this.m_distance, value);
            }
        }

        /// <summary>
        /// Gets or sets the position.
        /// </summary>
        /// <value>The position.</value>
        [ManuscriptProperty("Position", Default = ChartTextMode.Hidden)]
        public ChartTextMode Position
        {
            get
            {
                return this.m_position;
            }

            set
            {
                // Defaults to ChartTextMode.Hidden per the attribute.
                this.UpdateProperty(ref this.m_position, value);
            }
        }
    }
}
