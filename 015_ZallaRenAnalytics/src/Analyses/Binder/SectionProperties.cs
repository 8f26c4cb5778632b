namespace ZallaRen.Analytics.Analyses.Binder
{
    using System.Collections.ObjectModel;
    using ZallaRen.Analytics.Document;
    using ZallaRen.FileStorage;
    using ZallaRen.Utilities;

    /// <summary>
    /// A section block that groups child blocks. The child collection is fixed and only its
    /// contents change.
    /// </summary>
    public class SectionProperties : BlockProperties
    {
        public SectionProperties()
        {
            BlockType = BlockType.Section;
        }

        /// <summary>
        /// Has the ManuscriptChannelsProperty attribute, like the other container Channels lists
        /// here.
        /// </summary>
        [ManuscriptChannelsProperty]
        public ObservableCollection<BlockProperties> Channels { get; } = new ObservableCollection<BlockProperties>();

    }
}
