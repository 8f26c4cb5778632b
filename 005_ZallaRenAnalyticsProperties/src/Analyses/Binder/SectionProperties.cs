using System.Collections.ObjectModel;
using ZallaRen.Common;
using ZallaRen.AnalyticsProperties.Analyses.Common;

namespace ZallaRen.AnalyticsProperties.Analyses.Binder
{
    public class SectionProperties : BlockProperties
    {
        public SectionProperties()
        {
            // The constructor fixes the block kind as a section.
            BlockType = BlockType.Section;
        }

        /// <summary>
        /// Getter-only and never replaced, so bindings stay attached and loading or copying must
        /// fill this collection in place.
        /// </summary>
        public ObservableCollection<BlockProperties> Channels { get; } = new ObservableCollection<BlockProperties>();

    }
}
