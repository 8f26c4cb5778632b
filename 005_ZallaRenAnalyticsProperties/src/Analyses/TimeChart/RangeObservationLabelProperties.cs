/*
 * Holds the settings of a range observation ornament: start and end points, size, anchor and
 * balloon styling, and a list of channel references. It moves those settings between objects and a
 * store. Every setter goes through the base UpdateProperty, and both fit flags are pinned to true.
 * ApplyTo copies the values onto another instance of this type, with each property gated by an
 * optional filter, and passes the two channel lists to ManuscriptUtilities.ForEach.
 * LoadRecordFromStoreGenerated reads each property from a ManuscriptPropertiesBase store,
 * converting any stored object of another type and falling back to fixed values when nothing is
 * stored, then reconciles the channel list by id. A static constructor registers the
 * variable-substitution routine for the type before any instance is used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Enums;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Collections;
using System.Windows.Media;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
    /// <summary>
    /// Because this type implements IPropertyDefault, the loader's IPropertyDefault check on this
    /// always succeeds. HasDefaultValue, however, answers true only for the three placement
    /// properties.
    /// </summary>
    public class RangeObservationLabelProperties : OrnamentProperties, IPropertyDefault, IObservationLabelProperties, IRangeObservationLabelTemplate, ILabelTemplate, IFontTemplate
    {
        /// <summary>
        /// Runs after the field initializers, so every backing field already holds its default when
        /// the base placement values are set here.
        /// </summary>
        public RangeObservationLabelProperties()
        {
            // The overrides further down ignore any assigned value and always read true, so these
            // two assignments change nothing that the getters return.
            VerticalFit = true;
            HorizontalFit = true;

            OrnamentType = OrnamentType.RangeObservationLabel;
            // This -25 must match the value GetDefaultValue reports for VerticalOffset, so a
            // change here needs the same change there.
            VerticalOffset = -25;
        }

        /// <summary>
        /// A collection of channels.
        /// </summary>
        [ManuscriptChannelsProperty]
        public ObservableItemCollection<GraphReferenceProperties> Channels { get; } = new ObservableItemCollection<GraphReferenceProperties>(false);

        /// <summary>
        /// When the store holds nothing for RangeStart, the loader assigns default(PointInTime),
        /// not this initializer, so a freshly loaded object may carry a different start value than
        /// a freshly constructed one.
        /// </summary>
        private PointInTime m_rangeStart = PointInTime.Empty;
        /// <summary>
        /// Gets or sets the range start.
        /// </summary>
        [ManuscriptProperty("Range start")]
        public PointInTime RangeStart { get => m_rangeStart; set => UpdateProperty(ref m_rangeStart, value); }

        /// <summary>
        /// Same as the start bound: the loader falls back to default(PointInTime), not to
        /// PointInTime.Empty.
        /// </summary>
        private PointInTime m_rangeEnd = PointInTime.Empty;
        /// <summary>
        /// Gets or sets the range end.
        /// </summary>
        [ManuscriptProperty("Range end")]
        public PointInTime RangeEnd { get => m_rangeEnd; set => UpdateProperty(ref m_rangeEnd, value); }

        /// <summary>
        /// NaN marks an unset width here, in the attribute Default and in the loader's fallback.
        /// Assignments are compared through DoubleExtension.IsEqualValue rather than plain
        /// equality.
        /// </summary>
        private double m_width = double.NaN;
        /// <summary>
        /// Gets or sets the width of the observation label.
        /// </summary>
        [ManuscriptProperty("Observation label width", Default = double.NaN)]
        public double Width { get => m_width; set => UpdateProperty(ref m_width, value, DoubleExtension.IsEqualValue); }

        /// <summary>
        /// Mirrors Width: NaN is the unset value, and the loader falls back to it when nothing is
        /// stored.
        /// </summary>
        private double m_height = double.NaN;
        /// <summary>
        /// Gets or sets the height of the observation label.
        /// </summary>
        [ManuscriptProperty("Observation label height", Default = double.NaN)]
        public double Height { get => m_height; set => UpdateProperty(ref m_height, value, DoubleExtension.IsEqualValue); }
        /// <summary>
        /// The literal 10 appears three times: in this initializer, in the attribute Default and in
        /// the loader's fallback. All three must change together or a loaded object will differ
        /// from a new one.
        /// </summary>
        private double m_distanceFromAnchor = 10;
        /// <summary>
        /// The distance between the observation label the anchor, default
        /// is 10px and the minimum is 0px.
        /// </summary>
        [ManuscriptProperty("Observation label distance from anchor", Default = 10, IsStyle = true)]
        public double DistanceFromAnchor { get => m_distanceFromAnchor; set => UpdateProperty(ref m_distanceFromAnchor, value); }

        /// <summary>
        /// The attribute Default gives this color as the string "DarkGray", and the loader's
        /// fallback converts that same string, so the converter must accept named colors.
        /// </summary>
        private Color m_anchorLineColor = Colors.DarkGray;
        /// <summary>
        /// The color of the anchor stroke or line, default
        /// is <see cref="Colors.DarkGray"/>.
        /// </summary>
        [ManuscriptProperty("Observation label anchor line color", Default = "DarkGray", IsStyle = true)]
        public Color AnchorLineColor { get => m_anchorLineColor; set => UpdateProperty(ref m_anchorLineColor, value); }

        /// <summary>
        /// The loader's fallback is also 1, matching this initializer and the attribute Default.
        /// </summary>
        private double m_anchorLineWidth = 1;
        /// <summary>
        /// The width of the anchor stroke or line default
        /// is 1px and the minimum is 0px.
        /// </summary>
        [ManuscriptProperty("Observation label anchor line width", Default = 1, IsStyle = true)]
        public double AnchorLineWidth { get => m_anchorLineWidth; set => UpdateProperty(ref m_anchorLineWidth, value); }

        /// <summary>
        /// A store without this entry makes the loader assign the enum's zero value, not this
        /// initializer directly.
        /// </summary>
        private BalloonStyle m_balloonStyle = BalloonStyle.Balloon;
        /// <summary>
        /// Gets or sets the style of the balloon.
        /// </summary>
        [ManuscriptProperty("The style of the text box border", Default = BalloonStyle.Balloon, IsStyle = true)]
        public BalloonStyle BalloonStyle { get => m_balloonStyle; set => UpdateProperty(ref m_balloonStyle, value); }

        /// <summary>
        /// As with BalloonStyle, the loader's fallback is the enum's default value.
        /// </summary>
        private LineEndStyle m_anchorLineEndStyle = LineEndStyle.None;
        /// <summary>
        /// The style of the line ending, the default is (<see cref="LineEndStyle.None"/>).
        /// </summary>
        [ManuscriptProperty("The style of the line ending", Default = LineEndStyle.None, IsStyle = true)]
        public LineEndStyle AnchorLineEndStyle { get => m_anchorLineEndStyle; set => UpdateProperty(ref m_anchorLineEndStyle, value); }

        /// <summary>
        /// Unlike the other two style enums, the loader's fallback names AnchorStyle.None
        /// explicitly, the same value as this initializer.
        /// </summary>
        private AnchorStyle m_anchorStyle = AnchorStyle.None;
        /// <summary>
        /// The style of the anchor, the default is (<see cref="AnchorStyle.None"/>).
        /// </summary>
        [ManuscriptProperty("The style of the anchor shape", Default = AnchorStyle.None, IsStyle = true)]
        public AnchorStyle AnchorStyle { get => m_anchorStyle; set => UpdateProperty(ref m_anchorStyle, value); }

        /// <summary>
        /// FromArgb(12, 0, 0, 0) is black at alpha 12 of 255. The loader's fallback instead sends
        /// the string "#0C000000" through the converter, so both forms must describe the same
        /// color.
        /// </summary>
        private Color m_anchorBackgroundColor = Color.FromArgb(12, 0, 0, 0);
        /// <summary>
        /// The color of the anchor background, default is #0C000000.
        /// </summary>
        [ManuscriptProperty("Observation label anchor background color", Default = "#0C000000", IsStyle = true)]
        public Color AnchorBackgroundColor { get => m_anchorBackgroundColor; set => UpdateProperty(ref m_anchorBackgroundColor, value); }

        /// <summary>
        /// Shares its DarkGray default with AnchorLineColor, but the two are stored, applied and
        /// loaded independently.
        /// </summary>
        private Color m_anchorColor = Colors.DarkGray;
        /// <summary>
        /// The color of the anchor begin decoration, default
        /// is <see cref="Colors.DarkGray"/>.
        /// </summary>
        [ManuscriptProperty("Observation label anchor color", Default = "DarkGray", IsStyle = true)]
        public Color AnchorColor { get => m_anchorColor; set => UpdateProperty(ref m_anchorColor, value); }

        /// <summary>
        /// The loader's fallback is the literal 1, in step with this initializer.
        /// </summary>
        private double m_anchorWidth = 1;
        /// <summary>
        /// The width of the anchor default is 1px and
        /// the minimum is 0px.
        /// </summary>
        [ManuscriptProperty("Observation label anchor width", Default = 1, IsStyle = true)]
        public double AnchorWidth { get => m_anchorWidth; set => UpdateProperty(ref m_anchorWidth, value); }

        /// <summary>
        /// The loader's fallback is the literal 10, in step with this initializer and the attribute
        /// Default.
        /// </summary>
        private double m_anchorPadding = 10;
        /// <summary>
        /// Gets or sets the padding between the anchor begin and end decorations. The default
        /// is 10px and the minimum is 0px.
        /// </summary>
        [ManuscriptProperty("Observation label anchor padding", Default = 10, IsStyle = true)]
        public double AnchorPadding { get => m_anchorPadding; set => UpdateProperty(ref m_anchorPadding, value); }

        /// <inheritdoc/>
        public override bool VerticalFit { get => true; set => _ = value; }

        /// <inheritdoc/>
        public override bool HorizontalFit { get => true; set => _ = value; }

        /// <inheritdoc/>
        public bool HasDefaultValue(string propertyName)
        {
            // Only the placement properties report a default. Every property this class adds
            // answers false, so the loader skips its IPropertyDefault branch for them and ends in
            // its hard-coded else branch.
            switch (propertyName)
            {
                case nameof(VerticalFit):
                case nameof(HorizontalFit):
                case nameof(VerticalOffset):
                    return true;
            }
            return false;
        }

        /// <inheritdoc/>
        public object GetDefaultValue(string propertyName)
        {
            // The values returned here must agree with the constructor: true for both fits and -25
            // for VerticalOffset. Any other name yields null, which matches HasDefaultValue
            // answering false.
            switch (propertyName)
            {
                case nameof(VerticalFit):
                case nameof(HorizontalFit):
                    return true;
                case nameof(VerticalOffset):
                    return -25;
            }
            return null;
        }

        /// <summary>
        /// The runtime runs this once, before the first instance is created or any static member is
        /// used, so the registration exists before variables can be applied to any instance.
        /// </summary>
        static RangeObservationLabelProperties()
        {
            // Registers ApplyVariablesGenerated under this type, so the shared utilities can find
            // it by type rather than through an instance method.
            ManuscriptUtilities.RegisterApplyVariables<RangeObservationLabelProperties>(ApplyVariablesGenerated);
        }

        /// <inheritdoc/>
        public override void ApplyTo(StyleFontPropertiesBase target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            // The null check runs before the base copy, so a null target fails at once and nothing
            // is partly applied.
            if (target is null) throw new ArgumentNullException(nameof(target));

            // Copies the inherited properties first, so a target of a different ornament type
            // still receives those values before the early return below.
            base.ApplyTo(target, recordFactory, filter);

            // A target of another type gets only the base properties. The rest of the method needs
            // the members this class adds.
            if(!(target is RangeObservationLabelProperties targetTyped)) return;

            // Each line copies one property only when there is no filter or the filter approves
            // the name for this source. For example, a filter that rejects "Width" leaves the
            // target's Width as it was while every other line still copies.
            if (filter is null || filter(this, nameof(RangeStart))) targetTyped.RangeStart = RangeStart;
            if (filter is null || filter(this, nameof(RangeEnd))) targetTyped.RangeEnd = RangeEnd;
            if (filter is null || filter(this, nameof(Width))) targetTyped.Width = Width;
            if (filter is null || filter(this, nameof(Height))) targetTyped.Height = Height;
            if (filter is null || filter(this, nameof(DistanceFromAnchor))) targetTyped.DistanceFromAnchor = DistanceFromAnchor;
            if (filter is null || filter(this, nameof(AnchorLineColor))) targetTyped.AnchorLineColor = AnchorLineColor;
            if (filter is null || filter(this, nameof(AnchorLineWidth))) targetTyped.AnchorLineWidth = AnchorLineWidth;
            if (filter is null || filter(this, nameof(BalloonStyle))) targetTyped.BalloonStyle = BalloonStyle;
            if (filter is null || filter(this, nameof(AnchorLineEndStyle))) targetTyped.AnchorLineEndStyle = AnchorLineEndStyle;
            if (filter is null || filter(this, nameof(AnchorStyle))) targetTyped.AnchorStyle = AnchorStyle;
            if (filter is null || filter(this, nameof(AnchorBackgroundColor))) targetTyped.AnchorBackgroundColor = AnchorBackgroundColor;
            if (filter is null || filter(this, nameof(AnchorColor))) targetTyped.AnchorColor = AnchorColor;
            if (filter is null || filter(this, nameof(AnchorWidth))) targetTyped.AnchorWidth = AnchorWidth;
            if (filter is null || filter(this, nameof(AnchorPadding))) targetTyped.AnchorPadding = AnchorPadding;


            // Channels go last and are not copied as a reference: the item-by-item merge is
            // delegated to ManuscriptUtilities.ForEach with the same factory and filter.
            if (filter is null || filter(this, nameof(Channels)))
            {
                // Either list being null throws ArgumentException. By then the scalar properties
                // above have already been written to the target, so a throw here leaves it partly
                // updated.
                if (Channels is null) throw new ArgumentException($"Channel source list '{nameof(Channels)}' must not be null.");
                if (targetTyped.Channels is null) throw new ArgumentException($"Channel target list '{nameof(Channels)}' must not be null.");
                ManuscriptUtilities.ForEach(Channels, targetTyped.Channels, recordFactory, filter);
            }
        }

        /// <summary>
        /// Registered by the static constructor. It substitutes document variables into the store,
        /// first at the OrnamentProperties level and then for each channel entry.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
            // Uses typeof(OrnamentProperties), not this type, so only properties known at that
            // level are resolved in this call.
            ManuscriptUtilities.ApplyVariables(typeof(OrnamentProperties), __store, __variables, __converter);
            // Walks the store's channel entries, not this object's Channels collection.
            foreach (var x in __store.Channels)
            {
                x.ApplyVariables(typeof(GraphReferenceProperties), __variables, __converter);
                // Writes each channel back into the store after its variables are applied, so the
                // substituted values replace the stored ones.
                __store.StoreChannelProperties(x);
            }
        }

        /// <summary>
        /// Fills this object from a store. The base properties load first, then each property added
        /// here in declaration order, and finally the channel list is reconciled.
        /// </summary>
        protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            // The base load must run first so inherited properties are set before this class's
            // values and channels.
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);

            // RangeStart
            {
                // Each block below follows one pattern. A stored value of the exact type is
                // assigned directly, and any other non-null object goes through the converter.
                // With nothing stored, the IPropertyDefault branch is tried, and otherwise a fixed
                // fallback is used.
                var __value = __store.GetPropertyObject(nameof(RangeStart));
                if (__value != null)
                {
                    if (__value is PointInTime typed)
                    {
                        RangeStart = typed;
                    }
                    else
                    {
                        // A stored object of another type, such as text read from a file, is
                        // converted here. A failed conversion propagates out of the load.
                        RangeStart = __converter.ChangeType<PointInTime>(__value);
                    }
                }
                else if (this is IPropertyDefault defProp && defProp.HasDefaultValue(nameof(RangeStart)))
                {
                    // This class never reaches this branch for RangeStart, because its
                    // HasDefaultValue answers false for the name.
                    var defValue = defProp.GetDefaultValue(nameof(RangeStart));
                    if (defValue is PointInTime typed)
                    {
                        RangeStart = typed;
                    }
                    else if (defValue != null)
                    {
                        RangeStart = __converter.ChangeType<PointInTime>(defValue);
                    }
                    else
                    {
                        // In the PointInTime blocks a null default still resets the property. The
                        // double, color and enum blocks below have no such else and leave the
                        // current value.
                        RangeStart = default(PointInTime);
                    }
                }
                else
                {
                    // The usual path when the store has no RangeStart: it sets
                    // default(PointInTime).
                    RangeStart = default(PointInTime);
                }
            }

            // RangeEnd
            {
                // Same pattern as RangeStart, applied to the end bound.
                var __value = __store.GetPropertyObject(nameof(RangeEnd));
                if (__value != null)
                {
                    if (__value is PointInTime typed)
                    {
                        RangeEnd = typed;
                    }
                    else
                    {
                        RangeEnd = __converter.ChangeType<PointInTime>(__value);
                    }
                }
                else if (this is IPropertyDefault defProp && defProp.HasDefaultValue(nameof(RangeEnd)))
                {
                    var defValue = defProp.GetDefaultValue(nameof(RangeEnd));
                    if (defValue is PointInTime typed)
                    {
                        RangeEnd = typed;
                    }
                    else if (defValue != null)
                    {
                        RangeEnd = __converter.ChangeType<PointInTime>(defValue);
                    }
                    else
                    {
                        RangeEnd = default(PointInTime);
                    }
                }
                else
                {
                    RangeEnd = default(PointInTime);
                }
            }

            // Width
            {
                // Width may arrive boxed as another numeric type or as text; anything other than a
                // double goes through the converter.
                var __value = __store.GetPropertyObject(nameof(Width));
                if (__value != null)
                {
                    if (__value is double typed)
                    {
                        Width = typed;
                    }
                    else
                    {
                        Width = __converter.ChangeType<double>(__value);
                    }
                }
                else if (this is IPropertyDefault defProp && defProp.HasDefaultValue(nameof(Width)))
                {
                    var defValue = defProp.GetDefaultValue(nameof(Width));
                    if (defValue is double typed)
                    {
                        Width = typed;
                    }
                    else if (defValue != null)
                    {
                        // There is no else after this branch, so a null default would leave Width
                        // unchanged rather than resetting it to NaN.
                        Width = __converter.ChangeType<double>(defValue);
                    }
                }
                else
                {
                    // Resets to NaN, the unset marker, whenever the store holds no width.
                    Width = double.NaN;
                }
            }

            // Height
            {
                var __value = __store.GetPropertyObject(nameof(Height));
                if (__value != null)
                {
                    if (__value is double typed)
                    {
                        Height = typed;
                    }
                    else
                    {
                        Height = __converter.ChangeType<double>(__value);
                    }
                }
                else if (this is IPropertyDefault defProp && defProp.HasDefaultValue(nameof(Height)))
                {
                    var defValue = defProp.GetDefaultValue(nameof(Height));
                    if (defValue is double typed)
                    {
                        Height = typed;
                    }
                    else if (defValue != null)
                    {
                        Height = __converter.ChangeType<double>(defValue);
                    }
                }
                else
                {
                    // Like Width, a missing stored height becomes NaN.
                    Height = double.NaN;
                }
            }

            // DistanceFromAnchor
            {
                var __value = __store.GetPropertyObject(nameof(DistanceFromAnchor));
                if (__value != null)
                {
                    if (__value is double typed)
                    {
                        DistanceFromAnchor = typed;
                    }
                    else
                    {
                        DistanceFromAnchor = __converter.ChangeType<double>(__value);
                    }
                }
                else if (this is IPropertyDefault defProp && defProp.HasDefaultValue(nameof(DistanceFromAnchor)))
                {
                    var defValue = defProp.GetDefaultValue(nameof(DistanceFromAnchor));
                    if (defValue is double typed)
                    {
                        DistanceFromAnchor = typed;
                    }
                    else if (defValue != null)
                    {
                        DistanceFromAnchor = __converter.ChangeType<double>(defValue);
                    }
                }
                else
                {
                    // Matches the field initializer and the attribute Default of 10.
                    DistanceFromAnchor = 10;
                }
            }

            // AnchorLineColor
            {
                var __value = __store.GetPropertyObject(nameof(AnchorLineColor));
                if (__value != null)
                {
                    if (__value is Color typed)
                    {
                        AnchorLineColor = typed;
                    }
                    else
                    {
                        AnchorLineColor = __converter.ChangeType<Color>(__value);
                    }
                }
                else if (this is IPropertyDefault defProp && defProp.HasDefaultValue(nameof(AnchorLineColor)))
                {
                    var defValue = defProp.GetDefaultValue(nameof(AnchorLineColor));
                    if (defValue is Color typed)
                    {
                        AnchorLineColor = typed;
                    }
                    else if (defValue != null)
                    {
                        AnchorLineColor = __converter.ChangeType<Color>(defValue);
                    }
                }
                else
                {
                    // The fallback goes through the converter from the string "DarkGray" instead
                    // of using Colors.DarkGray directly.
                    AnchorLineColor = __converter.ChangeType<Color>("DarkGray");
                }
            }

            // AnchorLineWidth
            {
                var __value = __store.GetPropertyObject(nameof(AnchorLineWidth));
                if (__value != null)
                {
                    if (__value is double typed)
                    {
                        AnchorLineWidth = typed;
                    }
                    else
                    {
                        AnchorLineWidth = __converter.ChangeType<double>(__value);
                    }
                }
                else if (this is IPropertyDefault defProp && defProp.HasDefaultValue(nameof(AnchorLineWidth)))
                {
                    var defValue = defProp.GetDefaultValue(nameof(AnchorLineWidth));
                    if (defValue is double typed)
                    {
                        AnchorLineWidth = typed;
                    }
                    else if (defValue != null)
                    {
                        AnchorLineWidth = __converter.ChangeType<double>(defValue);
                    }
                }
                else
                {
                    // Fallback 1, the same as the initializer.
                    AnchorLineWidth = 1;
                }
            }

            // BalloonStyle
            {
                var __value = __store.GetPropertyObject(nameof(BalloonStyle));
                if (__value != null)
                {
                    if (__value is BalloonStyle typed)
                    {
                        BalloonStyle = typed;
                    }
                    else
                    {
                        BalloonStyle = __converter.ChangeType<BalloonStyle>(__value);
                    }
                }
                else if (this is IPropertyDefault defProp && defProp.HasDefaultValue(nameof(BalloonStyle)))
                {
                    var defValue = defProp.GetDefaultValue(nameof(BalloonStyle));
                    if (defValue is BalloonStyle typed)
                    {
                        BalloonStyle = typed;
                    }
                    else if (defValue != null)
                    {
                        BalloonStyle = __converter.ChangeType<BalloonStyle>(defValue);
                    }
                }
                else
                {
                    // The fallback is the enum's zero value, the attribute default
                    // BalloonStyle.Balloon.
                    BalloonStyle = default(BalloonStyle);
                }
            }

            // AnchorLineEndStyle
            {
                var __value = __store.GetPropertyObject(nameof(AnchorLineEndStyle));
                if (__value != null)
                {
                    if (__value is LineEndStyle typed)
                    {
                        AnchorLineEndStyle = typed;
                    }
                    else
                    {
                        AnchorLineEndStyle = __converter.ChangeType<LineEndStyle>(__value);
                    }
                }
                else if (this is IPropertyDefault defProp && defProp.HasDefaultValue(nameof(AnchorLineEndStyle)))
                {
                    var defValue = defProp.GetDefaultValue(nameof(AnchorLineEndStyle));
                    if (defValue is LineEndStyle typed)
                    {
                        AnchorLineEndStyle = typed;
                    }
                    else if (defValue != null)
                    {
                        AnchorLineEndStyle = __converter.ChangeType<LineEndStyle>(defValue);
                    }
                }
                else
                {
                    // The fallback is the enum's zero value, the attribute default
                    // LineEndStyle.None.
                    AnchorLineEndStyle = default(LineEndStyle);
                }
            }

            // AnchorStyle
            {
                var __value = __store.GetPropertyObject(nameof(AnchorStyle));
                if (__value != null)
                {
                    if (__value is AnchorStyle typed)
                    {
                        AnchorStyle = typed;
                    }
                    else
                    {
                        AnchorStyle = __converter.ChangeType<AnchorStyle>(__value);
                    }
                }
                else if (this is IPropertyDefault defProp && defProp.HasDefaultValue(nameof(AnchorStyle)))
                {
                    var defValue = defProp.GetDefaultValue(nameof(AnchorStyle));
                    if (defValue is AnchorStyle typed)
                    {
                        AnchorStyle = typed;
                    }
                    else if (defValue != null)
                    {
                        AnchorStyle = __converter.ChangeType<AnchorStyle>(defValue);
                    }
                }
                else
                {
                    // Writes the named value, where the other two enum blocks use default(...).
                    AnchorStyle = AnchorStyle.None;
                }
            }

            // AnchorBackgroundColor
            {
                var __value = __store.GetPropertyObject(nameof(AnchorBackgroundColor));
                if (__value != null)
                {
                    if (__value is Color typed)
                    {
                        AnchorBackgroundColor = typed;
                    }
                    else
                    {
                        AnchorBackgroundColor = __converter.ChangeType<Color>(__value);
                    }
                }
                else if (this is IPropertyDefault defProp && defProp.HasDefaultValue(nameof(AnchorBackgroundColor)))
                {
                    var defValue = defProp.GetDefaultValue(nameof(AnchorBackgroundColor));
                    if (defValue is Color typed)
                    {
                        AnchorBackgroundColor = typed;
                    }
                    else if (defValue != null)
                    {
                        AnchorBackgroundColor = __converter.ChangeType<Color>(defValue);
                    }
                }
                else
                {
                    // Converts the same ARGB text the attribute declares as its Default.
                    AnchorBackgroundColor = __converter.ChangeType<Color>("#0C000000");
                }
            }

            // AnchorColor
            {
                var __value = __store.GetPropertyObject(nameof(AnchorColor));
                if (__value != null)
                {
                    if (__value is Color typed)
                    {
                        AnchorColor = typed;
                    }
                    else
                    {
                        AnchorColor = __converter.ChangeType<Color>(__value);
                    }
                }
                else if (this is IPropertyDefault defProp && defProp.HasDefaultValue(nameof(AnchorColor)))
                {
                    var defValue = defProp.GetDefaultValue(nameof(AnchorColor));
                    if (defValue is Color typed)
                    {
                        AnchorColor = typed;
                    }
                    else if (defValue != null)
                    {
                        AnchorColor = __converter.ChangeType<Color>(defValue);
                    }
                }
                else
                {
                    // Same string conversion as AnchorLineColor's fallback.
                    AnchorColor = __converter.ChangeType<Color>("DarkGray");
                }
            }

            // AnchorWidth
            {
                var __value = __store.GetPropertyObject(nameof(AnchorWidth));
                if (__value != null)
                {
                    if (__value is double typed)
                    {
                        AnchorWidth = typed;
                    }
                    else
                    {
                        AnchorWidth = __converter.ChangeType<double>(__value);
                    }
                }
                else if (this is IPropertyDefault defProp && defProp.HasDefaultValue(nameof(AnchorWidth)))
                {
                    var defValue = defProp.GetDefaultValue(nameof(AnchorWidth));
                    if (defValue is double typed)
                    {
                        AnchorWidth = typed;
                    }
                    else if (defValue != null)
                    {
                        AnchorWidth = __converter.ChangeType<double>(defValue);
                    }
                }
                else
                {
                    // Fallback 1, in step with the initializer.
                    AnchorWidth = 1;
                }
            }

            // AnchorPadding
            {
                var __value = __store.GetPropertyObject(nameof(AnchorPadding));
                if (__value != null)
                {
                    if (__value is double typed)
                    {
                        AnchorPadding = typed;
                    }
                    else
                    {
                        AnchorPadding = __converter.ChangeType<double>(__value);
                    }
                }
                else if (this is IPropertyDefault defProp && defProp.HasDefaultValue(nameof(AnchorPadding)))
                {
                    var defValue = defProp.GetDefaultValue(nameof(AnchorPadding));
                    if (defValue is double typed)
                    {
                        AnchorPadding = typed;
                    }
                    else if (defValue != null)
                    {
                        AnchorPadding = __converter.ChangeType<double>(defValue);
                    }
                }
                else
                {
                    // Fallback 10, in step with the initializer.
                    AnchorPadding = 10;
                }
            }

            // Channels
            {
                // Channels is reconciled in place rather than replaced, so existing items, and any
                // references to them, survive a reload.
                var items = Channels;
                if (items is not null)
                {
                    // Maps each current item's AnalysisChannelId to the item. Items with a null id
                    // are left out, so they are neither matched nor removed below. If two items
                    // share an id, the later one wins the entry.
                    var previousItems = new Dictionary<String, GraphReferenceProperties>();
                    foreach (var x in items)
                    {
                        var id = x.AnalysisChannelId;
                        if (id is not null)
                        {
                            previousItems[id] = x;
                        }
                    }
                    // For example, with current ids A and B and store ids A and D: A is reloaded
                    // in place, D is created and possibly added, and B is left for the delete
                    // pass.
                    foreach (var channelProperties in __store.Channels)
                    {
                        var id = channelProperties.Id;
                        // Dictionary lookups reject a null key, so a store entry whose Id is null
                        // throws ArgumentNullException here.
                        if (previousItems.TryGetValue(id, out var match))
                        {
                            // Loads into the existing item, then drops its id from the map. A
                            // second store entry with the same id therefore misses and creates a
                            // new item.
                            channelProperties.LoadRecord(match, __converter, __factory);
                            previousItems.Remove(id);
                        }
                        else
                        {
                            // The factory receives the id and the store entry. A null result skips
                            // that entry without adding anything.
                            var newItem = (GraphReferenceProperties)__factory.Create(typeof(GraphReferenceProperties), id, channelProperties);
                            if (newItem is not null)
                            {
                                channelProperties.LoadRecord(newItem, __converter, __factory);
                                // The id is set after LoadRecord, so the item keeps the store's Id
                                // even if loading wrote something else.
                                newItem.AnalysisChannelId = id;
                                // A null ShouldAdd means every created item is added; otherwise
                                // the callback can veto an individual item.
                                if (__factory.ShouldAdd is null || __factory.ShouldAdd(id, newItem))
                                {
                                    items.Add(newItem);
                                }
                            }
                        }
                    }
                    // What remains in the map are current items with no matching store entry.
                    foreach (var deletedItem in previousItems.Values)
                    {
                        // A null ShouldDelete removes every leftover item; otherwise the callback
                        // decides which ones to keep.
                        if (__factory.ShouldDelete is null || __factory.ShouldDelete(deletedItem))
                        {
                            items.Remove(deletedItem);
                        }
                    }
                }
            }

            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();

        }
    }
}
