using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

namespace ZallaRen.Analytics.Analyses.Transpose
{
    /// <summary>
    /// Holds text (which could be null) and some default text.
    /// This can be used to enable the document property to be
    /// cleared when the text is the same as the default.
    /// </summary>
    public sealed class TextAndDefault : PropertyChangedBase
    {
        public TextAndDefault()
        {
            // Actual is computed from Text and Default, so a change to either one must also raise
            // a notification for Actual.
            this.Observe("Text", () => OnPropertyChanged("Actual"));
            this.Observe("Default", () => OnPropertyChanged("Actual"));
        }

        public TextAndDefault(string id, string defaultText)
            : this()
        {
            Id = id;
            Default = defaultText;
        }

        [ManuscriptChannelIdProperty] public string Id { get; set; }

        private string m_text;
        [ManuscriptProperty("Text")]
        public string Text
        {
            get { return m_text; }
            set { UpdateProperty(ref m_text, value); }
        }

        private string m_default;
        [PresentationProperty]
        public string Default
        {
            get { return m_default; }
            set { UpdateProperty(ref m_default, value); }
        }

        public string Actual
        {
            get { return (m_text ?? m_default); }
            // A value equal to Default stores null, which clears Text. With Default "Total",
            // setting "Total" leaves Text null, and setting "Sum" stores "Sum". The comparison is
            // case-sensitive.
            set { Text = (value == m_default) ? null : value; }
        }
    }
}
