/*
 * Label settings for one point on a time chart: an id string and a PointInTime that mirror each
 * other, a presentation label text and expression context, a stored custom label text, and
 * horizontal and vertical offsets. The id and PointInTime setters convert through a new
 * PointInTimeConverter on each call, so whichever is assigned last determines both. The remaining
 * setters use the base UpdateProperty.
 */
using System.ComponentModel;
using System.Globalization;
using ZallaRen.Analytics.DynamicText;
using ZallaRen.Utilities;
using ZallaRen.Analytics.Document;
using ZallaRen.DataSeries;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.TimeChart
{
    public class ValueLabelProperties : PropertyChangedBase
    {
        private string m_ornamentId;

        [ManuscriptChannelIdProperty]
        public string OrnamentId
        {
            get
            {
                return m_ornamentId;
            }
            set
            {
                m_ornamentId = value;
                // Parses the id with the current culture. If the converter returns something that
                // is not a PointInTime, the cast throws after m_ornamentId has already been
                // updated, while m_pointInTime keeps its old value.
                TypeConverter converter = new PointInTimeConverter();
                m_pointInTime = (PointInTime)converter.ConvertFromString(null, CultureInfo.CurrentCulture, value);
            }
        }

        private PointInTime m_pointInTime;

        public PointInTime PointInTime
        {
            get
            {
                return this.m_pointInTime;
            }
            set
            {
                // Returning early on an equal value skips formatting the id again, so an id set
                // through OrnamentId keeps its exact text when the same PointInTime is assigned
                // again.
                if (this.m_pointInTime == value)
                {
                    return;
                }

                this.m_pointInTime = value;
                TypeConverter converter = new PointInTimeConverter();
                // Formats with the current culture, the same culture OrnamentId parses with, so
                // the round trip stays within one culture.
                this.m_ornamentId = converter.ConvertToString(null, CultureInfo.CurrentCulture, m_pointInTime);
            }
        }

        private string m_customLabelText;

        /// <summary>
        /// Kept apart from CustomLabelText: this is tagged PresentationProperty, and nothing here
        /// copies CustomLabelText into it.
        /// </summary>
        [PresentationProperty]
        public string LabelText
        {
            get
            {
                return m_labelText;
            }
            set
            {
                UpdateProperty(ref this.m_labelText, value, "LabelText");
            }
        }

        private string m_labelText;

        [PresentationProperty]
        public IExpressionContext ExpressionContext
        {
            get
            {
                return this.m_expressionContext;
            }
            set
            {
                UpdateProperty(ref this.m_expressionContext, value, "ExpressionContext");
            }
        }

        private IExpressionContext m_expressionContext;      

        private double m_verticalOffset = 5;

        /// <summary>
        /// Both offsets start at 5, matching their attribute defaults.
        /// </summary>
        [ManuscriptProperty("Value label vertical offset", Default = 5)]
        public double VerticalOffset
        {
            get
            {
                return this.m_verticalOffset;
            }
            set
            {
                this.UpdateProperty(ref this.m_verticalOffset, value, "VerticalOffset");
            }
        }

        private double m_horizontalOffset = 5;

        [ManuscriptProperty("Value label horizontal offset", Default = 5)]
        public double HorizontalOffset
        {
            get
            {
                return this.m_horizontalOffset;
            }
            set
            {
                this.UpdateProperty(ref this.m_horizontalOffset, value, "HorizontalOffset");
            }
        }

        [ManuscriptProperty("Value label text")]
        public string CustomLabelText
        {
            get
            {
                return m_customLabelText;
            }
            set
            {
                this.UpdateProperty(ref this.m_customLabelText, value, "CustomLabelText");
            }
        }
    }
}
