/*
 * Represents one titled group of channels within a scalar operation, recording its channel id, its
 * index among the operation's groups, the id of its parent operation and whether an input channel
 * has an error. Title changes go through UpdateProperty, and IPropertyDefault exposes DefaultTitle
 * as the fallback for Title. ToString prefers the title and otherwise shows the channel id.
 */
using System.Globalization;
using ZallaRen.Analytics.Analyses.Scalar.Operations;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

namespace ZallaRen.Analytics.Analyses.Scalar
{
    public class ScalarGroup : PropertyChangedBase, IPropertyDefault
    {
        private string m_title;

        private bool m_hasErrorInputChannel;

        [ManuscriptChannelIdProperty]
        public string ChannelId { get; set; }

        [ManuscriptProperty("The title for the group of channels")]
        public string Title
        {
            get
            {
                return m_title;
            }

            set
            {
                UpdateProperty(ref m_title, value);
            }
        }

        [ManuscriptProperty("The index in the groups collection for the operation", Default = -1)]
        public int GroupRelativeIndex { get; set; }

        [ManuscriptProperty("The of the operation this group belongs to")]
        public string ParentOperationId { get; set; }

        private string m_defaultTitle;

        private string m_operationDescription;

        public string DefaultTitle
        {
            get
            {
                return m_defaultTitle;
            }

            set
            {
                UpdateProperty(ref m_defaultTitle, value);
            }
        }

        /// <summary>
        /// Carries no Manuscript attribute, unlike ParentOperationId, so only the id form of the
        /// parent is marked for persisting.
        /// </summary>
        public ScalarOperation Operation { get; set; }

        public bool HasErrorInputChannel
        {
            get
            {
                return m_hasErrorInputChannel;
            }

            set
            {
                UpdateProperty(ref m_hasErrorInputChannel, value);
            }
        }

        public string OperationDescription
        {
            get
            {
                return m_operationDescription;
            }

            set
            {
                UpdateProperty(ref m_operationDescription, value);
            }
        }

        /// <summary>
        /// Both null and empty titles fall through to the id form; for example Title "" with
        /// ChannelId "g1" yields "Id: g1", and a null ChannelId yields "Id: ".
        /// </summary>
        public override string ToString()
        {
            if (!string.IsNullOrEmpty(Title))
            {
                return Title;
            }

            return string.Format(CultureInfo.InvariantCulture, "Id: {0}", ChannelId);
        }

        /// <summary>
        /// Only the exact, case-sensitive name "Title" has a default here; every other property
        /// name reports none, and GetDefaultValue returns null for it.
        /// </summary>
        bool IPropertyDefault.HasDefaultValue(string propertyName)
        {
            if (propertyName == "Title")
            {
                return true;
            }

            return false;
        }

        object IPropertyDefault.GetDefaultValue(string propertyName)
        {
            if (propertyName == "Title")
            {
                return DefaultTitle;
            }

            return null;
        }
    }
}
