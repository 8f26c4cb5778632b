/*
 * Abstract base for document blocks that adds a BlockType to OrderedChannelPropertiesBase;
 * subclasses such as ListProperties assign their own type in the constructor.
 */
#nullable enable

using ZallaRen.Analytics.Document;
using ZallaRen.Analytics.Analyses.CommonProperties;

namespace ZallaRen.WpfClient.Analyses.Binder
{
    public abstract class BlockProperties : OrderedChannelPropertiesBase
    {
        private BlockType m_blockType;

        [ManuscriptProperty("Block type", Default = BlockType.Section)]
        public BlockType BlockType
        {
            get => m_blockType;
            set => UpdateProperty(ref m_blockType, value);
        }
    }
}
