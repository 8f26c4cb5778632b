/*
 * Identifies one piece of a scalar title by an attribute id, or flags that the list items' channel
 * description is used instead; each instance gets a freshly generated channel id at construction.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

namespace ZallaRen.Analytics.Analyses.Scalar
{
    public sealed class ScalarTitleComponent : PropertyChangedBase
    {
        private string m_id;

        private bool m_isChannelDescription;

        /// <summary>
        /// An object initializer or any later set of ChannelId runs after this constructor and
        /// replaces the generated id.
        /// </summary>
        public ScalarTitleComponent()
        {
            ChannelId = ManuscriptPropertiesBase.CreateChannelPropertiesId();
        }

        [ManuscriptChannelIdProperty]
        public string ChannelId { get; set; }

        [ManuscriptProperty("The id of the title component attribute")]
        public string Id
        {
            get
            {
                return m_id;
            }

            set
            {
                UpdateProperty(ref m_id, value);
            }
        }

        [ManuscriptProperty("Represents using channel description of list items", Default = false)]
        public bool IsChannelDescription
        {
            get
            {
                return m_isChannelDescription;
            }

            set
            {
                UpdateProperty(ref m_isChannelDescription, value);
            }
        }
    }
}
