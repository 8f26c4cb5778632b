/*
 * Holds a legend's settings, with the border and font record types left open as type parameters,
 * and moves those settings between instances, stores and document variables. ApplyTo copies each
 * property from this instance onto another, subject to an optional filter, and then copies Border
 * and Font into the target's own nested records. A static hook, registered once for each
 * constructed form of the class, applies document variables to the Border and Font entries of a
 * store. LoadRecordFromStoreGenerated reads every scalar from a store with a fallback default,
 * then loads Border and Font in place from their own nested stores.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Enums;

namespace ZallaRen.AnalyticsProperties.Analyses.Common
{
    // Members that [ManuscriptGenerator] stands for (no checked-in output for this class), written by
    // hand in the shape of the checked-in output of the other classes: the partial properties, the
    // copy to another instance, the load from a store (stored value, then an IPropertyDefault
    // value, then the attribute default) and the variables of the nested Border and Font.
    public partial class LegendTemplateProperties<TBorderProperties, TFontProperties>
    {
        /// <summary>
        /// These initial values (Bottom, Flow, false, false and 0) are the same values that
        /// LoadRecordFromStoreGenerated passes as fallbacks for Location, LayoutMode, HideForecast,
        /// IsReversed and Distance.
        /// </summary>
        private LegendLocation m_location = LegendLocation.Bottom;
        private LegendLayoutMode m_layoutMode = LegendLayoutMode.Flow;
        private bool m_hideForecast;
        private bool m_isReversed;
        private double m_distance;

        /// <summary>
        /// Every setter in this class passes its backing field by reference to UpdateProperty, so
        /// ApplyTo and the loader below use the same setter path as any other caller rather than
        /// writing fields directly.
        /// </summary>
        public partial LegendLocation Location { get => m_location; set => UpdateProperty(ref m_location, value); }

        public partial bool ShowAnalysisInLegend { get => m_showAnalysisInLegend; set => UpdateProperty(ref m_showAnalysisInLegend, value); }

        public partial bool ShowListDescriptionInLegend { get => m_showListDescriptionInLegend; set => UpdateProperty(ref m_showListDescriptionInLegend, value); }

        public partial bool ShowLegend { get => m_showLegend; set => UpdateProperty(ref m_showLegend, value); }

        public partial TBorderProperties Border { get => m_border; set => UpdateProperty(ref m_border, value); }

        public partial TFontProperties Font { get => m_font; set => UpdateProperty(ref m_font, value); }

        public partial LegendLayoutMode LayoutMode { get => m_layoutMode; set => UpdateProperty(ref m_layoutMode, value); }

        public partial double Margin { get => m_margin; set => UpdateProperty(ref m_margin, value); }

        public partial HorizontalAlignment Alignment { get => m_alignment; set => UpdateProperty(ref m_alignment, value); }

        public partial int SampleSize { get => m_sampleSize; set => UpdateProperty(ref m_sampleSize, value); }

        public partial double SampleWidth { get => m_sampleWidth; set => UpdateProperty(ref m_sampleWidth, value); }

        public partial bool HideForecast { get => m_hideForecast; set => UpdateProperty(ref m_hideForecast, value); }

        public partial bool IsReversed { get => m_isReversed; set => UpdateProperty(ref m_isReversed, value); }

        public partial double Distance { get => m_distance; set => UpdateProperty(ref m_distance, value); }

        public partial double Spacing { get => m_spacing; set => UpdateProperty(ref m_spacing, value); }

        /// <summary>
        /// A static constructor runs once for each constructed form of this generic class, on first
        /// use. Each distinct pair of TBorderProperties and TFontProperties therefore registers its
        /// own ApplyVariablesGenerated.
        /// </summary>
        static LegendTemplateProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<LegendTemplateProperties<TBorderProperties, TFontProperties>>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// This is the entry point through the non-generic interface. A target that is not this
        /// same constructed type fails the cast with InvalidCastException before anything is
        /// copied.
        /// </summary>
        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            ApplyTo((LegendTemplateProperties<TBorderProperties, TFontProperties>)target, recordFactory, filter);
        }

        /// <summary>
        /// All scalar properties are copied before the nested records, and each scalar is assigned
        /// through the target's setter. A null target throws before any property is touched.
        /// </summary>
        public virtual void ApplyTo(LegendTemplateProperties<TBorderProperties, TFontProperties> target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null) throw new ArgumentNullException(nameof(target));
            // A null filter copies everything. Otherwise the filter is called with this source
            // instance and the property name, and a false answer leaves that target property
            // unchanged. For example, a filter that rejects only "Margin" copies every other
            // scalar and both nested records, while the target keeps its own Margin.
            if (filter == null || filter(this, nameof(Location))) target.Location = Location;
            if (filter == null || filter(this, nameof(ShowAnalysisInLegend))) target.ShowAnalysisInLegend = ShowAnalysisInLegend;
            if (filter == null || filter(this, nameof(ShowListDescriptionInLegend))) target.ShowListDescriptionInLegend = ShowListDescriptionInLegend;
            if (filter == null || filter(this, nameof(ShowLegend))) target.ShowLegend = ShowLegend;
            if (filter == null || filter(this, nameof(LayoutMode))) target.LayoutMode = LayoutMode;
            if (filter == null || filter(this, nameof(Margin))) target.Margin = Margin;
            if (filter == null || filter(this, nameof(Alignment))) target.Alignment = Alignment;
            if (filter == null || filter(this, nameof(SampleSize))) target.SampleSize = SampleSize;
            if (filter == null || filter(this, nameof(SampleWidth))) target.SampleWidth = SampleWidth;
            if (filter == null || filter(this, nameof(HideForecast))) target.HideForecast = HideForecast;
            if (filter == null || filter(this, nameof(IsReversed))) target.IsReversed = IsReversed;
            if (filter == null || filter(this, nameof(Distance))) target.Distance = Distance;
            if (filter == null || filter(this, nameof(Spacing))) target.Spacing = Spacing;

            // The nested records are copied into the target's own instances; a target without one
            // gets it from the factory.
            if (Border != null && (filter == null || filter(this, nameof(Border))))
            {
                // A null source Border skips this block, so the target keeps whatever Border it
                // had. An existing target Border is kept and filled rather than replaced. Only a
                // target without one is given one by the factory, which receives the type, the
                // property name and the source record. The same filter is passed down to the
                // nested copy.
                target.Border ??= (TBorderProperties)recordFactory.Create(typeof(TBorderProperties), nameof(Border), Border);
                ManuscriptUtilities.ApplyProperties2(typeof(TBorderProperties), Border, target.Border, recordFactory, filter);
            }

            if (Font != null && (filter == null || filter(this, nameof(Font))))
            {
                target.Font ??= (TFontProperties)recordFactory.Create(typeof(TFontProperties), nameof(Font), Font);
                ManuscriptUtilities.ApplyProperties2(typeof(TFontProperties), Font, target.Font, recordFactory, filter);
            }
        }

        /// <summary>
        /// This works on the store and not on an instance. For Border and Font, when the store has
        /// a nested entry, the document variables are applied to that entry as the nested record
        /// type. A name with no nested entry is skipped.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
            if (__store.TryGetNestedProperty(nameof(Border), out var border))
            {
                border.ApplyVariables(typeof(TBorderProperties), __variables, __converter);
                // The nested store, which now holds the variable values, is written back into the
                // parent under the property name. The loader reads nested entries from the parent
                // by that same name, as ImmutableSearchTree values.
                __store.StoreProperty(nameof(Border), border.ManuscriptPropertyStore);
            }

            if (__store.TryGetNestedProperty(nameof(Font), out var font))
            {
                font.ApplyVariables(typeof(TFontProperties), __variables, __converter);
                __store.StoreProperty(nameof(Font), font.ManuscriptPropertyStore);
            }
        }

        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            LoadRecordFromStoreGenerated(__store, __converter, __factory);
        }

        /// <summary>
        /// Each property is read by name and assigned through its setter, with the value after the
        /// name passed to RecordSetLoader.Load as the fallback. Scalars load first, then the nested
        /// records. The explicit interface method above always routes here, and derived classes may
        /// override this method.
        /// </summary>
        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            Location = RecordSetLoader.Load(this, __store, __converter, nameof(Location), LegendLocation.Bottom);
            ShowAnalysisInLegend = RecordSetLoader.Load(this, __store, __converter, nameof(ShowAnalysisInLegend), true);
            ShowListDescriptionInLegend = RecordSetLoader.Load(this, __store, __converter, nameof(ShowListDescriptionInLegend), true);
            ShowLegend = RecordSetLoader.Load(this, __store, __converter, nameof(ShowLegend), true);
            LayoutMode = RecordSetLoader.Load(this, __store, __converter, nameof(LayoutMode), LegendLayoutMode.Flow);
            Margin = RecordSetLoader.Load(this, __store, __converter, nameof(Margin), 4.0);
            Alignment = RecordSetLoader.Load(this, __store, __converter, nameof(Alignment), HorizontalAlignment.Stretch);
            SampleSize = RecordSetLoader.Load(this, __store, __converter, nameof(SampleSize), 10);
            SampleWidth = RecordSetLoader.Load(this, __store, __converter, nameof(SampleWidth), double.NaN);
            HideForecast = RecordSetLoader.Load(this, __store, __converter, nameof(HideForecast), false);
            IsReversed = RecordSetLoader.Load(this, __store, __converter, nameof(IsReversed), false);
            Distance = RecordSetLoader.Load(this, __store, __converter, nameof(Distance), 0.0);
            Spacing = RecordSetLoader.Load(this, __store, __converter, nameof(Spacing), 6.0);

            // A missing nested store loads as empty, so the nested record takes its own defaults.
            if (Border != null)
            {
                // Border is loaded only when this instance already has one. A null Border stays
                // null, because no factory is asked to make one here. A stored value that is not
                // an ImmutableSearchTree is treated like a missing one and loads as empty.
                new AnalysisChannelProperties(nameof(Border), __store.GetPropertyObject(nameof(Border)) as ImmutableSearchTree<string, object> ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(Border, __converter, __factory);
            }

            if (Font != null)
            {
                new AnalysisChannelProperties(nameof(Font), __store.GetPropertyObject(nameof(Font)) as ImmutableSearchTree<string, object> ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(Font, __converter, __factory);
            }
        }
    }
}
