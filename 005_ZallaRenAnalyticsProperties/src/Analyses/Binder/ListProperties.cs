/*
 * Holds the settings of a list block: marker style, start index, marker offset, margin and padding
 * with their "use custom" flags, a nested font record and a collection of list-item channel
 * records. LoadRecordFromStoreGenerated fills these from a property store. Each value falls back
 * to an IPropertyDefault default, then a fixed value. The channels are then reconciled by id.
 * ApplyTo copies the values onto another ListProperties, gated per property name by an optional
 * filter. The static constructor registers ApplyVariablesGenerated, which writes variable-applied
 * values for the block, each channel and the nested font back into the store.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.Binder
{
    public class ListProperties : BlockProperties
    {
        /// <summary>
        /// Tags the record as a list block; BlockType itself lives on the base BlockProperties.
        /// </summary>
        public ListProperties()
        {
            this.BlockType = BlockType.List;
        }

        /// <summary>
        /// Default marker style for the list.
        /// </summary>
        [ManuscriptProperty("Marker style", Default = TextMarkerStyle.None)]
        public TextMarkerStyle MarkerStyle
        {
            get { return m_markerStyle; }
            // Every setter passes through UpdateProperty with its nameof string. These are the
            // same key strings that the loader reads from the store and that ApplyTo hands to the
            // filter, so renaming a property changes its store key.
            set { this.UpdateProperty(ref m_markerStyle, value, nameof(MarkerStyle)); }
        }

        /// <summary>
        /// Start number index.
        /// </summary>
        [ManuscriptProperty("Start index", Default = 1)]
        public int StartIndex
        {
            get { return m_startIndex; }
            set { this.UpdateProperty(ref m_startIndex, value, nameof(StartIndex)); }
        }

        /// <summary>
        /// Whether to use a custom marker offset.
        /// </summary>
        [ManuscriptProperty("Use custom marker offset", Default = false)]
        public bool UseCustomMarkerOffset
        {
            get { return m_useCustomMarkerOffset; }
            set { this.UpdateProperty(ref m_useCustomMarkerOffset, value, nameof(UseCustomMarkerOffset)); }
        }

        /// <summary>
        /// Marker offset value.
        /// </summary>
        [ManuscriptProperty("Marker offset")]
        public double MarkerOffset
        {
            // The attribute gives no Default here, so when nothing is stored the loader falls back
            // to whatever the converter creates for double rather than a literal.
            get { return m_markerOffset; }
            set { this.UpdateProperty(ref m_markerOffset, value, nameof(MarkerOffset)); }
        }

        /// <summary>
        /// Whether to use a custom margin.
        /// </summary>
        [ManuscriptProperty("Use custom margin", Default = false)]
        public bool UseCustomMargin
        {
            get { return m_useCustomMargin; }
            set { this.UpdateProperty(ref m_useCustomMargin, value, nameof(UseCustomMargin)); }
        }

        /// <summary>
        /// Margin.
        /// </summary>
        [ManuscriptProperty("Margin")]
        public Thickness Margin
        {
            // Like MarkerOffset, Margin has no attribute Default, and its last-resort value is a
            // Thickness built by the converter.
            get { return m_margin; }
            set { this.UpdateProperty(ref m_margin, value, nameof(Margin)); }
        }

        /// <summary>
        /// Whether to use a custom padding.
        /// </summary>
        [ManuscriptProperty("Use custom padding", Default = false)]
        public bool UseCustomPadding
        {
            get { return m_useCustomPadding; }
            set { this.UpdateProperty(ref m_useCustomPadding, value, nameof(UseCustomPadding)); }
        }

        /// <summary>
        /// Padding.
        /// </summary>
        [ManuscriptProperty("Padding")]
        public Thickness Padding
        {
            get { return m_padding; }
            set { this.UpdateProperty(ref m_padding, value, nameof(Padding)); }
        }

        /// <summary>
        /// List item channel collection property.
        /// </summary>
        [ManuscriptChannelsProperty()]
        public ObservableCollection<ListItemProperties> Channels { get; } = 
            new ObservableCollection<ListItemProperties>();
        
        /// <summary>
        /// Default font properties for list.
        /// </summary>
        [ManuscriptNestedProperty()]
        public FontProperties Font { get; } = new FontProperties();
        
        /// <summary>
        /// Works on the store rather than an instance. Variables are applied first with the
        /// BlockProperties type, then to each stored channel with the ListItemProperties type, then
        /// to the nested Font store with the FontProperties type. After each step the result is
        /// written back into the store.
        /// </summary>
        private static void ApplyVariablesGenerated(ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __store, System.Collections.Generic.IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
        {
            ManuscriptUtilities.ApplyVariables(typeof(ZallaRen.AnalyticsProperties.Analyses.Binder.BlockProperties), __store, __variables, __converter);
            foreach (var x in __store.Channels)
            {
                x.ApplyVariables(typeof(ZallaRen.AnalyticsProperties.Analyses.Binder.ListItemProperties), __variables, __converter);
                // Without this call the variable-applied channel would not replace the stored one.
                __store.StoreChannelProperties(x);
            }

            // If the store has no nested "Font" entry, font variables are skipped entirely.
            if (__store.TryGetNestedProperty("Font", out var xs))
            {
                xs.ApplyVariables(typeof(ZallaRen.AnalyticsProperties.Analyses.Binder.FontProperties), __variables, __converter);
                // The explicit cast throws InvalidCastException if the nested store is not an
                // ImmutableSearchTree<string, object>.
                __store.StoreProperty("Font", (ZallaRen.Common.Collections.ImmutableSearchTree<string, object>)xs.ManuscriptPropertyStore);
            }

        }

        /// <summary>
        /// The base runs first, so block-level values are set before the list-specific ones. Each
        /// property then follows the same order: a stored value is used as is when it already has
        /// the target type, otherwise it goes through ChangeType. Failing that, an IPropertyDefault
        /// default is used when this instance implements it and has one. Failing that, a fixed
        /// fallback matching the attribute Default applies. The method ends by calling
        /// DoneSettingPropertiesFromSet when the instance implements IManuscriptPropertiesState.
        /// </summary>
        protected override void LoadRecordFromStoreGenerated(ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, ZallaRen.AnalyticsProperties.IRecordFactory __factory)
        {
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
            {
                var x = __store.GetPropertyObject("MarkerStyle");
                if (x != null)
                {
                    // A stored enum value is taken directly; anything else, such as a string, is
                    // handed to the converter, which decides whether it maps to a TextMarkerStyle.
                    if (x is System.Windows.TextMarkerStyle y) MarkerStyle = y;
                    else MarkerStyle = __converter.ChangeType<System.Windows.TextMarkerStyle>(x);
                }
                else if (this is ZallaRen.AnalyticsProperties.IPropertyDefault xd && xd.HasDefaultValue("MarkerStyle"))
                {
                    var d = xd.GetDefaultValue("MarkerStyle");
                    if (d is System.Windows.TextMarkerStyle dx) MarkerStyle = dx;
                    else if (d != null) MarkerStyle = __converter.ChangeType<System.Windows.TextMarkerStyle>(d);
                }
                else MarkerStyle = System.Windows.TextMarkerStyle.None;
            }

            {
                var x = __store.GetPropertyObject("StartIndex");
                if (x != null)
                {
                    // For example, a stored string "3" is not an int, so it takes the
                    // ChangeType<int> path; a boxed 3 is assigned directly.
                    if (x is int y) StartIndex = y;
                    else StartIndex = __converter.ChangeType<int>(x);
                }
                else if (this is ZallaRen.AnalyticsProperties.IPropertyDefault xd && xd.HasDefaultValue("StartIndex"))
                {
                    var d = xd.GetDefaultValue("StartIndex");
                    if (d is int dx) StartIndex = dx;
                    else if (d != null) StartIndex = __converter.ChangeType<int>(d);
                }
                else StartIndex = 1;
            }

            {
                var x = __store.GetPropertyObject("UseCustomMarkerOffset");
                if (x != null)
                {
                    if (x is bool y) UseCustomMarkerOffset = y;
                    else UseCustomMarkerOffset = __converter.ChangeType<bool>(x);
                }
                else if (this is ZallaRen.AnalyticsProperties.IPropertyDefault xd && xd.HasDefaultValue("UseCustomMarkerOffset"))
                {
                    var d = xd.GetDefaultValue("UseCustomMarkerOffset");
                    if (d is bool dx) UseCustomMarkerOffset = dx;
                    else if (d != null) UseCustomMarkerOffset = __converter.ChangeType<bool>(d);
                }
                else UseCustomMarkerOffset = false;
            }

            {
                // The last-resort value is an unboxing cast of
                // converter.CreateType(typeof(double)), which throws if the converter returns null
                // or anything other than a boxed double.
                var x = __store.GetPropertyObject("MarkerOffset");
                if (x != null)
                {
                    if (x is double y) MarkerOffset = y;
                    else MarkerOffset = __converter.ChangeType<double>(x);
                }
                else if (this is ZallaRen.AnalyticsProperties.IPropertyDefault xd && xd.HasDefaultValue("MarkerOffset"))
                {
                    var d = xd.GetDefaultValue("MarkerOffset");
                    if (d is double dx) MarkerOffset = dx;
                    else if (d != null) MarkerOffset = __converter.ChangeType<double>(d);
                }
                else MarkerOffset = (double)__converter.CreateType(typeof(double));
            }

            {
                var x = __store.GetPropertyObject("UseCustomMargin");
                if (x != null)
                {
                    if (x is bool y) UseCustomMargin = y;
                    else UseCustomMargin = __converter.ChangeType<bool>(x);
                }
                else if (this is ZallaRen.AnalyticsProperties.IPropertyDefault xd && xd.HasDefaultValue("UseCustomMargin"))
                {
                    var d = xd.GetDefaultValue("UseCustomMargin");
                    if (d is bool dx) UseCustomMargin = dx;
                    else if (d != null) UseCustomMargin = __converter.ChangeType<bool>(d);
                }
                else UseCustomMargin = false;
            }

            {
                // The same three-step fallback applies to a Thickness. The final unboxing cast
                // requires CreateType to return a boxed Thickness.
                var x = __store.GetPropertyObject("Margin");
                if (x != null)
                {
                    if (x is System.Windows.Thickness y) Margin = y;
                    else Margin = __converter.ChangeType<System.Windows.Thickness>(x);
                }
                else if (this is ZallaRen.AnalyticsProperties.IPropertyDefault xd && xd.HasDefaultValue("Margin"))
                {
                    var d = xd.GetDefaultValue("Margin");
                    if (d is System.Windows.Thickness dx) Margin = dx;
                    else if (d != null) Margin = __converter.ChangeType<System.Windows.Thickness>(d);
                }
                else Margin = (System.Windows.Thickness)__converter.CreateType(typeof(System.Windows.Thickness));
            }

            {
                var x = __store.GetPropertyObject("UseCustomPadding");
                if (x != null)
                {
                    if (x is bool y) UseCustomPadding = y;
                    else UseCustomPadding = __converter.ChangeType<bool>(x);
                }
                else if (this is ZallaRen.AnalyticsProperties.IPropertyDefault xd && xd.HasDefaultValue("UseCustomPadding"))
                {
                    var d = xd.GetDefaultValue("UseCustomPadding");
                    if (d is bool dx) UseCustomPadding = dx;
                    else if (d != null) UseCustomPadding = __converter.ChangeType<bool>(d);
                }
                else UseCustomPadding = false;
            }

            {
                // Padding mirrors Margin exactly, including the converter-created Thickness
                // fallback.
                var x = __store.GetPropertyObject("Padding");
                if (x != null)
                {
                    if (x is System.Windows.Thickness y) Padding = y;
                    else Padding = __converter.ChangeType<System.Windows.Thickness>(x);
                }
                else if (this is ZallaRen.AnalyticsProperties.IPropertyDefault xd && xd.HasDefaultValue("Padding"))
                {
                    var d = xd.GetDefaultValue("Padding");
                    if (d is System.Windows.Thickness dx) Padding = dx;
                    else if (d != null) Padding = __converter.ChangeType<System.Windows.Thickness>(d);
                }
                else Padding = (System.Windows.Thickness)__converter.CreateType(typeof(System.Windows.Thickness));
            }

            {
                // The as cast turns a missing or differently typed entry into null. An empty tree
                // is then used, so Font is still loaded from an empty record instead of being left
                // untouched.
                var x = (__store.GetPropertyObject("Font") as ZallaRen.Common.Collections.ImmutableSearchTree<string, object>);
                var y = Font;
                if (y != null)
                {
                    // The tree is wrapped as a channel named "Font" and loaded into the existing
                    // Font instance, because the property has no setter to replace it.
                    new ZallaRen.AnalyticsProperties.AnalysisChannelProperties("Font", x ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty).LoadRecord(y, __converter, __factory);
                }
            }

            {
                // Channels are matched to stored channels by id. Existing items are indexed by
                // AnalysisChannelId; items with a null id are not indexed, so they are never
                // updated or removed here. If two items share an id, the later one wins the slot
                // and the earlier one is left alone. For example, existing {a, b} and stored {b,
                // c}: b is reloaded in place, c is created and added, and a is left over for
                // deletion.
                var y = Channels;
                if (y != null)
                {
                    var xx = new System.Collections.Generic.Dictionary<string, ZallaRen.AnalyticsProperties.Analyses.Binder.ListItemProperties>();
                    foreach (var yx in y)
                    {
                        var xi = yx.AnalysisChannelId;
                        if (xi != null)
                            xx[xi] = yx;
                    }

                    foreach (var x in __store.Channels)
                    {
                        var xi = x.Id;
                        // Removing the id after a match means a second stored channel with the
                        // same id finds no entry and gets a freshly created item.
                        if (xx.TryGetValue(xi, out var yi))
                        {
                            x.LoadRecord(yi, __converter, __factory);
                            xx.Remove(xi);
                        }
                        else
                        {
                            // The factory receives the type, the id and the stored channel. A null
                            // result skips that channel, while a result of another type makes the
                            // cast throw.
                            var yi1 = (ZallaRen.AnalyticsProperties.Analyses.Binder.ListItemProperties)__factory.Create(typeof(ZallaRen.AnalyticsProperties.Analyses.Binder.ListItemProperties), xi, x);
                            if (yi1 != null)
                            {
                                x.LoadRecord(yi1, __converter, __factory);
                                // The id is set after loading, so the new item carries the stored
                                // id and is matched in place on the next load.
                                yi1.AnalysisChannelId = xi;
                                // A null ShouldAdd means every created item is added; otherwise
                                // the predicate may veto it, and the item is then loaded but
                                // discarded.
                                if (__factory.ShouldAdd == null || __factory.ShouldAdd(xi, yi1))
                                    y.Add(yi1);
                            }
                        }
                    }

                    // What remains in the map are items with no stored counterpart. They are
                    // removed unless ShouldDelete exists and returns false.
                    foreach (var x in xx.Values)
                    {
                        if (__factory.ShouldDelete == null || __factory.ShouldDelete(x))
                            y.Remove(x);
                    }
                    
                    // Sorting comes last because new items were appended at the end and removals
                    // may leave gaps in the order.
                    OrderedChannelSorter.Sort(y);
                }
            }

            {
                (this as ZallaRen.AnalyticsProperties.IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
            }
        }

        /// <summary>
        /// Runs once before the type is first used, so the variable-applying routine is registered
        /// before any ListProperties instance exists.
        /// </summary>
        static ListProperties()
        {
            ZallaRen.AnalyticsProperties.ManuscriptUtilities.RegisterApplyVariables<ZallaRen.AnalyticsProperties.Analyses.Binder.ListProperties>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// A null target throws before anything is copied. The base part is copied first. A target
        /// that is not a ListProperties receives only that base part. A null filter copies every
        /// property; otherwise the filter is asked with this instance and the property name.
        /// </summary>
        public override void ApplyTo(ZallaRen.AnalyticsProperties.OrderedChannelPropertiesBase target, ZallaRen.AnalyticsProperties.IRecordFactory recordFactory, System.Func<object, string, bool> filter = null)
        {
            if (target == null)
                throw new System.ArgumentNullException(nameof(target));

            base.ApplyTo(target, recordFactory, filter);

            var x = target as ListProperties;
            if (x == null)
                return;

            if (filter == null || filter(this, "MarkerStyle"))
                x.MarkerStyle = this.MarkerStyle;

            if (filter == null || filter(this, "StartIndex"))
                x.StartIndex = this.StartIndex;

            if (filter == null || filter(this, "UseCustomMarkerOffset"))
                x.UseCustomMarkerOffset = this.UseCustomMarkerOffset;

            if (filter == null || filter(this, "MarkerOffset"))
                x.MarkerOffset = this.MarkerOffset;

            if (filter == null || filter(this, "UseCustomMargin"))
                x.UseCustomMargin = this.UseCustomMargin;

            if (filter == null || filter(this, "Margin"))
                x.Margin = this.Margin;

            if (filter == null || filter(this, "UseCustomPadding"))
                x.UseCustomPadding = this.UseCustomPadding;

            if (filter == null || filter(this, "Padding"))
                x.Padding = this.Padding;

            // Font and Channels have no setters, so they are merged into the target's existing
            // objects, and the same filter is passed down to the nested copy.
            if (filter == null || filter(this, "Font"))
            {
                var xi = this.Font;
                if (xi == null)
                    throw new System.ArgumentException("Nested property 'Font' in source must not be null.");
                var xi1 = x.Font;
                if (xi1 == null)
                    throw new System.ArgumentException("Nested target property 'Font' must not be null because it does not have a setter.");
                ZallaRen.AnalyticsProperties.ManuscriptUtilities.ApplyProperties2(xi, xi1, recordFactory, filter);
            }

            if (filter == null || filter(this, "Channels"))
            {
                var xi = this.Channels;
                var xi1 = x.Channels;
                // A null channel list on either side throws ArgumentException before ForEachIndex
                // runs.
                if (xi == null)
                    throw new System.ArgumentException("Channel source list 'Channels' must not be null.");
                if (xi1 == null)
                    throw new System.ArgumentException("Channel target list 'Channels' must not be null.");
                // The channel lists are handed to ForEachIndex with ListItemProperties as the item
                // type, along with the record factory and the filter.
                ZallaRen.AnalyticsProperties.ManuscriptUtilities.ForEachIndex<ListItemProperties>(xi, xi1, recordFactory, filter);
            }

        }

        /// Marker style
        private TextMarkerStyle m_markerStyle;

        /// Start index
        private int m_startIndex = 1;

        /// Whether to use a custom marker offset
        private bool m_useCustomMarkerOffset;

        /// Marker offset
        private double m_markerOffset;

        /// Whether to use a custom margin
        private bool m_useCustomMargin;

        /// Margin
        private Thickness m_margin;

        /// Whether to use a custom padding
        private bool m_useCustomPadding;

        /// Padding
        private Thickness m_padding;
	}
}
