using System.Collections.ObjectModel;
using ZallaRen.Analytics.Document;

namespace ZallaRen.WpfClient.Analyses.Binder
{
    ///<summary>
    /// Section
    ///</summary>
    public class SectionProperties : BlockProperties
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SectionProperties" /> class.
        /// </summary>
        public SectionProperties()
        {
            // Marks this block as a section; its children live in Channels.
            BlockType = BlockType.Section;
        }

        /// <summary>
        /// Gets the channels.
        /// </summary>
        /// <value>
        /// The channels.
        /// </value>
        [ManuscriptChannelsProperty]
        public ObservableCollection<BlockProperties> Channels { get; } =new ObservableCollection<BlockProperties>();
    }
}
