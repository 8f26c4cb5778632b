/*
 * Holds the settings of one sub-graph in a time chart on top of the base graph properties, and
 * copies them between instances or loads them from a manuscript property store. ApplyTo copies
 * each value through an optional filter and creates the nested axis label through the record
 * factory when the target lacks one. The static constructor registers ApplyVariablesGenerated,
 * which applies document variables to the base properties and to the nested axis label store.
 * LoadRecordFromStoreGenerated lets the base class load first, then resolves InputChannelId and
 * the axis label, and finally signals that setting properties is done.
 */
using System;
using System.Collections.Generic;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using System.Text.Json.Serialization;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
    public class TimeChartSubGraphProperties : TimeChartGraphProperties
    {
        /// <summary>
        /// Backing field for Series; Series is marked JsonIgnore, so this value is not written by
        /// JSON serialization.
        /// </summary>
        private Series m_series = default;
        private AxisValueLabelProperties m_axisLabel = default;

        public TimeChartSubGraphProperties(double defaultLineWidth, double defaultMarkerSize) : base(defaultLineWidth, defaultMarkerSize)
        {
        }
        [JsonConstructor]
        public TimeChartSubGraphProperties()
        {
        }

        [PresentationProperty]
        public int AutoSortOrder { get; set; }

        [JsonIgnore]
        public bool HasSeries => m_series != null;
        [PresentationProperty]
        [JsonIgnore]
        public Series Series
        {
            get
            {
                return m_series;
            }
            set
            {
                if (m_series != value)
                {
                    // True whenever the old or the new value is null, which is exactly when
                    // HasSeries can change: null to s raises both notifications, s1 to s2 raises
                    // only Series.
                    var wasNull = m_series == null || value == null;
                    m_series = value;
                    OnPropertyChanged(nameof(Series));
                    if (wasNull)
                    {
                        OnPropertyChanged(nameof(HasSeries));
                    }
                }
            }
        }

        [PresentationProperty]
        public string ListId { get; set; }

        [ManuscriptProperty(description: "Input channel id", Default = null)]
        public string InputChannelId { get; set; }

        [ManuscriptNestedProperty]
        public AxisValueLabelProperties AxisLabel
        {
            get => m_axisLabel;
            set
            {
                this.UpdateProperty(ref m_axisLabel, value, nameof(AxisLabel));
            }
        }

        static TimeChartSubGraphProperties()
        {
            // Runs once for the type before its first use, so variable application for this type
            // goes through ApplyVariablesGenerated.
            ManuscriptUtilities.RegisterApplyVariables<TimeChartSubGraphProperties>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// Base values are copied first; a null filter copies every property, otherwise the filter
        /// is asked with this instance and the property name.
        /// </summary>
        public override void ApplyTo(TimeChartGraphProperties target, IRecordFactory recordFactory, Func<object, string, bool>? filter = default)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }
            base.ApplyTo(target, recordFactory, filter);
            // A target that is only a TimeChartGraphProperties receives just the base values.
            if (target is not TimeChartSubGraphProperties propertyStore)
            {
                return;
            }
            if (filter == null || filter(this, "AutoSortOrder"))
            {
                propertyStore.AutoSortOrder = this.AutoSortOrder;
            }
            if (filter == null || filter(this, "Series"))
            {
                propertyStore.Series = this.Series;
            }
            if (filter == null || filter(this, "ListId"))
            {
                propertyStore.ListId = this.ListId;
            }
            if (filter == null || filter(this, "InputChannelId"))
            {
                propertyStore.InputChannelId = this.InputChannelId;
            }
            if (filter == null || filter(this, "AxisLabel"))
            {
                var __source = this.AxisLabel;
                // A null source AxisLabel throws only after the earlier properties have already
                // been copied, leaving the target partly updated.
                if (__source == null)
                {
                    throw new ArgumentException($"Nested property 'AxisLabel' in source must not be null.");
                }
                var __target = propertyStore.AxisLabel;
                if (__target == null)
                {
                    // The factory receives the source as context; if it returns null, a
                    // default-constructed AxisValueLabelProperties is used instead.
                    __target = (AxisValueLabelProperties?)recordFactory.Create(typeof(AxisValueLabelProperties), "AxisLabel", __source) ?? new();
                    propertyStore.AxisLabel = __target;
                }
                // Nested values are copied into the existing or newly created target object, so an
                // existing target AxisLabel is updated in place rather than replaced.
                ManuscriptUtilities.ApplyProperties2<AxisValueLabelProperties>(__source, __target, recordFactory, filter);
            }
        }
        /// <summary>
        /// Apply document variables to properties with variables.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, System.Collections.Generic.IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
            // Call code for base class
            ManuscriptUtilities.ApplyVariables(typeof(TimeChartGraphProperties), __store, __variables, __converter);
            // Only runs when the store has a nested AxisLabel entry; variables are applied inside
            // it and the resulting tree is written back under the same key.
            if (__store.TryGetNestedProperty("AxisLabel", out var __nestedStore))
            {
                __nestedStore.ApplyVariables(typeof(AxisValueLabelProperties), __variables, __converter);
                __store.StoreProperty(nameof(AxisLabel), (ImmutableSearchTree<string, object>)__nestedStore.ManuscriptPropertyStore);
            }
        }

        protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            // Call code for base class
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
            {
                // Resolution order: a stored string is used as is, any other non-null value is
                // converted, then a default from IPropertyDefault is tried the same way, and only
                // when all are missing does the value become null.
                var __value = __store.GetPropertyObject(nameof(InputChannelId));
                if (__value != null && __value is string __stringValue)
                {
                    InputChannelId = __stringValue;
                }
                else if (__value != null)
                {
                    InputChannelId = __converter.ChangeType<string>(__value);
                }
                else if (this is IPropertyDefault defaultable && defaultable.HasDefaultValue(nameof(InputChannelId)) && defaultable.GetDefaultValue(nameof(InputChannelId)) is var __defaultValue && __defaultValue != null && __defaultValue is string __defaultStringValue)
                {
                    InputChannelId = __defaultStringValue;
                }
                else if (this is IPropertyDefault defaultable2 && defaultable2.HasDefaultValue(nameof(InputChannelId)) && defaultable2.GetDefaultValue(nameof(InputChannelId)) is var __defaultValue2 && __defaultValue2 != null)
                {
                    InputChannelId = __converter.ChangeType<string>(__defaultValue2);
                }
                else
                {
                    InputChannelId = null;
                }
            }
            {
                // A missing entry or one that is not a search tree yields null here and falls back
                // to the empty tree below.
                var __unknown = __store.GetPropertyObject("AxisLabel");
                var __value = __unknown as ImmutableSearchTree<string, object>;
                // An existing AxisLabel object is loaded in place, keeping its identity.
                if (AxisLabel is AxisValueLabelProperties __store2)
                {
                    ((ManuscriptPropertiesBase)new AnalysisChannelProperties(nameof(AxisLabel), __value ?? ImmutableSearchTree<string, object>.Empty)).LoadRecord<AxisValueLabelProperties>(__store2, __converter, __factory);
                }
                else
                {
                    var __store3 = new AnalysisChannelProperties(nameof(AxisLabel), __value ?? ImmutableSearchTree<string, object>.Empty);
                    // With no existing AxisLabel the factory creates one; if it returns null,
                    // AxisLabel stays null and nothing is loaded.
                    __store2 = (AxisValueLabelProperties?)__factory.Create(typeof(AxisValueLabelProperties), nameof(AxisLabel), __store3);
                    if (__store2 != null)
                    {
                        ((ManuscriptPropertiesBase)__store3).LoadRecord<AxisValueLabelProperties>(__store2, __converter, __factory);
                        AxisLabel = __store2;
                    }
                }
            }
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
