using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Documents
{
    /// <summary>
    /// The ViewModel for <see cref="FormulaCommandBarView"/>.
    /// </summary>
    public sealed class FormulaCommandBar : PresentationCommandBar
    {
        /// <summary>
        /// Gets or sets the channel.
        /// </summary>
        public FormulaChannelViewProperties Channel
        {
            get => m_channel;
            // The command bar works on one channel at a time; setting a new one notifies bindings
            // so the bar follows the current formula channel.
            set => UpdateProperty(ref m_channel, value);
        }

        private FormulaChannelViewProperties m_channel;
    }
}
