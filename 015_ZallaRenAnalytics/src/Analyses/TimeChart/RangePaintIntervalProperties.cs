/*
 * Describes one painted interval on the time axis: start and end points, colour, sort order and
 * custom-style flag. Each value goes through UpdateProperty with its name, except ChannelId.
 */
using System;
using ZallaRen.Analytics.Document;
using ZallaRen.DataSeries;
using ZallaRen.Utilities;
using System.Windows.Media;
using ZallaRen.Common.Entities;
namespace ZallaRen.Analytics.Analyses.TimeChart
{
    public class RangePaintIntervalProperties : PropertyChangedBase
    {
        /// <summary>
        /// Plain auto-property with no UpdateProperty call, so setting it raises no notification.
        /// </summary>
        [ManuscriptChannelIdProperty]
        public string ChannelId { get; set; }

        PointInTime m_start = PointInTime.Empty;
        PointInTime m_end = PointInTime.Empty;
        Color m_color = Colors.White;
        /// <summary>
        /// Starts true, matching the attribute Default. OrnamentProperties has a property of the
        /// same name that starts false.
        /// </summary>
        bool m_useCustomStyle = true;
        /// <summary>
        /// No initializer, so it starts at 0, and its attribute names no Default.
        /// </summary>
        int m_sortOrder;

        [ManuscriptProperty("Range paint sort order")]
        public int SortOrder
        {
            get { return m_sortOrder; }
            set { UpdateProperty(ref m_sortOrder, value, nameof(SortOrder)); }
        }

        /// <summary>
        /// Start and End both begin as PointInTime.Empty, while their attributes give the empty
        /// string as Default.
        /// </summary>
        [ManuscriptProperty("Range paint interval start", Default = "")]
        public PointInTime Start
        {
            get { return m_start; }
            set { UpdateProperty(ref m_start, value, nameof(Start)); }
        }

        [ManuscriptProperty("Range paint interval end", Default = "")]
        public PointInTime End
        {
            get { return m_end; }
            set { UpdateProperty(ref m_end, value, nameof(End)); }
        }

        [ManuscriptProperty("Range paint interval color", Default = "White")]
        public Color Color
        {
            get { return m_color; }
            set { UpdateProperty(ref m_color, value, nameof(Color)); }
        }

        [ManuscriptProperty("Range paint is custom", Default = true)]
        public bool UseCustomStyle
        {
            get { return m_useCustomStyle; }
            set { UpdateProperty(ref m_useCustomStyle, value, nameof(UseCustomStyle)); }
        }
    }
}
