/*
 * Holds the state of one cell: a key fixed at construction, text, tooltip and override and error
 * flags, each raising change notification through UpdateProperty, plus a restore command and input
 * channel id supplied by the caller.
 */
using ZallaRen.AnalyticsProperties;

namespace Belnetor.MainApp.Documents.Scalar2
{
    using System.Windows.Input;
    public class Scalar2CellViewModel : PropertyChangedBase
    {
        private string m_text;
        private string m_toolTip;
        private bool m_isOverride;
        private bool m_isError;

        public Scalar2CellViewModel(string key, string text, ICommand restoreCommand, string channelId)
        {
            this.Key = key;
            // Writes the field rather than Text, so building a cell raises no change notification
            // for its initial text.
            m_text = text;
            RestoreCommand = restoreCommand;
            this.InputChannelId = channelId;
        }

        public ICommand RestoreCommand { get; }

        public string Text
        {
            get => m_text;
            set => UpdateProperty(ref m_text, value, nameof(Text));
        }

        public string ToolTip
        {
            get => m_toolTip;
            set => UpdateProperty(ref m_toolTip, value, nameof(ToolTip));
        }

        public bool IsOverride
        {
            get => m_isOverride;
            set => UpdateProperty(ref m_isOverride, value, nameof(IsOverride));
        }

        public bool IsError
        {
            get => m_isError;
            set => UpdateProperty(ref m_isError, value, nameof(IsError));
        }

        public string Key { get; }

        /// <summary>
        /// Unlike Text and the flags, this is a plain auto-property, so setting it raises no change
        /// notification and a bound view won't refresh on its own.
        /// </summary>
        public string InputChannelId { get; set; }
    }
}
