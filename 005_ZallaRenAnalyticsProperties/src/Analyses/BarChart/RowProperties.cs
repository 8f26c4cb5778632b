/*
 * Describes one bar chart row as a channel item with a point in time and an index. ApplyTo copies
 * both properties under an optional filter. Loading from a store reads only PointInTime, so Index,
 * marked as a presentation property, is copied by ApplyTo but not loaded. The registered variable
 * step is empty because no property here is bound to a variable.
 */
namespace ZallaRen.AnalyticsProperties.Analyses.BarChart
{
    using System;
    using System.Collections.Generic;
    using Common;
    using ZallaRen.Common;
    using ZallaRen.Common.Entities;
    using ZallaRen.Common.Extensions;

    public class RowProperties : ChannelPropertiesBase, IOrderedChannelProperties, IChannelItem, IGeneratedApplyProperties<RowProperties>, IGeneratedLoadRecord
    {
        /// <summary>
        /// Starts as PointInTime.Empty rather than null, so a new row has a value before any load.
        /// </summary>
        PointInTime m_pointInTime = PointInTime.Empty;
        int m_index;

        static RowProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<RowProperties>(ApplyVariablesGenerated);
        }

        [ManuscriptProperty("Point in time", Default = "", PersistOnlyWhenOtherChanges = true)]
        public PointInTime PointInTime
        {
            get { return m_pointInTime; }
            set { UpdateProperty(ref m_pointInTime, value); }
        }

        [PresentationProperty]
        public int Index
        {
            get { return m_index; }
            set { UpdateProperty(ref m_index, value); }
        }

        /// <summary>
        /// The untyped target is cast before forwarding. A target of another type throws
        /// InvalidCastException, and a null target reaches ApplyTo's null check.
        /// </summary>
        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            ApplyTo((RowProperties)target, recordFactory, filter);
        }

        public virtual void ApplyTo(RowProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null) throw new ArgumentNullException(nameof(target));

            if (filter == null || filter(this, nameof(PointInTime)))
            {
                target.PointInTime = PointInTime;
            }
            if (filter == null || filter(this, nameof(Index)))
            {
                target.Index = Index;
            }
        }

        /// <summary>
        /// Has no body because RowProperties declares no source properties. RowsProperties still
        /// passes this type to each channel's ApplyVariables.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase store, IReadOnlyDictionary<string, DocumentVariable> variables, IConverter converter)
        {
        }

        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase store, IConverter converter, IRecordFactory factory)
        {
            LoadRecordFromStoreGenerated(store, converter, factory);
        }

        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase store, IConverter converter, IRecordFactory factory)
        {
            // Resolves PointInTime in this order: a stored object, then a default from
            // IPropertyDefault, then the fallback of an empty string.
            object pointInTime = store.GetPropertyObject(nameof(PointInTime));
            if (pointInTime != null)
            {
                // A stored PointInTime is used as it is, and any other stored object is converted.
                PointInTime = pointInTime as PointInTime ?? converter.ChangeType<PointInTime>(pointInTime);
            }
            else
            {
                var defaults = this as IPropertyDefault;
                if (defaults != null && defaults.HasDefaultValue(nameof(PointInTime)))
                {
                    object defaultValue = defaults.GetDefaultValue(nameof(PointInTime));
                    var defaultPointInTime = defaultValue as PointInTime;
                    // Unlike the grid line values, a null default here sets PointInTime to null
                    // instead of keeping the current value.
                    if (defaultPointInTime != null) PointInTime = defaultPointInTime;
                    else if (defaultValue != null) PointInTime = converter.ChangeType<PointInTime>(defaultValue);
                    else PointInTime = null;
                }
                else
                {
                    // Fallback converts the empty string, matching Default = "" on the property.
                    PointInTime = converter.ChangeType<PointInTime>("");
                }
            }

            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
