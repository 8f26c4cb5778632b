/*
 * Holds the settings of one table cell: column and row span, plus text alignment, margin, padding,
 * border thickness and border color, each of which is paired with a Use custom flag. It also holds
 * an ordered list of BlockProperties channels. ApplyTo copies these values onto another
 * TableCellProperties under an optional per-name filter. LoadRecordFromStoreGenerated reads them
 * from a ManuscriptPropertiesBase store and merges the store's channels into Channels by id.
 * ApplyVariablesGenerated, registered by the static constructor, applies document variables to a
 * store and its channels, and every property setter routes through UpdateProperty.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;


namespace ZallaRen.AnalyticsProperties.Analyses.Binder
{
    public partial class TableCellProperties : OrderedChannelPropertiesBase
    {
        /// <summary>
        /// Backing field for ColumnSpan; it stays 0 until set, which matches both the attribute
        /// Default and the loader's final fallback.
        /// </summary>
        private int m_columnSpan;

        [ManuscriptProperty("Column span", Default = 0)]
        public int ColumnSpan
        {
            get { return m_columnSpan; }
            // The setter passes the field by ref so UpdateProperty can write it; every property
            // below follows the same pattern.
            set { UpdateProperty(ref m_columnSpan, value); }
        }

        private int m_rowSpan;

        [ManuscriptProperty("Row span", Default = 0)]
        public int RowSpan
        {
            get { return m_rowSpan; }
            set { UpdateProperty(ref m_rowSpan, value); }
        }

        /// <summary>
        /// Each Use custom flag is stored, copied and loaded as its own property, separate from the
        /// value it sits beside, so setting TextAlignment alone leaves UseCustomTextAlignment
        /// unchanged.
        /// </summary>
        private bool m_useCustomTextAlignment;

        [ManuscriptProperty("Use custom text alignment", Default = false)]
        public bool UseCustomTextAlignment
        {
            get { return m_useCustomTextAlignment; }
            set { UpdateProperty(ref m_useCustomTextAlignment, value); }
        }

        private TextAlignment m_textAlignment;

        [ManuscriptProperty("Text alignment", Default = TextAlignment.Left)]
        public TextAlignment TextAlignment
        {
            get { return m_textAlignment; }
            set { UpdateProperty(ref m_textAlignment, value); }
        }

        private bool m_useCustomMargin;

        [ManuscriptProperty("Use custom margin", Default = false)]
        public bool UseCustomMargin
        {
            get { return m_useCustomMargin; }
            set { UpdateProperty(ref m_useCustomMargin, value); }
        }

        /// <summary>
        /// The attribute names no Default here. When loading finds neither a stored value nor an
        /// IPropertyDefault entry, Margin becomes whatever the converter's CreateType returns for
        /// Thickness.
        /// </summary>
        private Thickness m_margin;

        [ManuscriptProperty("Margin")]
        public Thickness Margin
        {
            get { return m_margin; }
            set { UpdateProperty(ref m_margin, value); }
        }

        private bool m_useCustomPadding;

        [ManuscriptProperty("Use custom padding", Default = false)]
        public bool UseCustomPadding
        {
            get { return m_useCustomPadding; }
            set { UpdateProperty(ref m_useCustomPadding, value); }
        }

        /// <summary>
        /// Padding and BorderThickness follow the same rule as Margin: there is no attribute
        /// default, and the last loader fallback is the converter's CreateType for Thickness.
        /// </summary>
        private Thickness m_padding;

        [ManuscriptProperty("Padding")]
        public Thickness Padding
        {
            get { return m_padding; }
            set { UpdateProperty(ref m_padding, value); }
        }

        private bool m_useCustomBorderThickness;

        [ManuscriptProperty("Use custom border thickness", Default = false)]
        public bool UseCustomBorderThickness
        {
            get { return m_useCustomBorderThickness; }
            set { UpdateProperty(ref m_useCustomBorderThickness, value); }
        }

        private Thickness m_borderThickness;

        [ManuscriptProperty("Border thickness")]
        public Thickness BorderThickness
        {
            get { return m_borderThickness; }
            set { UpdateProperty(ref m_borderThickness, value); }
        }

        private bool m_useCustomBorderColor;

        [ManuscriptProperty("Use custom border color", Default = false)]
        public bool UseCustomBorderColor
        {
            get { return m_useCustomBorderColor; }
            set { UpdateProperty(ref m_useCustomBorderColor, value); }
        }

        /// <summary>
        /// Starts as Colors.Black so a fresh instance agrees with the attribute Default "Black",
        /// which the loader converts through the converter when nothing else supplies a value.
        /// </summary>
        private Color m_borderColor = Colors.Black;

        [ManuscriptProperty("Border color", Default = "Black")]
        public Color BorderColor
        {
            get { return m_borderColor; }
            set { UpdateProperty(ref m_borderColor, value); }
        }
    }

    public partial class TableCellProperties
    {
        /// <summary>
        /// Runs once before the type is first used and registers ApplyVariablesGenerated with
        /// ManuscriptUtilities for TableCellProperties.
        /// </summary>
        static TableCellProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<TableCellProperties>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// Copies this cell's values onto target. The base class copies first, then each cell
        /// property and finally the channel list, each step gated by filter.
        /// </summary>
        public override void ApplyTo(
            OrderedChannelPropertiesBase target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            // A null target is rejected before anything runs, including the base copy.
            if (target == null) { throw new ArgumentNullException(nameof(target)); }

            // Base properties are copied first, so a target of another
            // OrderedChannelPropertiesBase subtype still receives them even though the
            // cell-specific steps below are skipped for it.
            base.ApplyTo(target, recordFactory, filter);

            var p = target as TableCellProperties;
            if (p == null) { return; }

            // With a null filter every property is copied. Otherwise filter is asked with this
            // source and the property name; for example, a filter returning true only for
            // "RowSpan" copies RowSpan and leaves ColumnSpan and every other property on the
            // target unchanged.
            if (filter == null || filter(this, "ColumnSpan")) { p.ColumnSpan = ColumnSpan; }
            if (filter == null || filter(this, "RowSpan")) { p.RowSpan = RowSpan; }
            if (filter == null || filter(this, "UseCustomTextAlignment")) { p.UseCustomTextAlignment = UseCustomTextAlignment; }
            if (filter == null || filter(this, "TextAlignment")) { p.TextAlignment = TextAlignment; }
            if (filter == null || filter(this, "UseCustomMargin")) { p.UseCustomMargin = UseCustomMargin; }
            if (filter == null || filter(this, "Margin")) { p.Margin = Margin; }
            if (filter == null || filter(this, "UseCustomPadding")) { p.UseCustomPadding = UseCustomPadding; }
            if (filter == null || filter(this, "Padding")) { p.Padding = Padding; }
            if (filter == null || filter(this, "UseCustomBorderThickness")) { p.UseCustomBorderThickness = UseCustomBorderThickness; }
            if (filter == null || filter(this, "BorderThickness")) { p.BorderThickness = BorderThickness; }
            if (filter == null || filter(this, "UseCustomBorderColor")) { p.UseCustomBorderColor = UseCustomBorderColor; }
            if (filter == null || filter(this, "BorderColor")) { p.BorderColor = BorderColor; }

            // Channels are gated by the same filter under the name "Channels". Both lists, the
            // record factory and the filter are then handed to ManuscriptUtilities.ForEachIndex.
            if (filter == null || filter(this, "Channels"))
            {
                var s = Channels;
                var e = p.Channels;

                // A null list is an ArgumentException rather than a skip. For this type both lists
                // come from the get-only Channels property, which is created with each instance.
                if (s == null) { throw new ArgumentException("Channel source list 'Channels' must not be null."); }
                if (e == null) { throw new ArgumentException("Channel target list 'Channels' must not be null."); }

                ManuscriptUtilities.ForEachIndex<BlockProperties>(s, e, recordFactory, filter);
            }
        }

        /// <summary>
        /// Applies document variables in two stages. First the OrderedChannelPropertiesBase set is
        /// applied against the store itself. Then the BlockProperties set is applied against each
        /// channel in the store's Channels, and each channel is written back with
        /// StoreChannelProperties right after its own variables. The foreach casts each element to
        /// AnalysisChannelProperties, so an element of another type raises InvalidCastException.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
        {
            ManuscriptUtilities.ApplyVariables(typeof(OrderedChannelPropertiesBase), __store, __variables, __converter);

            foreach (AnalysisChannelProperties channel in __store.Channels)
            {
                ((ManuscriptPropertiesBase)channel).ApplyVariables(typeof(BlockProperties), __variables, __converter);

                // Storing happens per channel and only after that channel's variables are applied,
                // so each write carries its updated values.
                __store.StoreChannelProperties(channel);
            }
        }

        /// <summary>
        /// Get-only and created with the instance, so it is never null.
        /// LoadRecordFromStoreGenerated adds to it, removes from it and sorts it in place rather
        /// than replacing it.
        /// </summary>
        [ManuscriptChannelsProperty]
        public ObservableCollection<BlockProperties> Channels { get; } = new ObservableCollection<BlockProperties>();
    }

    public partial class TableCellProperties
    {
        /// <summary>
        /// Loads every property from the store after the base class has loaded its own. A stored
        /// value of the exact type is assigned directly, and any other non-null stored value is
        /// converted through the converter. A missing value falls back to IPropertyDefault when
        /// this implements it and has a default, or else to the literal the attribute names. A
        /// default that exists but is null leaves the property as it was. Channels are then merged
        /// by id and sorted.
        /// </summary>
        protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
        {
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);

            {
                // Example: a stored boxed 2 is assigned directly, while a stored string "2" is not
                // an int and goes through ChangeType<int> on the converter.
                var __value = __store.GetPropertyObject("ColumnSpan");

                if (__value != null)
                {
                    if (__value is int) { var __typedValue = (int)__value; ColumnSpan = __typedValue; }
                    else { ColumnSpan = ZallaRen.Common.Extensions.ConverterExtensions.ChangeType<int>(__converter, __value); }
                }
                else
                {
                    // The pattern match binds __props only when this type implements
                    // IPropertyDefault. If it does not, or no default is registered for the name,
                    // the hard-coded 0 is used.
                    if (this is IPropertyDefault __props && __props.HasDefaultValue("ColumnSpan"))
                    {
                        var __value2 = __props.GetDefaultValue("ColumnSpan");
                        if (__value2 is int) { var __typedValue = (int)__value2; ColumnSpan = __typedValue; }
                        else if (__value2 != null) { ColumnSpan = ZallaRen.Common.Extensions.ConverterExtensions.ChangeType<int>(__converter, __value2); }
                    }
                    else { ColumnSpan = 0; }
                }
            }

            {
                var __value = __store.GetPropertyObject("RowSpan");

                if (__value != null)
                {
                    if (__value is int) { var __typedValue = (int)__value; RowSpan = __typedValue; }
                    else { RowSpan = ZallaRen.Common.Extensions.ConverterExtensions.ChangeType<int>(__converter, __value); }
                }
                else
                {
                    if (this is IPropertyDefault __props && __props.HasDefaultValue("RowSpan"))
                    {
                        var __value2 = __props.GetDefaultValue("RowSpan");
                        if (__value2 is int) { var __typedValue = (int)__value2; RowSpan = __typedValue; }
                        else if (__value2 != null) { RowSpan = ZallaRen.Common.Extensions.ConverterExtensions.ChangeType<int>(__converter, __value2); }
                    }
                    else { RowSpan = 0; }
                }
            }

            {
                var __value = __store.GetPropertyObject("UseCustomTextAlignment");

                if (__value != null)
                {
                    if (__value is bool) { var __typedValue = (bool)__value; UseCustomTextAlignment = __typedValue; }
                    else { UseCustomTextAlignment = ZallaRen.Common.Extensions.ConverterExtensions.ChangeType<bool>(__converter, __value); }
                }
                else
                {
                    if (this is IPropertyDefault __props && __props.HasDefaultValue("UseCustomTextAlignment"))
                    {
                        var __value2 = __props.GetDefaultValue("UseCustomTextAlignment");
                        if (__value2 is bool) { var __typedValue = (bool)__value2; UseCustomTextAlignment = __typedValue; }
                        else if (__value2 != null) { UseCustomTextAlignment = ZallaRen.Common.Extensions.ConverterExtensions.ChangeType<bool>(__converter, __value2); }
                    }
                    else { UseCustomTextAlignment = false; }
                }
            }

            {
                // A boxed TextAlignment is matched by type; any other non-null value is left to
                // the converter to turn into the enum.
                var __value = __store.GetPropertyObject("TextAlignment");

                if (__value != null)
                {
                    if (__value is TextAlignment) { var __typedValue = (TextAlignment)__value; TextAlignment = __typedValue; }
                    else { TextAlignment = ZallaRen.Common.Extensions.ConverterExtensions.ChangeType<TextAlignment>(__converter, __value); }
                }
                else
                {
                    if (this is IPropertyDefault __props && __props.HasDefaultValue("TextAlignment"))
                    {
                        var __value2 = __props.GetDefaultValue("TextAlignment");
                        if (__value2 is TextAlignment) { var __typedValue = (TextAlignment)__value2; TextAlignment = __typedValue; }
                        else if (__value2 != null) { TextAlignment = ZallaRen.Common.Extensions.ConverterExtensions.ChangeType<TextAlignment>(__converter, __value2); }
                    }
                    else { TextAlignment = TextAlignment.Left; }
                }
            }

            {
                var __value = __store.GetPropertyObject("UseCustomMargin");

                if (__value != null)
                {
                    if (__value is bool) { var __typedValue = (bool)__value; UseCustomMargin = __typedValue; }
                    else { UseCustomMargin = ZallaRen.Common.Extensions.ConverterExtensions.ChangeType<bool>(__converter, __value); }
                }
                else
                {
                    if (this is IPropertyDefault __props && __props.HasDefaultValue("UseCustomMargin"))
                    {
                        var __value2 = __props.GetDefaultValue("UseCustomMargin");
                        if (__value2 is bool) { var __typedValue = (bool)__value2; UseCustomMargin = __typedValue; }
                        else if (__value2 != null) { UseCustomMargin = ZallaRen.Common.Extensions.ConverterExtensions.ChangeType<bool>(__converter, __value2); }
                    }
                    else { UseCustomMargin = false; }
                }
            }

            {
                var __value = __store.GetPropertyObject("Margin");

                if (__value != null)
                {
                    if (__value is Thickness) { var __typedValue = (Thickness)__value; Margin = __typedValue; }
                    else { Margin = ZallaRen.Common.Extensions.ConverterExtensions.ChangeType<Thickness>(__converter, __value); }
                }
                else
                {
                    // With nothing stored and no default, Margin takes the converter's CreateType
                    // result for Thickness rather than a literal, because the attribute names no
                    // default.
                    if (this is IPropertyDefault __props && __props.HasDefaultValue("Margin"))
                    {
                        var __value2 = __props.GetDefaultValue("Margin");
                        if (__value2 is Thickness) { var __typedValue = (Thickness)__value2; Margin = __typedValue; }
                        else if (__value2 != null) { Margin = ZallaRen.Common.Extensions.ConverterExtensions.ChangeType<Thickness>(__converter, __value2); }
                    }
                    else { Margin = (Thickness)__converter.CreateType(typeof(Thickness)); }
                }
            }

            {
                var __value = __store.GetPropertyObject("UseCustomPadding");

                if (__value != null)
                {
                    if (__value is bool) { var __typedValue = (bool)__value; UseCustomPadding = __typedValue; }
                    else { UseCustomPadding = ZallaRen.Common.Extensions.ConverterExtensions.ChangeType<bool>(__converter, __value); }
                }
                else
                {
                    if (this is IPropertyDefault __props && __props.HasDefaultValue("UseCustomPadding"))
                    {
                        var __value2 = __props.GetDefaultValue("UseCustomPadding");
                        if (__value2 is bool) { var __typedValue = (bool)__value2; UseCustomPadding = __typedValue; }
                        else if (__value2 != null) { UseCustomPadding = ZallaRen.Common.Extensions.ConverterExtensions.ChangeType<bool>(__converter, __value2); }
                    }
                    else { UseCustomPadding = false; }
                }
            }

            {
                var __value = __store.GetPropertyObject("Padding");

                if (__value != null)
                {
                    if (__value is Thickness) { var __typedValue = (Thickness)__value; Padding = __typedValue; }
                    else { Padding = ZallaRen.Common.Extensions.ConverterExtensions.ChangeType<Thickness>(__converter, __value); }
                }
                else
                {
                    if (this is IPropertyDefault __props && __props.HasDefaultValue("Padding"))
                    {
                        var __value2 = __props.GetDefaultValue("Padding");
                        if (__value2 is Thickness) { var __typedValue = (Thickness)__value2; Padding = __typedValue; }
                        else if (__value2 != null) { Padding = ZallaRen.Common.Extensions.ConverterExtensions.ChangeType<Thickness>(__converter, __value2); }
                    }
                    else { Padding = (Thickness)__converter.CreateType(typeof(Thickness)); }
                }
            }

            {
                var __value = __store.GetPropertyObject("UseCustomBorderThickness");

                if (__value != null)
                {
                    if (__value is bool) { var __typedValue = (bool)__value; UseCustomBorderThickness = __typedValue; }
                    else { UseCustomBorderThickness = ZallaRen.Common.Extensions.ConverterExtensions.ChangeType<bool>(__converter, __value); }
                }
                else
                {
                    if (this is IPropertyDefault __props && __props.HasDefaultValue("UseCustomBorderThickness"))
                    {
                        var __value2 = __props.GetDefaultValue("UseCustomBorderThickness");
                        if (__value2 is bool) { var __typedValue = (bool)__value2; UseCustomBorderThickness = __typedValue; }
                        else if (__value2 != null) { UseCustomBorderThickness = ZallaRen.Common.Extensions.ConverterExtensions.ChangeType<bool>(__converter, __value2); }
                    }
                    else { UseCustomBorderThickness = false; }
                }
            }

            {
                var __value = __store.GetPropertyObject("BorderThickness");

                if (__value != null)
                {
                    if (__value is Thickness) { var __typedValue = (Thickness)__value; BorderThickness = __typedValue; }
                    else { BorderThickness = ZallaRen.Common.Extensions.ConverterExtensions.ChangeType<Thickness>(__converter, __value); }
                }
                else
                {
                    if (this is IPropertyDefault __props && __props.HasDefaultValue("BorderThickness"))
                    {
                        var __value2 = __props.GetDefaultValue("BorderThickness");
                        if (__value2 is Thickness) { var __typedValue = (Thickness)__value2; BorderThickness = __typedValue; }
                        else if (__value2 != null) { BorderThickness = ZallaRen.Common.Extensions.ConverterExtensions.ChangeType<Thickness>(__converter, __value2); }
                    }
                    else { BorderThickness = (Thickness)__converter.CreateType(typeof(Thickness)); }
                }
            }

            {
                var __value = __store.GetPropertyObject("UseCustomBorderColor");

                if (__value != null)
                {
                    if (__value is bool) { var __typedValue = (bool)__value; UseCustomBorderColor = __typedValue; }
                    else { UseCustomBorderColor = ZallaRen.Common.Extensions.ConverterExtensions.ChangeType<bool>(__converter, __value); }
                }
                else
                {
                    if (this is IPropertyDefault __props && __props.HasDefaultValue("UseCustomBorderColor"))
                    {
                        var __value2 = __props.GetDefaultValue("UseCustomBorderColor");
                        if (__value2 is bool) { var __typedValue = (bool)__value2; UseCustomBorderColor = __typedValue; }
                        else if (__value2 != null) { UseCustomBorderColor = ZallaRen.Common.Extensions.ConverterExtensions.ChangeType<bool>(__converter, __value2); }
                    }
                    else { UseCustomBorderColor = false; }
                }
            }

            {
                var __value = __store.GetPropertyObject("BorderColor");

                if (__value != null)
                {
                    if (__value is Color) { var __typedValue = (Color)__value; BorderColor = __typedValue; }
                    else { BorderColor = ZallaRen.Common.Extensions.ConverterExtensions.ChangeType<Color>(__converter, __value); }
                }
                else
                {
                    // The final fallback is the string "Black" run through the converter, unlike
                    // the field initializer, which uses Colors.Black directly.
                    if (this is IPropertyDefault __props && __props.HasDefaultValue("BorderColor"))
                    {
                        var __value2 = __props.GetDefaultValue("BorderColor");
                        if (__value2 is Color) { var __typedValue = (Color)__value2; BorderColor = __typedValue; }
                        else if (__value2 != null) { BorderColor = ZallaRen.Common.Extensions.ConverterExtensions.ChangeType<Color>(__converter, __value2); }
                    }
                    else { BorderColor = ZallaRen.Common.Extensions.ConverterExtensions.ChangeType<Color>(__converter, "Black"); }
                }
            }

            {
                // Merges the store's channels into Channels by id. Existing entries are reloaded
                // in place, missing ones are created through the factory, and entries absent from
                // the store are removed, each subject to the factory's ShouldAdd and ShouldDelete.
                var __list = Channels;
                if (__list != null)
                {
                    // Maps each existing entry's AnalysisChannelId to that entry. Entries with a
                    // null id are left out, so this merge never reloads or deletes them. When ids
                    // repeat, the last entry wins.
                    var __dictionary = new Dictionary<string, BlockProperties>();

                    foreach (var __item in __list)
                    {
                        var __id = __item.AnalysisChannelId;
                        if (__id != null)
                        {
                            __dictionary[__id] = __item;
                        }
                    }

                    // Walks the store's channels in store order; the foreach casts each one to
                    // AnalysisChannelProperties.
                    foreach (AnalysisChannelProperties __channel in __store.Channels)
                    {
                        var __id = __channel.Id;
                        // Example: existing ids A and B, store ids B and C. B is found and
                        // reloaded in place, C is created and appended, and A stays in the
                        // dictionary for the deletion pass.
                        if (__dictionary.TryGetValue(__id, out var __item) == false)
                        {
                            // New entries come from the factory, keyed by the channel id and the
                            // store channel. A null result skips that channel entirely.
                            var __blockProps = (BlockProperties)__factory.Create(typeof(BlockProperties), __id, __channel);
                            if (__blockProps != null)
                            {
                                ((ManuscriptPropertiesBase)__channel).LoadRecord(__blockProps, __converter, __factory);
                                // Because the id is set after LoadRecord, the new entry carries
                                // the store channel's id whatever the load wrote, and later loads
                                // can match it by that id.
                                __blockProps.AnalysisChannelId = __id;

                                // A null ShouldAdd means always add. Otherwise the factory may
                                // veto the loaded entry, which is then dropped.
                                if (__factory.ShouldAdd == null || __factory.ShouldAdd(__id, __blockProps))
                                {
                                    __list.Add(__blockProps);
                                }
                            }
                        }
                        else
                        {
                            ((ManuscriptPropertiesBase)__channel).LoadRecord(__item, __converter, __factory);
                            // Removing the matched id leaves only entries absent from the store
                            // for the deletion pass. It also means a second store channel with the
                            // same id finds no match and creates a new entry.
                            __dictionary.Remove(__id);
                        }
                    }

                    // Each leftover entry is removed from the list unless ShouldDelete exists and
                    // returns false for it.
                    foreach (var item in __dictionary.Values)
                    {
                        if (__factory.ShouldDelete == null || __factory.ShouldDelete(item))
                        {
                            __list.Remove(item);
                        }
                    }
                    // Sorting runs after all additions and removals, so entries appended at the
                    // end take their place in OrderedChannelSorter's order rather than store
                    // order.
                    OrderedChannelSorter.Sort(__list);
                }
            }

            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
