using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace ZallaRen.AnalyticsProperties
{
    /// <inheritdoc cref="ChannelPropertiesBase" />
    public class OrderedChannelPropertiesBase : ChannelPropertiesBase, IOrderedChannelProperties, IChannelItem, IGeneratedApplyProperties<OrderedChannelPropertiesBase>, IGeneratedApplyProperties, IGeneratedLoadRecord
    {
        private int m_index;

        /// <summary>
        /// A declared property containing index information for use with lists of <see cref="OrderedChannelPropertiesBase"/> objects.
        /// </summary>
        [ManuscriptProperty("Index", Default = int.MaxValue, PersistOnlyWhenOtherChanges = true)]
        public int Index
        {
            get => m_index;
            // UpdateProperty handles the change notification for Index.
            set => UpdateProperty(ref m_index, value);
        }

        /// <summary>
        /// Registers the empty handler, so ApplyVariables on this type finds an entry and does
        /// nothing without running the lookup-and-retry step.
        /// </summary>
        static OrderedChannelPropertiesBase()
        {
            ManuscriptUtilities.RegisterApplyVariables<OrderedChannelPropertiesBase>(ApplyVariablesGenerated);
        }

        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            ApplyTo((OrderedChannelPropertiesBase)target, recordFactory, filter);
        }

        /// <summary>
        /// Applies the declared properties of this instance to <paramref name="target"/>.
        /// </summary>
        /// <param name="target">The object receiving the values.</param>
        /// <param name="recordFactory">The object providing implemetation behaviors to further adorn abstract types provided by the history of scripted belnetor content.</param>
        /// <param name="filter">Filters which properties will be copied based on the property name.</param>
        /// <exception cref="ArgumentNullException"> Thrown when the target is null.</exception>
        /// <remarks>
        /// This method will copy <see cref="Index"/> to the target.
        /// </remarks>
        public virtual void ApplyTo(OrderedChannelPropertiesBase target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            if (filter == null || filter(this, nameof(Index)))
            {
                // Only Index is copied here; the channel id is not part of the copy, which is why
                // the sync code sets it separately.
                target.Index = Index;
            }
        }

        /// <summary>
        /// Index takes no document variables, so there is nothing to apply.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
        }

        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            LoadRecordFromStoreGenerated(__store, __converter, __factory);
        }

        /// <summary> 
        /// Generated version of <see cref="ChannelPropertiesExtensions.LoadRecordFromStore(ManuscriptPropertiesBase, IChannelItem, IConverter, IRecordFactory)"/> which only updates a
        /// single scalar.
        /// </summary> 
        /// <remarks>
        /// This method is intended to be generated from Roslyn code to improve performance over using reflection.
        /// </remarks>
        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            // A missing value and a stored null are treated the same way, and both fall to the
            // default branches.
            var __storeIndex = __store.GetPropertyObject(nameof(Index));

            if (__storeIndex != null)
            {
                if (__storeIndex is int storeIndex)
                {
                    Index = storeIndex;
                }
                else
                {
                    // Stored values may arrive as other numeric types, for example a JSON-loaded
                    // long 3, which the converter turns into int 3.
                    Index = __converter.ChangeType<int>(__storeIndex);
                }
            }
            else if (this is IPropertyDefault defaultable && defaultable.HasDefaultValue(nameof(Index)))
            {
                var defaultValue = defaultable.GetDefaultValue(nameof(Index));
                if (defaultValue is int number)
                {
                    Index = number;
                }
                else if (defaultValue != null)
                {
                    Index = __converter.ChangeType<int>(defaultValue);
                }
            }
            else
            {
                // int.MaxValue matches the attribute's declared default and sorts unindexed items
                // after all indexed ones.
                Index = int.MaxValue;
            }

            // Notify interested parties any promoted copy has completed...
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
