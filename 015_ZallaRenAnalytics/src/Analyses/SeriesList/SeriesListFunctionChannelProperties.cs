/*
 * Holds one function definition for a series list: name, group, description, expression, parameter
 * count, sort order and source id, plus whether the document uses it directly. Every property
 * except ChannelId is set through UpdateProperty.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

namespace ZallaRen.Analytics.Analyses.SeriesList
{
    public class SeriesListFunctionChannelProperties : PropertyChangedBase
    {
        private string m_group;
        private string m_description;
        private string m_sourceId;
        private string m_expression;
        private int m_sortOrder;
        private string m_name;
        private int m_parameterCount;
        private bool m_isDirectlyUsedInDocument;

        /// <summary>
        /// No id is generated here, unlike in SeriesInfoColumnProperties, so it stays null until
        /// assigned.
        /// </summary>
        [ManuscriptChannelIdProperty]
        public string ChannelId{ get; set; }

        [ManuscriptProperty("The function description.")]
        public string Description
        {
            get { return m_description; }
            set { UpdateProperty(ref m_description, value); }
        }

        [ManuscriptProperty("The source id.")]
        public string SourceId
        {
            get { return m_sourceId; }
            set { UpdateProperty(ref m_sourceId, value); }
        }

        [ManuscriptProperty("The function expression.")]
        public string Expression
        {
            get { return m_expression; }
            set { UpdateProperty(ref m_expression, value); }
        }

        /// <summary>
        /// Starts at 0, as ParameterCount does, and neither setter checks the range, so negative
        /// values are stored unchanged.
        /// </summary>
        [ManuscriptProperty("The function sort order.")]
        public int SortOrder
        {
            get { return m_sortOrder; }
            set { UpdateProperty(ref m_sortOrder, value); }
        }

        [ManuscriptProperty("The function name.")]
        public string Name
        {
            get { return m_name; }
            set { UpdateProperty(ref m_name, value); }
        }

        [ManuscriptProperty("The function parameter count.")]
        public int ParameterCount
        {
            get { return m_parameterCount; }
            set { UpdateProperty(ref m_parameterCount, value); }
        }

        /// <summary>
        /// Starts false; this class only stores the flag and never computes it from Expression or
        /// any other property.
        /// </summary>
        [ManuscriptProperty("Is function directly used.")]
        public bool IsDirectlyUsedInDocument
        {
            get { return m_isDirectlyUsedInDocument; }
            set { UpdateProperty(ref m_isDirectlyUsedInDocument, value); }
        }

        [ManuscriptProperty("Function group.")]
        public string Group
        {
            get { return m_group; }
            set { UpdateProperty(ref m_group, value); }
        }
    }
}
