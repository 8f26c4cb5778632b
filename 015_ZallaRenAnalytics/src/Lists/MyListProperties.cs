/*
 * Adds editor-facing state to the list properties: error, tooltip, name and description fields
 * marked as presentation properties, plus read-only views onto inherited data. Each setter goes
 * through UpdateProperty. Once LoadFromXml has frozen the base object, any change whose
 * notification reaches the base OnPropertyChanged throws InvalidOperationException. This applies
 * to these editor fields as well as to the inherited ones.
 */
using System.Collections.Generic;
using ZallaRen.Analytics.Analyses.SeriesList;
using ZallaRen.Analytics.Document;
using ZallaRen.Communication.Entity;
using ZallaRen.Utilities;
using ZallaRen.Common.Entities;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;

namespace ZallaRen.Analytics.Lists
{
    /// <summary>
    ///     Class for containing user input list parameters.
    ///     This class contains input parameters used to build list objects
    ///     in list editor.
    /// </summary>
    public class MyListProperties : MyListPropertiesBase, IListProperties
    {
        #region Fields

        private string m_defaultDescription;
        private string m_parentError;
        private bool m_hasError;
        private string m_toolTipError;
        private string m_fullName;

        #endregion

        #region Properties

        [PresentationProperty]
        public string DefaultDescription
        {
            get { return m_defaultDescription; }
            set { UpdateProperty(ref m_defaultDescription, value, "DefaultDescription"); }
        }

        [PresentationProperty]
        public string ParentError
        {
            get { return m_parentError; }
            set { UpdateProperty(ref m_parentError, value, "ParentError"); }
        }

        [PresentationProperty]
        public bool HasError
        {
            get { return m_hasError; }
            set { UpdateProperty(ref m_hasError, value, "HasError"); }
        }

        [PresentationProperty]
        public string ToolTipError
        {
            get { return m_toolTipError; }
            set { UpdateProperty(ref m_toolTipError, value, "ToolTipError"); }
        }

        [PresentationProperty]
        public string FullName
        {
            get { return m_fullName; }
            set { UpdateProperty(ref m_fullName, value, "FullName"); }
        }

        public string AttributeKey
        {
            // Mirrors KeyType, which LoadFromXml sets to "Region" when the input is an entity
            // list.
            get { return KeyType; }
        }

        public string Family { get; set; }

        #endregion

        /// <summary>
        ///     Returns the list items of this list.
        /// </summary>
        public IEnumerable<IListChannelProperties> ListItems
        {
            // Returns the inherited Channels collection itself under the list-item interface, so
            // items added to Channels appear here as well.
            get { return Channels; }
        }

        public bool IsChildList
        {
            // A list counts as a child when its Parent source is set; ParentList is not consulted.
            get { return Parent != null; }
        }

        public MetaAttributeCollection Meta { get; set; }
    }
}
