/*
 * Holds the text of one output label in a scalar analysis, its index relative to the order of
 * output values and an error flag for its input channel. Text is persisted, while DefaultText
 * stays unmarked and is returned through IPropertyDefault as the fallback for Text.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

namespace ZallaRen.Analytics.Analyses.Scalar
{
    public class ScalarLabel : PropertyChangedBase, IPropertyDefault
    {
        private string m_text;

        private string m_defaultText;

        private bool m_hasErrorInputChannel;

        [ManuscriptChannelIdProperty]
        public string Id { get; set; }

        [ManuscriptProperty("The text for the label")]
        public string Text
        {
            get
            {
                return m_text;
            }

            set
            {
                UpdateProperty(ref m_text, value);
            }
        }

        [ManuscriptProperty("Index of the label relative to the order of output values", Default = -1)]
        public int OutputRelativeIndex { get; set; }

        /// <summary>
        /// May be null when never set, in which case GetDefaultValue("Text") also returns null.
        /// </summary>
        public string DefaultText
        {
            get
            {
                return m_defaultText;
            }

            set
            {
                UpdateProperty(ref m_defaultText, value);
            }
        }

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

        /// <summary>
        /// Matches only the exact name "Text"; "text" or "Id" return false, and GetDefaultValue
        /// below then returns null for them.
        /// </summary>
        bool IPropertyDefault.HasDefaultValue(string propertyName)
        {
            if (propertyName == "Text")
            {
                return true;
            }

            return false;
        }

        object IPropertyDefault.GetDefaultValue(string propertyName)
        {
            if (propertyName == "Text")
            {
                return DefaultText;
            }

            return null;
        }
    }
}
