using System.Collections.Generic;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.AnalyticsProperties;

namespace ZallaRen.AnalyticsProperties.Analyses.Binder
{
    /// <summary>
    /// A block item in a <seealso cref="BinderProperties"/> channel.
    /// </summary>
    public abstract partial class BlockProperties : OrderedChannelPropertiesBase
    {
        /// <summary>
        /// Starts as default(BlockType). The Section default is applied only by the load path.
        /// </summary>
        private BlockType m_blockType;

        /// <summary>
        /// Gets or sets the block type.
        /// </summary>
        /// <value>
        /// The block type.
        /// </value>
        [ManuscriptProperty("Block type", Default = BlockType.Section)]
        public BlockType BlockType
        {
            get => m_blockType;
            set => UpdateProperty(ref m_blockType, value);
        }

        /// <summary>
        /// Registers the variable handler once for this type.
        /// </summary>
        static BlockProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<BlockProperties>(ApplyVariablesGenerated);
        }

        protected BlockProperties()
        {
        }

        /// <summary>
        /// Copies all the properties from this instance to <paramref name="target"/>.
        /// </summary>
        /// <param name="target">The target object to copy the properties on to.</param>
        /// <param name="recordFactory">Source of new classes that can be stored in channels.</param>
        /// <param name="filter">An optional filter lambda that returns true if the property should be transferred to the target.
        /// Properties that are filtered out are ignored and don't cause the <see cref="System.NullReferenceException"/> to be thrown.</param>
        /// <remarks>
        /// As <see cref="IManuscriptConditionalApply"/> is maintained on a per property bases then for each property in the source
        /// the value in the source is only copied to the target when the property can be computed, and when the filter is null or when the filter returns true.
        /// </remarks>
        public override void ApplyTo(OrderedChannelPropertiesBase target, IRecordFactory recordFactory, System.Func<object, string, bool> filter = null)
        {
            if (target == null)
            {
                throw new System.ArgumentNullException(nameof(target));
            }

            // Base properties are copied first, even when the target turns out not to be a block.
            base.ApplyTo(target, recordFactory, filter);

            // A target of another OrderedChannelPropertiesBase subtype receives only the base
            // properties.
            if (!(target is BlockProperties typedTarget))
                return;



            if (filter == null || filter.Invoke(this, nameof(BlockType)))
                typedTarget.BlockType = BlockType;

        }

        /// <summary>
        /// Only the base type is passed. BlockType gets no variable handling of its own here.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
            ManuscriptUtilities.ApplyVariables(typeof(OrderedChannelPropertiesBase), __store, __variables, __converter);
        }

        protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            // Base properties are loaded before BlockType.
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);

            var __propertyValue = __store.GetPropertyObject("BlockType");
            if (__propertyValue != null)
            {
                // A stored enum is used directly. Any other type, such as a stored name or number,
                // goes through the converter.
                if (__propertyValue is Analyses.Binder.BlockType tobj) { BlockType = tobj; }
                else { BlockType = __converter.ChangeType<Analyses.Binder.BlockType>(__propertyValue); }
            }
            else
            {
                // A null default leaves BlockType unchanged.
                if (this is IPropertyDefault __tPropertyDefaultStore && __tPropertyDefaultStore.HasDefaultValue("BlockType"))
                {
                    var __propertyDefaultValueObj = __tPropertyDefaultStore.GetDefaultValue("BlockType");
                    if (__propertyDefaultValueObj is Analyses.Binder.BlockType tdefault) { BlockType = tdefault; }
                    else if (__propertyDefaultValueObj != null) { BlockType = __converter.ChangeType<Analyses.Binder.BlockType>(__propertyDefaultValueObj); }
                }
                else
                {
                    // Matches the attribute's Default = BlockType.Section when no default source
                    // exists.
                    BlockType = Analyses.Binder.BlockType.Section;
                }
            }

            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }

    }
}
