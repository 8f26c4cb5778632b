/*
 * Holds the settings of one paragraph block: a style name, alignment, margin, padding and border
 * values, a nested font and a collection of inline channels. Five of the layout values (alignment,
 * margin, padding, border thickness, border color) each have a matching "use custom" flag. ApplyTo
 * copies these values onto another paragraph object, one property name at a time through an
 * optional filter, and passes the font and channel list down to shared helpers.
 * LoadRecordFromStoreGenerated reads the values back from a property store and falls back to
 * defaults where the store has none. It then reconciles the channel collection by channel id and
 * sorts it. A static constructor registers a variable hook that rewrites the store's block,
 * channel and font entries in place.
 */
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;

namespace ZallaRen.AnalyticsProperties.Analyses.Binder
{
    public class ParagraphProperties : BlockProperties
    {
        /// <summary>
        /// Read-only, so ApplyTo and loading fill the existing FontProperties instance rather than
        /// replacing it; a null here makes ApplyTo throw.
        /// </summary>
        [ManuscriptNestedProperty]
        public FontProperties Font { get; } = new FontProperties();

        /// <summary>
        /// Inline references.
        /// </summary>
        [ManuscriptChannelsProperty]
        public ObservableCollection<InlineProperties> Channels { get; } = new ObservableCollection<InlineProperties>();

        private string m_styleName;

        private bool m_useCustomTextAlignment;

        private TextAlignment m_textAlignment;

        private bool m_useCustomMargin;

        private Thickness m_margin;

        private bool m_useCustomPadding;

        private Thickness m_padding;

        private bool m_useCustomBorderThickness;

        private Thickness m_borderThickness;

        private bool m_useCustomBorderColor;

        /// <summary>
        /// Starts as Black, which matches the declared default "Black" and the fallback used when
        /// loading.
        /// </summary>
        private Color m_borderColor = Colors.Black;

        /// <summary>
        /// Runs once per type before its first use, so the variable hook is registered before any
        /// instance exists.
        /// </summary>
        static ParagraphProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<ParagraphProperties>(ApplyVariablesGenerated);
        }

        public ParagraphProperties()
        {
            // Marks the inherited block type, so code that only sees the base class can tell this
            // block is a paragraph.
            BlockType = BlockType.Paragraph;
        }

        [ManuscriptProperty("Style name", Default = null)]
        public string StyleName
        {
            get { return m_styleName; }
            set { UpdateProperty(ref m_styleName, value, nameof(StyleName)); }
        }

        [ManuscriptProperty("Use custom text alignment", Default = false)]
        public bool UseCustomTextAlignment
        {
            get { return m_useCustomTextAlignment; }
            set { UpdateProperty(ref m_useCustomTextAlignment, value, nameof(UseCustomTextAlignment)); }
        }

        [ManuscriptProperty("Text alignment", Default = TextAlignment.Left)]
        public TextAlignment TextAlignment
        {
            get { return m_textAlignment; }
            set { UpdateProperty(ref m_textAlignment, value, nameof(TextAlignment)); }
        }

        [ManuscriptProperty("Use custom margin", Default = false)]
        public bool UseCustomMargin
        {
            get { return m_useCustomMargin; }
            set { UpdateProperty(ref m_useCustomMargin, value, nameof(UseCustomMargin)); }
        }

        /// <summary>
        /// Margin, Padding and BorderThickness declare no Default, so loading falls back to
        /// converter.CreateType(typeof(Thickness)) for them.
        /// </summary>
        [ManuscriptProperty("Margin")]
        public Thickness Margin
        {
            get { return m_margin; }
            set { UpdateProperty(ref m_margin, value, nameof(Margin)); }
        }

        [ManuscriptProperty("Use custom padding", Default = false)]
        public bool UseCustomPadding
        {
            get { return m_useCustomPadding; }
            set { UpdateProperty(ref m_useCustomPadding, value, nameof(UseCustomPadding)); }
        }

        [ManuscriptProperty("Padding")]
        public Thickness Padding
        {
            get { return m_padding; }
            set { UpdateProperty(ref m_padding, value, nameof(Padding)); }
        }

        [ManuscriptProperty("Use custom border thickness", Default = false)]
        public bool UseCustomBorderThickness
        {
            get { return m_useCustomBorderThickness; }
            set { UpdateProperty(ref m_useCustomBorderThickness, value, nameof(UseCustomBorderThickness)); }
        }

        [ManuscriptProperty("Border thickness")]
        public Thickness BorderThickness
        {
            get { return m_borderThickness; }
            set { UpdateProperty(ref m_borderThickness, value, nameof(BorderThickness)); }
        }

        [ManuscriptProperty("Use custom border color", Default = false)]
        public bool UseCustomBorderColor
        {
            get { return m_useCustomBorderColor; }
            set { UpdateProperty(ref m_useCustomBorderColor, value, nameof(UseCustomBorderColor)); }
        }

        [ManuscriptProperty("Border color", Default = "Black")]
        public Color BorderColor
        {
            get { return m_borderColor; }
            set { UpdateProperty(ref m_borderColor, value, nameof(BorderColor)); }
        }

        /// <summary>
        /// The base call runs first and copies the inherited block values. If the target is not a
        /// ParagraphProperties, only those inherited values are copied and the method returns
        /// early. Each property below is copied only if ShouldApply accepts its name, so a null
        /// filter copies all of them.
        /// </summary>
        public override void ApplyTo(OrderedChannelPropertiesBase target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            base.ApplyTo(target, recordFactory, filter);

            ParagraphProperties paragraph = target as ParagraphProperties;
            if (paragraph == null)
            {
                return;
            }

            if (ShouldApply(filter, nameof(StyleName)))
            {
                paragraph.StyleName = StyleName;
            }
            if (ShouldApply(filter, nameof(UseCustomTextAlignment)))
            {
                paragraph.UseCustomTextAlignment = UseCustomTextAlignment;
            }
            if (ShouldApply(filter, nameof(TextAlignment)))
            {
                paragraph.TextAlignment = TextAlignment;
            }
            if (ShouldApply(filter, nameof(UseCustomMargin)))
            {
                paragraph.UseCustomMargin = UseCustomMargin;
            }
            if (ShouldApply(filter, nameof(Margin)))
            {
                paragraph.Margin = Margin;
            }
            if (ShouldApply(filter, nameof(UseCustomPadding)))
            {
                paragraph.UseCustomPadding = UseCustomPadding;
            }
            if (ShouldApply(filter, nameof(Padding)))
            {
                paragraph.Padding = Padding;
            }
            if (ShouldApply(filter, nameof(UseCustomBorderThickness)))
            {
                paragraph.UseCustomBorderThickness = UseCustomBorderThickness;
            }
            if (ShouldApply(filter, nameof(BorderThickness)))
            {
                paragraph.BorderThickness = BorderThickness;
            }
            if (ShouldApply(filter, nameof(UseCustomBorderColor)))
            {
                paragraph.UseCustomBorderColor = UseCustomBorderColor;
            }
            if (ShouldApply(filter, nameof(BorderColor)))
            {
                paragraph.BorderColor = BorderColor;
            }
            // The font is merged into the target's existing instance by ApplyProperties2 with the
            // same factory and filter. A null font on either side throws instead of being skipped.
            if (ShouldApply(filter, nameof(Font)))
            {
                FontProperties sourceFont = Font;
                if (sourceFont == null)
                {
                    throw new ArgumentException("Nested property 'Font' in source must not be null.");
                }
                FontProperties targetFont = paragraph.Font;
                if (targetFont == null)
                {
                    throw new ArgumentException("Nested target property 'Font' must not be null because it does not have a setter.");
                }
                ManuscriptUtilities.ApplyProperties2<FontProperties>(sourceFont, targetFont, recordFactory, filter);
            }
            // Both channel lists must exist. ForEachIndex receives them together with the factory
            // and filter.
            if (ShouldApply(filter, nameof(Channels)))
            {
                ObservableCollection<InlineProperties> sourceChannels = Channels;
                ObservableCollection<InlineProperties> targetChannels = paragraph.Channels;
                if (sourceChannels == null)
                {
                    throw new ArgumentException("Channel source list 'Channels' must not be null.");
                }
                if (targetChannels == null)
                {
                    throw new ArgumentException("Channel target list 'Channels' must not be null.");
                }
                ManuscriptUtilities.ForEachIndex<InlineProperties>(sourceChannels, targetChannels, recordFactory, filter);
            }
        }

        /// <summary>
        /// Runs in three steps: block-level values first, then each channel as InlineProperties,
        /// then the nested font. Each updated channel or font is written back into the store, so a
        /// later load reads the substituted values.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase store, IReadOnlyDictionary<string, DocumentVariable> variables, IConverter converter)
        {
            ManuscriptUtilities.ApplyVariables(typeof(BlockProperties), store, variables, converter);

            foreach (AnalysisChannelProperties channel in store.Channels)
            {
                channel.ApplyVariables(typeof(InlineProperties), variables, converter);
                store.StoreChannelProperties(channel);
            }

            ManuscriptPropertiesBase fontStore;
            if (store.TryGetNestedProperty("Font", out fontStore))
            {
                fontStore.ApplyVariables(typeof(FontProperties), variables, converter);
                // The font store is saved as an ImmutableSearchTree, which is the same shape
                // LoadRecordFromStoreGenerated expects when it reads "Font".
                store.StoreProperty("Font", (ImmutableSearchTree<string, object>)fontStore.ManuscriptPropertyStore);
            }
        }

        /// <summary>
        /// The base values load first. A property setter runs only when TryLoadPropertyValue
        /// returns true, so a value type whose declared default is null keeps its current value.
        /// The font, the channel reconciliation and the sort follow after the plain properties.
        /// </summary>
        protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase store, IConverter converter, IRecordFactory factory)
        {
            base.LoadRecordFromStoreGenerated(store, converter, factory);

            if (TryLoadPropertyValue<string>(store, converter, nameof(StyleName), () => null, out string styleName))
            {
                StyleName = styleName;
            }
            if (TryLoadPropertyValue<bool>(store, converter, nameof(UseCustomTextAlignment), () => false, out bool useCustomTextAlignment))
            {
                UseCustomTextAlignment = useCustomTextAlignment;
            }
            if (TryLoadPropertyValue<TextAlignment>(store, converter, nameof(TextAlignment), () => TextAlignment.Left, out TextAlignment textAlignment))
            {
                TextAlignment = textAlignment;
            }
            if (TryLoadPropertyValue<bool>(store, converter, nameof(UseCustomMargin), () => false, out bool useCustomMargin))
            {
                UseCustomMargin = useCustomMargin;
            }
            // There is no declared default here, so the fallback is whatever Thickness the
            // converter creates.
            if (TryLoadPropertyValue<Thickness>(store, converter, nameof(Margin), () => (Thickness)converter.CreateType(typeof(Thickness)), out Thickness margin))
            {
                Margin = margin;
            }
            if (TryLoadPropertyValue<bool>(store, converter, nameof(UseCustomPadding), () => false, out bool useCustomPadding))
            {
                UseCustomPadding = useCustomPadding;
            }
            if (TryLoadPropertyValue<Thickness>(store, converter, nameof(Padding), () => (Thickness)converter.CreateType(typeof(Thickness)), out Thickness padding))
            {
                Padding = padding;
            }
            if (TryLoadPropertyValue<bool>(store, converter, nameof(UseCustomBorderThickness), () => false, out bool useCustomBorderThickness))
            {
                UseCustomBorderThickness = useCustomBorderThickness;
            }
            if (TryLoadPropertyValue<Thickness>(store, converter, nameof(BorderThickness), () => (Thickness)converter.CreateType(typeof(Thickness)), out Thickness borderThickness))
            {
                BorderThickness = borderThickness;
            }
            if (TryLoadPropertyValue<bool>(store, converter, nameof(UseCustomBorderColor), () => false, out bool useCustomBorderColor))
            {
                UseCustomBorderColor = useCustomBorderColor;
            }
            // The fallback converts the text "Black", which keeps it in line with the field
            // initializer and the declared default.
            if (TryLoadPropertyValue<Color>(store, converter, nameof(BorderColor), () => converter.ChangeType<Color>("Black"), out Color borderColor))
            {
                BorderColor = borderColor;
            }

            // A missing "Font" entry, or one that is not a tree, becomes an empty tree. The font
            // still loads and takes its defaults.
            ImmutableSearchTree<string, object> fontValues = store.GetPropertyObject("Font") as ImmutableSearchTree<string, object>;
            FontProperties font = Font;
            if (font != null)
            {
                new AnalysisChannelProperties("Font", fontValues ?? ImmutableSearchTree<string, object>.Empty).LoadRecord<FontProperties>(font, converter, factory);
            }

            ObservableCollection<InlineProperties> channels = Channels;
            if (channels != null)
            {
                // Maps channel id to the current channel. Channels with a null id are never
                // entered, so they are neither updated nor removed. If two channels share an id,
                // the later one replaces the earlier in the map, and the earlier one stays
                // untouched.
                Dictionary<string, InlineProperties> unmatched = new Dictionary<string, InlineProperties>();
                foreach (InlineProperties channel in channels)
                {
                    string channelId = channel.AnalysisChannelId;
                    if (channelId != null)
                    {
                        unmatched[channelId] = channel;
                    }
                }

                // A stored channel whose id matches a current channel loads into that channel and
                // is taken out of the map. Otherwise the factory is asked for a new one. Example:
                // with current ids {a, b} and stored ids {b, c}, b is updated, c is created, and a
                // is left for deletion.
                foreach (AnalysisChannelProperties channelStore in store.Channels)
                {
                    string channelId = channelStore.Id;
                    InlineProperties existing;
                    // If the store repeats an id, the first occurrence consumes the match, and the
                    // second creates a new channel.
                    if (unmatched.TryGetValue(channelId, out existing))
                    {
                        channelStore.LoadRecord<InlineProperties>(existing, converter, factory);
                        unmatched.Remove(channelId);
                    }
                    else
                    {
                        // A null result from the factory means the stored channel is skipped.
                        InlineProperties created = (InlineProperties)factory.Create(typeof(InlineProperties), channelId, channelStore);
                        if (created != null)
                        {
                            channelStore.LoadRecord<InlineProperties>(created, converter, factory);
                            // The id is set after LoadRecord, so the new channel always carries
                            // its store's id whatever the load did.
                            created.AnalysisChannelId = channelId;
                            // A null ShouldAdd adds every created channel.
                            if (factory.ShouldAdd == null || factory.ShouldAdd(channelId, created))
                            {
                                channels.Add(created);
                            }
                        }
                    }
                }

                // The channels left in the map had no stored counterpart. Each is removed unless
                // ShouldDelete exists and rejects it.
                foreach (InlineProperties removed in unmatched.Values)
                {
                    if (factory.ShouldDelete == null || factory.ShouldDelete(removed))
                    {
                        channels.Remove(removed);
                    }
                }

                // Sorting runs after all additions and removals, so the result is ordered no
                // matter what order the store listed its channels in.
                OrderedChannelSorter.Sort<InlineProperties>(channels);
            }

            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }

        /// <summary>
        /// A null filter accepts every property. Otherwise the filter gets this object and the
        /// property name.
        /// </summary>
        private bool ShouldApply(Func<object, string, bool> filter, string propertyName)
        {
            return filter == null || filter(this, propertyName);
        }

        /// <summary>
        /// Looks for a value in three places, in this order. A stored value comes first and is used
        /// as-is if it is already a T, otherwise converted. Next comes IPropertyDefault, if this
        /// object implements it and has a default for the name. Last comes the fallback. It returns
        /// false only when the default exists but is null and T is a value type. Example: a null
        /// default for a string gives true with null, but for a bool gives false.
        /// </summary>
        private bool TryLoadPropertyValue<T>(ManuscriptPropertiesBase store, IConverter converter, string propertyName, Func<T> fallback, out T value)
        {
            object storedValue = store.GetPropertyObject(propertyName);
            if (storedValue != null)
            {
                value = storedValue is T typedValue ? typedValue : converter.ChangeType<T>(storedValue);
                return true;
            }

            IPropertyDefault defaults = this as IPropertyDefault;
            if (defaults != null && defaults.HasDefaultValue(propertyName))
            {
                object defaultValue = defaults.GetDefaultValue(propertyName);
                if (defaultValue is T typedDefault)
                {
                    value = typedDefault;
                    return true;
                }
                if (defaultValue != null)
                {
                    value = converter.ChangeType<T>(defaultValue);
                    return true;
                }
                value = default(T);
                return !typeof(T).IsValueType;
            }

            value = fallback();
            return true;
        }
    }
}
