/*
 * Copies the time chart's presentation settings from this instance onto another instance, property
 * by property. ApplyTo first passes the target to the base class. If the target is also a
 * TimeChartProperties, it then copies, in order: the plain values, their Source-suffixed
 * companions, and each nested settings object and collection. Missing nested targets are created
 * through the record factory, and their contents are handed to
 * ManuscriptUtilities.ApplyProperties2 or, for the channel list, ManuscriptUtilities.ForEach. An
 * optional filter is asked with this instance and a property name, and it decides which properties
 * take part. Steps run strictly in order, so an exception in a late block leaves every earlier
 * assignment on the target.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using ZallaRen.Common;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Variables;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart {
    /// <summary>
    /// Represents time chart visual presentation properties.
    /// </summary>
    [ManuscriptGeneratorAttribute()]
    [CLSCompliant(false)]
    public partial class TimeChartProperties : VariableProperties, IPaneProperties, System.ComponentModel.INotifyPropertyChanged, ZallaRen.AnalyticsProperties.Analyses.IChartPresentationSize, ZallaRen.AnalyticsProperties.Analyses.IChartPresentation {
        
        /// <summary>
        /// Copies this instance onto that to which the property <paramref name="target"/> refers.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="recordFactory">The record factory.</param>
        /// <param name="filter">The filter.</param>
        public override void ApplyTo(VariableProperties target, IRecordFactory recordFactory, Func<Object, String, Boolean> filter = default(Func<Object, String, Boolean>)) {
            // A null target is rejected before anything runs, so neither the base copy nor any
            // setter is reached. Because VariableProperties is a class, comparing with its default
            // value is a null reference check. No matching check exists for recordFactory or
            // filter here: a null filter means copy everything, and a null factory only fails
            // where it is dereferenced below.
            if (target == default(VariableProperties)) {
                throw new ArgumentNullException("target");
            }
            // The base class gets the same target, factory and filter first. This happens for any
            // VariableProperties target, so a target that is not a time chart still receives
            // whatever the base copy writes.
            base.ApplyTo(target, recordFactory, filter);
            // The `as` cast yields null for any target that is not a TimeChartProperties. The
            // method then returns normally after the base copy, without error. For example, a
            // target of a sibling VariableProperties type gets only the base values and none of
            // the chart settings below.
            var typedTarget = target as TimeChartProperties;
            if (typedTarget == default(TimeChartProperties)) {
                return;
            }
            // Every block below uses this same gate. With no filter, every property is copied.
            // Otherwise the filter is called with this source instance and the property name as a
            // string, and the block runs only when it returns true. Example: with filter (o, n) =>
            // n == "PaneIndex", this block and all later ones are skipped except the PaneIndex
            // assignment, and every nested block is skipped too. The string must match exactly, so
            // renaming a property means changing its string here as well.
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "SaveAllProperties"))) {
                // Plain values are assigned directly through the target's setter. There is no
                // nested apply and no factory call, so the target property ends up holding
                // whatever the source property returns.
                typedTarget.SaveAllProperties = this.SaveAllProperties;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "PaneContext"))) {
                // Pane placement values are gated one by one. A filter can therefore move a pane's
                // index without touching its context or height, and vice versa.
                typedTarget.PaneContext = this.PaneContext;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "PaneIndex"))) {
                // PaneIndex is copied independently of PaneIndexSource further down. Each of the
                // pair passes the filter on its own name.
                typedTarget.PaneIndex = this.PaneIndex;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "PaneHeight"))) {
                // PaneHeight is written after PaneIndex. Each assignment here goes through the
                // target's setter in the order written in this method.
                typedTarget.PaneHeight = this.PaneHeight;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "BackgroundColor"))) {
                // The colour setting is filtered under "BackgroundColor". The nested GradientColor
                // handled much later is filtered under "Background", so the two can be copied or
                // skipped separately.
                typedTarget.BackgroundColor = this.BackgroundColor;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "BorderColor"))) {
                // BorderColor is the first of the border settings. The width, rounding and padding
                // follow a few steps later, each under its own filter name.
                typedTarget.BorderColor = this.BorderColor;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "DefaultFontFamily"))) {
                // The font family and the two default margins are chart-wide defaults. They are
                // copied as plain values, not as nested objects.
                typedTarget.DefaultFontFamily = this.DefaultFontFamily;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "DefaultGraphMargin"))) {
                // DefaultGraphMargin and DefaultGroupMargin are separate filter names, so one
                // margin can be copied without the other.
                typedTarget.DefaultGraphMargin = this.DefaultGraphMargin;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "DefaultGroupMargin"))) {
                typedTarget.DefaultGroupMargin = this.DefaultGroupMargin;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "BorderWidth"))) {
                // The border width, rounding and padding are gated separately, so a filter
                // admitting only "BorderWidth" leaves the target's rounding and padding as they
                // were.
                typedTarget.BorderWidth = this.BorderWidth;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "BorderRounding"))) {
                typedTarget.BorderRounding = this.BorderRounding;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "BorderPadding"))) {
                typedTarget.BorderPadding = this.BorderPadding;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "ChartInkData"))) {
                // ChartInkData is assigned as a single value like the others. It does not pass
                // through ApplyProperties2, so any contents it has are not walked here.
                typedTarget.ChartInkData = this.ChartInkData;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "DefaultObservationLabelText"))) {
                // Three default label texts follow, for observation labels, axis value labels and
                // horizontal axis value labels. Each is a plain value with its own filter name.
                typedTarget.DefaultObservationLabelText = this.DefaultObservationLabelText;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "DefaultAxisValueLabelText"))) {
                typedTarget.DefaultAxisValueLabelText = this.DefaultAxisValueLabelText;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "DefaultHorizontalAxisValueLabelText"))) {
                typedTarget.DefaultHorizontalAxisValueLabelText = this.DefaultHorizontalAxisValueLabelText;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "LocaleName"))) {
                // The locale name is copied here, and DataLanguage is copied separately further
                // down. A filter can carry one without the other.
                typedTarget.LocaleName = this.LocaleName;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "RightAxisDesignator"))) {
                // The right designator is assigned before the left one. Both are plain values and
                // are independent of the scale objects copied later.
                typedTarget.RightAxisDesignator = this.RightAxisDesignator;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "LeftAxisDesignator"))) {
                typedTarget.LeftAxisDesignator = this.LeftAxisDesignator;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "ThousandSeparator"))) {
                // ThousandSeparator and PaneMargin are plain values with no nested handling.
                typedTarget.ThousandSeparator = this.ThousandSeparator;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "PaneMargin"))) {
                typedTarget.PaneMargin = this.PaneMargin;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "IncludeSeriesAutomatically"))) {
                // IncludeSeriesAutomatically is copied as a plain value before the legend text and
                // the label enable flags.
                typedTarget.IncludeSeriesAutomatically = this.IncludeSeriesAutomatically;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "DefaultLegendText"))) {
                typedTarget.DefaultLegendText = this.DefaultLegendText;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "DefaultAxisValueLabelsIsEnabled"))) {
                // Three enable flags for axis value labels, horizontal axis value labels and axis
                // annotation labels are gated separately, so each can be transferred alone.
                typedTarget.DefaultAxisValueLabelsIsEnabled = this.DefaultAxisValueLabelsIsEnabled;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "DefaultHorizontalAxisValueLabelsIsEnabled"))) {
                typedTarget.DefaultHorizontalAxisValueLabelsIsEnabled = this.DefaultHorizontalAxisValueLabelsIsEnabled;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "DefaultAxisAnnotationLabelsIsEnabled"))) {
                typedTarget.DefaultAxisAnnotationLabelsIsEnabled = this.DefaultAxisAnnotationLabelsIsEnabled;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "DataLanguage"))) {
                // DataLanguage is independent of LocaleName above. Each has its own filter name
                // and its own Source companion further down.
                typedTarget.DataLanguage = this.DataLanguage;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "AnimateState"))) {
                // The animation settings are copied as separate plain values: state, delay,
                // duration and, two steps later, end delay. ShowValuesOnHover sits between
                // duration and end delay in this sequence.
                typedTarget.AnimateState = this.AnimateState;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "AnimationDelay"))) {
                typedTarget.AnimationDelay = this.AnimationDelay;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "AnimationDuration"))) {
                typedTarget.AnimationDuration = this.AnimationDuration;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "ShowValuesOnHover"))) {
                typedTarget.ShowValuesOnHover = this.ShowValuesOnHover;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "AnimationEndDelay"))) {
                typedTarget.AnimationEndDelay = this.AnimationEndDelay;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "Calendar"))) {
                // Calendar is copied as a plain value. Unlike most plain values in this method, it
                // has no Source-suffixed counterpart in the companion list that follows.
                typedTarget.Calendar = this.Calendar;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "MinimumIndentationLeft"))) {
                // The four minimum indentations (left, right, top, bottom) are gated one by one. A
                // filter can set a single edge and leave the other three on the target unchanged.
                typedTarget.MinimumIndentationLeft = this.MinimumIndentationLeft;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "MinimumIndentationRight"))) {
                typedTarget.MinimumIndentationRight = this.MinimumIndentationRight;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "MinimumIndentationTop"))) {
                typedTarget.MinimumIndentationTop = this.MinimumIndentationTop;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "MinimumIndentationBottom"))) {
                typedTarget.MinimumIndentationBottom = this.MinimumIndentationBottom;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "Unit"))) {
                // Unit, PresentationSizeInUnit and IsFixedSize are copied independently. A filter
                // admitting only "Unit" changes the unit without touching the size value the
                // target already holds.
                typedTarget.Unit = this.Unit;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "PresentationSizeInUnit"))) {
                typedTarget.PresentationSizeInUnit = this.PresentationSizeInUnit;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "IsFixedSize"))) {
                typedTarget.IsFixedSize = this.IsFixedSize;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "ShowLabels"))) {
                // ShowLabels and IsLegacyShowLabels are separate values with separate filter
                // names, so copying one does not imply copying the other.
                typedTarget.ShowLabels = this.ShowLabels;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "IsLegacyShowLabels"))) {
                typedTarget.IsLegacyShowLabels = this.IsLegacyShowLabels;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "PaneIndexSource"))) {
                // From here, each Source-suffixed property is copied under its own filter name. A
                // filter admitting "PaneIndex" but not "PaneIndexSource" carries the value without
                // its companion. SaveAllProperties, PaneContext and Calendar have no companion in
                // this list. The one for the background colour is filtered as "BackgroundSource",
                // so filters must use these exact strings.
                typedTarget.PaneIndexSource = this.PaneIndexSource;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "PaneHeightSource"))) {
                typedTarget.PaneHeightSource = this.PaneHeightSource;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "BackgroundSource"))) {
                // This companion is named "BackgroundSource", not after BackgroundColor. A filter
                // that matches names by appending "Source" to "BackgroundColor" will not admit it.
                typedTarget.BackgroundSource = this.BackgroundSource;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "BorderColorSource"))) {
                typedTarget.BorderColorSource = this.BorderColorSource;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "DefaultFontFamilySource"))) {
                // The font family and margin companions follow the order of the plain values
                // above, one gate per property.
                typedTarget.DefaultFontFamilySource = this.DefaultFontFamilySource;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "DefaultGraphMarginSource"))) {
                typedTarget.DefaultGraphMarginSource = this.DefaultGraphMarginSource;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "DefaultGroupMarginSource"))) {
                typedTarget.DefaultGroupMarginSource = this.DefaultGroupMarginSource;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "BorderWidthSource"))) {
                // The border companions are gated separately, just like the border values they sit
                // beside in the earlier list.
                typedTarget.BorderWidthSource = this.BorderWidthSource;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "BorderRoundingSource"))) {
                typedTarget.BorderRoundingSource = this.BorderRoundingSource;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "BorderPaddingSource"))) {
                typedTarget.BorderPaddingSource = this.BorderPaddingSource;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "ChartInkDataSource"))) {
                typedTarget.ChartInkDataSource = this.ChartInkDataSource;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "DefaultObservationLabelTextSource"))) {
                // The three label text companions are copied one by one, each independent of the
                // text value it sits beside.
                typedTarget.DefaultObservationLabelTextSource = this.DefaultObservationLabelTextSource;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "DefaultAxisValueLabelTextSource"))) {
                typedTarget.DefaultAxisValueLabelTextSource = this.DefaultAxisValueLabelTextSource;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "DefaultHorizontalAxisValueLabelTextSource"))) {
                typedTarget.DefaultHorizontalAxisValueLabelTextSource = this.DefaultHorizontalAxisValueLabelTextSource;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "LocaleNameSource"))) {
                // The locale, designator, separator and pane margin companions are plain
                // assignments with no nested handling.
                typedTarget.LocaleNameSource = this.LocaleNameSource;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "RightAxisDesignatorSource"))) {
                typedTarget.RightAxisDesignatorSource = this.RightAxisDesignatorSource;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "LeftAxisDesignatorSource"))) {
                typedTarget.LeftAxisDesignatorSource = this.LeftAxisDesignatorSource;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "ThousandSeparatorSource"))) {
                typedTarget.ThousandSeparatorSource = this.ThousandSeparatorSource;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "PaneMarginSource"))) {
                typedTarget.PaneMarginSource = this.PaneMarginSource;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "IncludeSeriesAutomaticallySource"))) {
                typedTarget.IncludeSeriesAutomaticallySource = this.IncludeSeriesAutomaticallySource;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "DefaultLegendTextSource"))) {
                typedTarget.DefaultLegendTextSource = this.DefaultLegendTextSource;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "DefaultAxisValueLabelsIsEnabledSource"))) {
                // The three enable flag companions each pass the filter separately, matching the
                // three flags copied earlier.
                typedTarget.DefaultAxisValueLabelsIsEnabledSource = this.DefaultAxisValueLabelsIsEnabledSource;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "DefaultHorizontalAxisValueLabelsIsEnabledSource"))) {
                typedTarget.DefaultHorizontalAxisValueLabelsIsEnabledSource = this.DefaultHorizontalAxisValueLabelsIsEnabledSource;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "DefaultAxisAnnotationLabelsIsEnabledSource"))) {
                typedTarget.DefaultAxisAnnotationLabelsIsEnabledSource = this.DefaultAxisAnnotationLabelsIsEnabledSource;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "DataLanguageSource"))) {
                typedTarget.DataLanguageSource = this.DataLanguageSource;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "AnimateStateSource"))) {
                // The animation companions mirror the animation values above, including
                // AnimationEndDelaySource after ShowValuesOnHoverSource.
                typedTarget.AnimateStateSource = this.AnimateStateSource;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "AnimationDelaySource"))) {
                typedTarget.AnimationDelaySource = this.AnimationDelaySource;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "AnimationDurationSource"))) {
                typedTarget.AnimationDurationSource = this.AnimationDurationSource;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "ShowValuesOnHoverSource"))) {
                typedTarget.ShowValuesOnHoverSource = this.ShowValuesOnHoverSource;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "AnimationEndDelaySource"))) {
                typedTarget.AnimationEndDelaySource = this.AnimationEndDelaySource;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "MinimumIndentationLeftSource"))) {
                // Each indentation edge has its own companion and filter name, in the same left,
                // right, top, bottom order as the values.
                typedTarget.MinimumIndentationLeftSource = this.MinimumIndentationLeftSource;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "MinimumIndentationRightSource"))) {
                typedTarget.MinimumIndentationRightSource = this.MinimumIndentationRightSource;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "MinimumIndentationTopSource"))) {
                typedTarget.MinimumIndentationTopSource = this.MinimumIndentationTopSource;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "MinimumIndentationBottomSource"))) {
                typedTarget.MinimumIndentationBottomSource = this.MinimumIndentationBottomSource;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "UnitSource"))) {
                // UnitSource, PresentationSizeInUnitSource and IsFixedSizeSource are copied
                // independently of their values.
                typedTarget.UnitSource = this.UnitSource;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "PresentationSizeInUnitSource"))) {
                typedTarget.PresentationSizeInUnitSource = this.PresentationSizeInUnitSource;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "IsFixedSizeSource"))) {
                typedTarget.IsFixedSizeSource = this.IsFixedSizeSource;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "ShowLabelsSource"))) {
                // The last two companions complete the plain-value section. Everything after this
                // is a nested object or collection copied by contents rather than by reference.
                typedTarget.ShowLabelsSource = this.ShowLabelsSource;
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "IsLegacyShowLabelsSource"))) {
                typedTarget.IsLegacyShowLabelsSource = this.IsLegacyShowLabelsSource;
            }
            // ActivatedVariableIds is filled in place, never replaced. Both the source and the
            // target must already hold a NestedItems instance, or an ArgumentException is thrown.
            // All plain values assigned above remain on the target when this throws.
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "ActivatedVariableIds"))) {
                var source = this.ActivatedVariableIds;
                if (source == default(NestedItems<ActivatableVariable>)) {
                    throw new ArgumentException("Nested property 'ActivatedVariableIds' in source must not be null.");
                }
                var nestedTarget = typedTarget.ActivatedVariableIds;
                if (nestedTarget == default(NestedItems<ActivatableVariable>)) {
                    throw new ArgumentException("Nested target property 'ActivatedVariableIds' must not be null because it does not have a setter.");
                }
                // The same factory and filter are passed down unchanged, so the nested copy is
                // governed by the same filter function given to this method.
                ManuscriptUtilities.ApplyProperties2(source, nestedTarget, recordFactory, filter);
            }
            // Unlike the other nested settings, Background is built anew every time this block
            // runs. The factory is asked for a GradientColor keyed "Background" with the source
            // passed along, and a new GradientColor stands in if it returns null. The source
            // contents are applied into it, and only then is it assigned. Any GradientColor the
            // target held before is replaced rather than updated.
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "Background"))) {
                var source = this.Background;
                if (source == default(GradientColor)) {
                    throw new ArgumentException("Nested property 'Background' in source must not be null.");
                }
                // recordFactory is dereferenced here without a check. A null factory therefore
                // ends in a NullReferenceException whenever this block runs, even if the target
                // already has a Background.
                var nestedTarget = (GradientColor)(recordFactory.Create(typeof(GradientColor), "Background", source) ?? new GradientColor());
                if (nestedTarget == default(GradientColor)) {
                    throw new InvalidOperationException("Could not create nested value for Background");
                }
                ManuscriptUtilities.ApplyProperties2(source, nestedTarget, recordFactory, filter);
                // Because assignment comes after the apply, an exception inside ApplyProperties2
                // leaves the target's previous Background in place.
                typedTarget.Background = nestedTarget;
            }
            // Most remaining nested settings follow a reuse-or-create pattern. An existing target
            // object is updated in place and keeps its identity. Only when the target has none is
            // one taken from recordFactory.Create, keyed by the property name and given the
            // source, with the parameterless constructor as fallback. The new object is assigned
            // before its contents are applied, so if ApplyProperties2 throws, the target keeps a
            // partly filled object.
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "HorizontalScale"))) {
                var source = this.HorizontalScale;
                if (source == default(TimeAxisProperties)) {
                    throw new ArgumentException("Nested property 'HorizontalScale' in source must not be null.");
                }
                var nestedTarget = typedTarget.HorizontalScale;
                if (nestedTarget == default(TimeAxisProperties)) {
                    // Here the factory is used only when the target has no HorizontalScale. On
                    // this path a null factory goes unnoticed as long as the nested target already
                    // exists.
                    nestedTarget = (TimeAxisProperties)(recordFactory.Create(typeof(TimeAxisProperties), "HorizontalScale", source) ?? new TimeAxisProperties());
                    typedTarget.HorizontalScale = nestedTarget;
                }
                ManuscriptUtilities.ApplyProperties2(source, nestedTarget, recordFactory, filter);
            }
            // HorizontalValueScale, MainScale and AlternateScale all use ValueAxisProperties. In
            // the Create call, the key string is the only thing that tells them apart.
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "HorizontalValueScale"))) {
                var source = this.HorizontalValueScale;
                if (source == default(ValueAxisProperties)) {
                    throw new ArgumentException("Nested property 'HorizontalValueScale' in source must not be null.");
                }
                var nestedTarget = typedTarget.HorizontalValueScale;
                if (nestedTarget == default(ValueAxisProperties)) {
                    nestedTarget = (ValueAxisProperties)(recordFactory.Create(typeof(ValueAxisProperties), "HorizontalValueScale", source) ?? new ValueAxisProperties());
                    typedTarget.HorizontalValueScale = nestedTarget;
                }
                ManuscriptUtilities.ApplyProperties2(source, nestedTarget, recordFactory, filter);
            }
            // MainScale follows the same reuse-or-create steps. An existing MainScale on the
            // target is updated in place, not swapped.
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "MainScale"))) {
                var source = this.MainScale;
                if (source == default(ValueAxisProperties)) {
                    throw new ArgumentException("Nested property 'MainScale' in source must not be null.");
                }
                var nestedTarget = typedTarget.MainScale;
                if (nestedTarget == default(ValueAxisProperties)) {
                    nestedTarget = (ValueAxisProperties)(recordFactory.Create(typeof(ValueAxisProperties), "MainScale", source) ?? new ValueAxisProperties());
                    typedTarget.MainScale = nestedTarget;
                }
                ManuscriptUtilities.ApplyProperties2(source, nestedTarget, recordFactory, filter);
            }
            // AlternateScale is handled exactly like MainScale, but under its own filter name and
            // factory key.
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "AlternateScale"))) {
                var source = this.AlternateScale;
                if (source == default(ValueAxisProperties)) {
                    throw new ArgumentException("Nested property 'AlternateScale' in source must not be null.");
                }
                var nestedTarget = typedTarget.AlternateScale;
                if (nestedTarget == default(ValueAxisProperties)) {
                    nestedTarget = (ValueAxisProperties)(recordFactory.Create(typeof(ValueAxisProperties), "AlternateScale", source) ?? new ValueAxisProperties());
                    typedTarget.AlternateScale = nestedTarget;
                }
                ManuscriptUtilities.ApplyProperties2(source, nestedTarget, recordFactory, filter);
            }
            // The two titles use different types, MainTitleProperties and SubtitleProperties, and
            // are copied one after the other with independent filter names.
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "MainTitle"))) {
                var source = this.MainTitle;
                if (source == default(MainTitleProperties)) {
                    throw new ArgumentException("Nested property 'MainTitle' in source must not be null.");
                }
                var nestedTarget = typedTarget.MainTitle;
                if (nestedTarget == default(MainTitleProperties)) {
                    nestedTarget = (MainTitleProperties)(recordFactory.Create(typeof(MainTitleProperties), "MainTitle", source) ?? new MainTitleProperties());
                    typedTarget.MainTitle = nestedTarget;
                }
                ManuscriptUtilities.ApplyProperties2(source, nestedTarget, recordFactory, filter);
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "Subtitle"))) {
                var source = this.Subtitle;
                if (source == default(SubtitleProperties)) {
                    throw new ArgumentException("Nested property 'Subtitle' in source must not be null.");
                }
                var nestedTarget = typedTarget.Subtitle;
                if (nestedTarget == default(SubtitleProperties)) {
                    nestedTarget = (SubtitleProperties)(recordFactory.Create(typeof(SubtitleProperties), "Subtitle", source) ?? new SubtitleProperties());
                    typedTarget.Subtitle = nestedTarget;
                }
                ManuscriptUtilities.ApplyProperties2(source, nestedTarget, recordFactory, filter);
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "Legend"))) {
                var source = this.Legend;
                if (source == default(LegendProperties)) {
                    throw new ArgumentException("Nested property 'Legend' in source must not be null.");
                }
                var nestedTarget = typedTarget.Legend;
                if (nestedTarget == default(LegendProperties)) {
                    nestedTarget = (LegendProperties)(recordFactory.Create(typeof(LegendProperties), "Legend", source) ?? new LegendProperties());
                    typedTarget.Legend = nestedTarget;
                }
                ManuscriptUtilities.ApplyProperties2(source, nestedTarget, recordFactory, filter);
            }
            // GraphArea is created on the target only when missing; otherwise the existing
            // instance receives the source contents.
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "GraphArea"))) {
                var source = this.GraphArea;
                if (source == default(GraphAreaProperties)) {
                    throw new ArgumentException("Nested property 'GraphArea' in source must not be null.");
                }
                var nestedTarget = typedTarget.GraphArea;
                if (nestedTarget == default(GraphAreaProperties)) {
                    nestedTarget = (GraphAreaProperties)(recordFactory.Create(typeof(GraphAreaProperties), "GraphArea", source) ?? new GraphAreaProperties());
                    typedTarget.GraphArea = nestedTarget;
                }
                ManuscriptUtilities.ApplyProperties2(source, nestedTarget, recordFactory, filter);
            }
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "Copyright"))) {
                var source = this.Copyright;
                if (source == default(CopyrightProperties)) {
                    throw new ArgumentException("Nested property 'Copyright' in source must not be null.");
                }
                var nestedTarget = typedTarget.Copyright;
                if (nestedTarget == default(CopyrightProperties)) {
                    nestedTarget = (CopyrightProperties)(recordFactory.Create(typeof(CopyrightProperties), "Copyright", source) ?? new CopyrightProperties());
                    typedTarget.Copyright = nestedTarget;
                }
                ManuscriptUtilities.ApplyProperties2(source, nestedTarget, recordFactory, filter);
            }
            // ToolTipStyle is the last of the chart furniture settings before the template
            // objects.
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "ToolTipStyle"))) {
                var source = this.ToolTipStyle;
                if (source == default(ToolTipStyleProperties)) {
                    throw new ArgumentException("Nested property 'ToolTipStyle' in source must not be null.");
                }
                var nestedTarget = typedTarget.ToolTipStyle;
                if (nestedTarget == default(ToolTipStyleProperties)) {
                    nestedTarget = (ToolTipStyleProperties)(recordFactory.Create(typeof(ToolTipStyleProperties), "ToolTipStyle", source) ?? new ToolTipStyleProperties());
                    typedTarget.ToolTipStyle = nestedTarget;
                }
                ManuscriptUtilities.ApplyProperties2(source, nestedTarget, recordFactory, filter);
            }
            // The four ornament templates share the type TemplateOrnamentProperties. Each is
            // created under its own key, such as "TemplateLineOrnamentProperties", and kept as a
            // separate object on the target.
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "TemplateTextBoxOrnamentProperties"))) {
                var source = this.TemplateTextBoxOrnamentProperties;
                if (source == default(TemplateOrnamentProperties)) {
                    throw new ArgumentException("Nested property 'TemplateTextBoxOrnamentProperties' in source must not be null.");
                }
                var nestedTarget = typedTarget.TemplateTextBoxOrnamentProperties;
                if (nestedTarget == default(TemplateOrnamentProperties)) {
                    nestedTarget = (TemplateOrnamentProperties)(recordFactory.Create(typeof(TemplateOrnamentProperties), "TemplateTextBoxOrnamentProperties", source) ?? new TemplateOrnamentProperties());
                    typedTarget.TemplateTextBoxOrnamentProperties = nestedTarget;
                }
                ManuscriptUtilities.ApplyProperties2(source, nestedTarget, recordFactory, filter);
            }
            // The line ornament template is reused or created independently of the text box
            // template above.
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "TemplateLineOrnamentProperties"))) {
                var source = this.TemplateLineOrnamentProperties;
                if (source == default(TemplateOrnamentProperties)) {
                    throw new ArgumentException("Nested property 'TemplateLineOrnamentProperties' in source must not be null.");
                }
                var nestedTarget = typedTarget.TemplateLineOrnamentProperties;
                if (nestedTarget == default(TemplateOrnamentProperties)) {
                    nestedTarget = (TemplateOrnamentProperties)(recordFactory.Create(typeof(TemplateOrnamentProperties), "TemplateLineOrnamentProperties", source) ?? new TemplateOrnamentProperties());
                    typedTarget.TemplateLineOrnamentProperties = nestedTarget;
                }
                ManuscriptUtilities.ApplyProperties2(source, nestedTarget, recordFactory, filter);
            }
            // The arrow ornament template follows the same steps under its own filter name and
            // key.
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "TemplateArrowOrnamentProperties"))) {
                var source = this.TemplateArrowOrnamentProperties;
                if (source == default(TemplateOrnamentProperties)) {
                    throw new ArgumentException("Nested property 'TemplateArrowOrnamentProperties' in source must not be null.");
                }
                var nestedTarget = typedTarget.TemplateArrowOrnamentProperties;
                if (nestedTarget == default(TemplateOrnamentProperties)) {
                    nestedTarget = (TemplateOrnamentProperties)(recordFactory.Create(typeof(TemplateOrnamentProperties), "TemplateArrowOrnamentProperties", source) ?? new TemplateOrnamentProperties());
                    typedTarget.TemplateArrowOrnamentProperties = nestedTarget;
                }
                ManuscriptUtilities.ApplyProperties2(source, nestedTarget, recordFactory, filter);
            }
            // The circle ornament template is the last of the four sharing
            // TemplateOrnamentProperties.
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "TemplateCircleOrnamentProperties"))) {
                var source = this.TemplateCircleOrnamentProperties;
                if (source == default(TemplateOrnamentProperties)) {
                    throw new ArgumentException("Nested property 'TemplateCircleOrnamentProperties' in source must not be null.");
                }
                var nestedTarget = typedTarget.TemplateCircleOrnamentProperties;
                if (nestedTarget == default(TemplateOrnamentProperties)) {
                    nestedTarget = (TemplateOrnamentProperties)(recordFactory.Create(typeof(TemplateOrnamentProperties), "TemplateCircleOrnamentProperties", source) ?? new TemplateOrnamentProperties());
                    typedTarget.TemplateCircleOrnamentProperties = nestedTarget;
                }
                ManuscriptUtilities.ApplyProperties2(source, nestedTarget, recordFactory, filter);
            }
            // The axis annotation, observation label and range paint templates each have a type of
            // their own. Each follows reuse-or-create under its property name.
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "TemplateLineAxisAnnotationProperties"))) {
                var source = this.TemplateLineAxisAnnotationProperties;
                if (source == default(TemplateAxisAnnotationProperties)) {
                    throw new ArgumentException("Nested property 'TemplateLineAxisAnnotationProperties' in source must not be null.");
                }
                var nestedTarget = typedTarget.TemplateLineAxisAnnotationProperties;
                if (nestedTarget == default(TemplateAxisAnnotationProperties)) {
                    nestedTarget = (TemplateAxisAnnotationProperties)(recordFactory.Create(typeof(TemplateAxisAnnotationProperties), "TemplateLineAxisAnnotationProperties", source) ?? new TemplateAxisAnnotationProperties());
                    typedTarget.TemplateLineAxisAnnotationProperties = nestedTarget;
                }
                ManuscriptUtilities.ApplyProperties2(source, nestedTarget, recordFactory, filter);
            }
            // Here the property and its type share the name
            // TemplateAxisAnnotationValueLabelProperties. The filter and factory key use that same
            // string.
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "TemplateAxisAnnotationValueLabelProperties"))) {
                var source = this.TemplateAxisAnnotationValueLabelProperties;
                if (source == default(TemplateAxisAnnotationValueLabelProperties)) {
                    throw new ArgumentException("Nested property 'TemplateAxisAnnotationValueLabelProperties' in source must not be null.");
                }
                var nestedTarget = typedTarget.TemplateAxisAnnotationValueLabelProperties;
                if (nestedTarget == default(TemplateAxisAnnotationValueLabelProperties)) {
                    nestedTarget = (TemplateAxisAnnotationValueLabelProperties)(recordFactory.Create(typeof(TemplateAxisAnnotationValueLabelProperties), "TemplateAxisAnnotationValueLabelProperties", source) ?? new TemplateAxisAnnotationValueLabelProperties());
                    typedTarget.TemplateAxisAnnotationValueLabelProperties = nestedTarget;
                }
                ManuscriptUtilities.ApplyProperties2(source, nestedTarget, recordFactory, filter);
            }
            // The observation label template is reused or created, then filled from the source.
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "TemplateObservationLabelProperties"))) {
                var source = this.TemplateObservationLabelProperties;
                if (source == default(TemplateObservationLabelProperties)) {
                    throw new ArgumentException("Nested property 'TemplateObservationLabelProperties' in source must not be null.");
                }
                var nestedTarget = typedTarget.TemplateObservationLabelProperties;
                if (nestedTarget == default(TemplateObservationLabelProperties)) {
                    nestedTarget = (TemplateObservationLabelProperties)(recordFactory.Create(typeof(TemplateObservationLabelProperties), "TemplateObservationLabelProperties", source) ?? new TemplateObservationLabelProperties());
                    typedTarget.TemplateObservationLabelProperties = nestedTarget;
                }
                ManuscriptUtilities.ApplyProperties2(source, nestedTarget, recordFactory, filter);
            }
            // The range paint template is separate from the RangePaint collection copied later.
            // Each has its own filter name.
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "TemplateRangePaintProperties"))) {
                var source = this.TemplateRangePaintProperties;
                if (source == default(TemplateRangePaintProperties)) {
                    throw new ArgumentException("Nested property 'TemplateRangePaintProperties' in source must not be null.");
                }
                var nestedTarget = typedTarget.TemplateRangePaintProperties;
                if (nestedTarget == default(TemplateRangePaintProperties)) {
                    nestedTarget = (TemplateRangePaintProperties)(recordFactory.Create(typeof(TemplateRangePaintProperties), "TemplateRangePaintProperties", source) ?? new TemplateRangePaintProperties());
                    typedTarget.TemplateRangePaintProperties = nestedTarget;
                }
                ManuscriptUtilities.ApplyProperties2(source, nestedTarget, recordFactory, filter);
            }
            // Eight numbered graph templates, TemplateGraphProperties1 through
            // TemplateGraphProperties8, are handled one at a time. A filter admitting only
            // "TemplateGraphProperties3" copies that template and leaves the other seven on the
            // target unchanged.
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "TemplateGraphProperties1"))) {
                var source = this.TemplateGraphProperties1;
                if (source == default(TemplateGraphProperties)) {
                    throw new ArgumentException("Nested property 'TemplateGraphProperties1' in source must not be null.");
                }
                var nestedTarget = typedTarget.TemplateGraphProperties1;
                if (nestedTarget == default(TemplateGraphProperties)) {
                    nestedTarget = (TemplateGraphProperties)(recordFactory.Create(typeof(TemplateGraphProperties), "TemplateGraphProperties1", source) ?? new TemplateGraphProperties());
                    typedTarget.TemplateGraphProperties1 = nestedTarget;
                }
                ManuscriptUtilities.ApplyProperties2(source, nestedTarget, recordFactory, filter);
            }
            // The second graph template uses the same type and steps as the first, under its own
            // key.
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "TemplateGraphProperties2"))) {
                var source = this.TemplateGraphProperties2;
                if (source == default(TemplateGraphProperties)) {
                    throw new ArgumentException("Nested property 'TemplateGraphProperties2' in source must not be null.");
                }
                var nestedTarget = typedTarget.TemplateGraphProperties2;
                if (nestedTarget == default(TemplateGraphProperties)) {
                    nestedTarget = (TemplateGraphProperties)(recordFactory.Create(typeof(TemplateGraphProperties), "TemplateGraphProperties2", source) ?? new TemplateGraphProperties());
                    typedTarget.TemplateGraphProperties2 = nestedTarget;
                }
                ManuscriptUtilities.ApplyProperties2(source, nestedTarget, recordFactory, filter);
            }
            // The third graph template is reused or created independently of its neighbours.
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "TemplateGraphProperties3"))) {
                var source = this.TemplateGraphProperties3;
                if (source == default(TemplateGraphProperties)) {
                    throw new ArgumentException("Nested property 'TemplateGraphProperties3' in source must not be null.");
                }
                var nestedTarget = typedTarget.TemplateGraphProperties3;
                if (nestedTarget == default(TemplateGraphProperties)) {
                    nestedTarget = (TemplateGraphProperties)(recordFactory.Create(typeof(TemplateGraphProperties), "TemplateGraphProperties3", source) ?? new TemplateGraphProperties());
                    typedTarget.TemplateGraphProperties3 = nestedTarget;
                }
                ManuscriptUtilities.ApplyProperties2(source, nestedTarget, recordFactory, filter);
            }
            // The fourth graph template follows the same reuse-or-create steps.
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "TemplateGraphProperties4"))) {
                var source = this.TemplateGraphProperties4;
                if (source == default(TemplateGraphProperties)) {
                    throw new ArgumentException("Nested property 'TemplateGraphProperties4' in source must not be null.");
                }
                var nestedTarget = typedTarget.TemplateGraphProperties4;
                if (nestedTarget == default(TemplateGraphProperties)) {
                    nestedTarget = (TemplateGraphProperties)(recordFactory.Create(typeof(TemplateGraphProperties), "TemplateGraphProperties4", source) ?? new TemplateGraphProperties());
                    typedTarget.TemplateGraphProperties4 = nestedTarget;
                }
                ManuscriptUtilities.ApplyProperties2(source, nestedTarget, recordFactory, filter);
            }
            // The fifth graph template is handled under the key "TemplateGraphProperties5".
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "TemplateGraphProperties5"))) {
                var source = this.TemplateGraphProperties5;
                if (source == default(TemplateGraphProperties)) {
                    throw new ArgumentException("Nested property 'TemplateGraphProperties5' in source must not be null.");
                }
                var nestedTarget = typedTarget.TemplateGraphProperties5;
                if (nestedTarget == default(TemplateGraphProperties)) {
                    nestedTarget = (TemplateGraphProperties)(recordFactory.Create(typeof(TemplateGraphProperties), "TemplateGraphProperties5", source) ?? new TemplateGraphProperties());
                    typedTarget.TemplateGraphProperties5 = nestedTarget;
                }
                ManuscriptUtilities.ApplyProperties2(source, nestedTarget, recordFactory, filter);
            }
            // The sixth graph template is created on the target only when it is missing.
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "TemplateGraphProperties6"))) {
                var source = this.TemplateGraphProperties6;
                if (source == default(TemplateGraphProperties)) {
                    throw new ArgumentException("Nested property 'TemplateGraphProperties6' in source must not be null.");
                }
                var nestedTarget = typedTarget.TemplateGraphProperties6;
                if (nestedTarget == default(TemplateGraphProperties)) {
                    nestedTarget = (TemplateGraphProperties)(recordFactory.Create(typeof(TemplateGraphProperties), "TemplateGraphProperties6", source) ?? new TemplateGraphProperties());
                    typedTarget.TemplateGraphProperties6 = nestedTarget;
                }
                ManuscriptUtilities.ApplyProperties2(source, nestedTarget, recordFactory, filter);
            }
            // The seventh graph template is filled in place when the target already has one.
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "TemplateGraphProperties7"))) {
                var source = this.TemplateGraphProperties7;
                if (source == default(TemplateGraphProperties)) {
                    throw new ArgumentException("Nested property 'TemplateGraphProperties7' in source must not be null.");
                }
                var nestedTarget = typedTarget.TemplateGraphProperties7;
                if (nestedTarget == default(TemplateGraphProperties)) {
                    nestedTarget = (TemplateGraphProperties)(recordFactory.Create(typeof(TemplateGraphProperties), "TemplateGraphProperties7", source) ?? new TemplateGraphProperties());
                    typedTarget.TemplateGraphProperties7 = nestedTarget;
                }
                ManuscriptUtilities.ApplyProperties2(source, nestedTarget, recordFactory, filter);
            }
            // The eighth graph template is the last numbered one.
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "TemplateGraphProperties8"))) {
                var source = this.TemplateGraphProperties8;
                if (source == default(TemplateGraphProperties)) {
                    throw new ArgumentException("Nested property 'TemplateGraphProperties8' in source must not be null.");
                }
                var nestedTarget = typedTarget.TemplateGraphProperties8;
                if (nestedTarget == default(TemplateGraphProperties)) {
                    nestedTarget = (TemplateGraphProperties)(recordFactory.Create(typeof(TemplateGraphProperties), "TemplateGraphProperties8", source) ?? new TemplateGraphProperties());
                    typedTarget.TemplateGraphProperties8 = nestedTarget;
                }
                ManuscriptUtilities.ApplyProperties2(source, nestedTarget, recordFactory, filter);
            }
            // OrnamentCollection cannot be created here. The target must already hold one, or an
            // ArgumentException is thrown after all earlier blocks have written to the target.
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "OrnamentCollection"))) {
                var source = this.OrnamentCollection;
                if (source == default(OrnamentCollectionProperties)) {
                    throw new ArgumentException("Nested property 'OrnamentCollection' in source must not be null.");
                }
                var nestedTarget = typedTarget.OrnamentCollection;
                if (nestedTarget == default(OrnamentCollectionProperties)) {
                    throw new ArgumentException("Nested target property 'OrnamentCollection' must not be null because it does not have a setter.");
                }
                ManuscriptUtilities.ApplyProperties2(source, nestedTarget, recordFactory, filter);
            }
            // AxisAnnotationCollection has the same requirement: both the source and target
            // instances must exist, and the target's instance is filled in place.
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "AxisAnnotationCollection"))) {
                var source = this.AxisAnnotationCollection;
                if (source == default(AxisAnnotationCollectionProperties)) {
                    throw new ArgumentException("Nested property 'AxisAnnotationCollection' in source must not be null.");
                }
                var nestedTarget = typedTarget.AxisAnnotationCollection;
                if (nestedTarget == default(AxisAnnotationCollectionProperties)) {
                    throw new ArgumentException("Nested target property 'AxisAnnotationCollection' must not be null because it does not have a setter.");
                }
                ManuscriptUtilities.ApplyProperties2(source, nestedTarget, recordFactory, filter);
            }
            // RangePaint, unlike the two collections above, is created through the factory when
            // the target lacks it.
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "RangePaint"))) {
                var source = this.RangePaint;
                if (source == default(RangePaintCollectionProperties)) {
                    throw new ArgumentException("Nested property 'RangePaint' in source must not be null.");
                }
                var nestedTarget = typedTarget.RangePaint;
                if (nestedTarget == default(RangePaintCollectionProperties)) {
                    nestedTarget = (RangePaintCollectionProperties)(recordFactory.Create(typeof(RangePaintCollectionProperties), "RangePaint", source) ?? new RangePaintCollectionProperties());
                    typedTarget.RangePaint = nestedTarget;
                }
                ManuscriptUtilities.ApplyProperties2(source, nestedTarget, recordFactory, filter);
            }
            // Panes follows reuse-or-create. An existing pane collection on the target keeps its
            // identity and receives the source contents.
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "Panes"))) {
                var source = this.Panes;
                if (source == default(PaneCollectionProperties)) {
                    throw new ArgumentException("Nested property 'Panes' in source must not be null.");
                }
                var nestedTarget = typedTarget.Panes;
                if (nestedTarget == default(PaneCollectionProperties)) {
                    nestedTarget = (PaneCollectionProperties)(recordFactory.Create(typeof(PaneCollectionProperties), "Panes", source) ?? new PaneCollectionProperties());
                    typedTarget.Panes = nestedTarget;
                }
                ManuscriptUtilities.ApplyProperties2(source, nestedTarget, recordFactory, filter);
            }
            // The property is named FrequencyNameProperties while its type is
            // LocalizedFrequencyNameProperties. The filter and the factory key both use the
            // property name.
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "FrequencyNameProperties"))) {
                var source = this.FrequencyNameProperties;
                if (source == default(LocalizedFrequencyNameProperties)) {
                    throw new ArgumentException("Nested property 'FrequencyNameProperties' in source must not be null.");
                }
                var nestedTarget = typedTarget.FrequencyNameProperties;
                if (nestedTarget == default(LocalizedFrequencyNameProperties)) {
                    nestedTarget = (LocalizedFrequencyNameProperties)(recordFactory.Create(typeof(LocalizedFrequencyNameProperties), "FrequencyNameProperties", source) ?? new LocalizedFrequencyNameProperties());
                    typedTarget.FrequencyNameProperties = nestedTarget;
                }
                ManuscriptUtilities.ApplyProperties2(source, nestedTarget, recordFactory, filter);
            }
            // MagnitudeNameProperties shares its name with its type and follows the same
            // reuse-or-create steps.
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "MagnitudeNameProperties"))) {
                var source = this.MagnitudeNameProperties;
                if (source == default(MagnitudeNameProperties)) {
                    throw new ArgumentException("Nested property 'MagnitudeNameProperties' in source must not be null.");
                }
                var nestedTarget = typedTarget.MagnitudeNameProperties;
                if (nestedTarget == default(MagnitudeNameProperties)) {
                    nestedTarget = (MagnitudeNameProperties)(recordFactory.Create(typeof(MagnitudeNameProperties), "MagnitudeNameProperties", source) ?? new MagnitudeNameProperties());
                    typedTarget.MagnitudeNameProperties = nestedTarget;
                }
                ManuscriptUtilities.ApplyProperties2(source, nestedTarget, recordFactory, filter);
            }
            // Channels is the final step and differs from the blocks above. Both lists are read
            // before the null checks, and both must exist. Pairing the graph groups between them
            // is left to ManuscriptUtilities.ForEach with the same factory and filter. The
            // target's list object itself is never replaced.
            if ((filter == default(Func<Object, String, Boolean>) || filter(this, "Channels"))) {
                var source = this.Channels;
                var nestedTarget = typedTarget.Channels;
                if (source == default(ObservableCollection<TimeChartGraphGroupProperties>)) {
                    throw new ArgumentException("Channel source list 'Channels' must not be null.");
                }
                if (nestedTarget == default(ObservableCollection<TimeChartGraphGroupProperties>)) {
                    throw new ArgumentException("Channel target list 'Channels' must not be null.");
                }
                // The element type is given explicitly as TimeChartGraphGroupProperties, matching
                // the ObservableCollection type of both lists.
                ManuscriptUtilities.ForEach<TimeChartGraphGroupProperties>(source, nestedTarget, recordFactory, filter);
            }
        }
    }
}
