/*
 * Adds an integer Index, set through UpdateProperty, to channel settings and exposes it through
 * IOrderedChannelProperties.
 */
namespace ZallaRen.Analytics.Analyses.CommonProperties
{
    using ZallaRen.Analytics.Document;

    public class OrderedChannelPropertiesBase : ChannelPropertiesBase, IOrderedChannelProperties
    {
        private int m_index;

        [ManuscriptProperty("Index", Default = int.MaxValue, PersistOnlyWhenOtherChanges = true)]
        public int Index
        {
            get => m_index;
            set => this.UpdateProperty(ref m_index, value);
        }
    }
}
