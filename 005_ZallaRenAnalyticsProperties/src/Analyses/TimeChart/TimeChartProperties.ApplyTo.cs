/*
 * Copies the settings of one time chart's property object onto another, either in full or narrowed
 * by a caller-supplied predicate on member names. ApplyTo first lets the base class copy its own
 * members, then, only when the target is also a TimeChartProperties, assigns each simple value and
 * its paired ...Source member directly. It then walks the nested settings objects and collections,
 * passing their contents to ManuscriptUtilities.ApplyProperties2 or ManuscriptUtilities.ForEach
 * with the same factory and predicate. Nested objects missing on the target are produced by the
 * record factory or a parameterless constructor, but three collection-style members are never
 * assigned here and must already exist on the target. A null nested member on the source, or on
 * one of those three target members, stops the copy with an exception and leaves everything
 * assigned before it in place.
 */
using System;
using System.ComponentModel;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
    public partial class TimeChartProperties : VariableProperties, IPaneProperties, INotifyPropertyChanged, IChartPresentationSize, IChartPresentation
    {
        /// <summary>
        /// Pushes this instance's values into target. The filter is called as filter(this, name),
        /// with the source object rather than the target as its first argument, and a true result
        /// lets that member through. A null filter copies every member. recordFactory and filter
        /// are handed unchanged to the base call and to every nested helper call in this method, so
        /// the caller supplies them once for the whole tree.
        /// </summary>
        public override void ApplyTo(VariableProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            // Only target is checked up front. recordFactory is not checked here, and this method
            // calls it only when a nested target member has to be produced; for Background that
            // happens on every run.
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            // The base copy runs before the type test below. A target of some other
            // VariableProperties type therefore still receives the base-class members, and the
            // method then returns without changing anything else.
            base.ApplyTo(target, recordFactory, filter);

            // The as cast yields null for any target that is neither a TimeChartProperties nor
            // derived from one. That case is a silent no-op here rather than an error.
            var targetItem = target as TimeChartProperties;
            // Returning here also means the filter is never asked about any of the member names
            // below, so a predicate that counts or logs its calls sees only whatever the base
            // class asked.
            if (targetItem == null)
            {
                return;
            }
        
            // Every block below follows one pattern. A null filter short-circuits, so the
            // predicate is never called; otherwise it is asked once for each member name. For
            // example, with filter = (o, n) => n == nameof(PaneIndex) || n == nameof(PaneHeight),
            // only those two assignments run at this level. Every other block is skipped,
            // including the nested blocks further down, and their null checks are skipped with
            // them.
            if (filter == null || filter(this, nameof(SaveAllProperties)))
            {
                // Direct assignment hands over whatever the getter returns. For a value type the
                // target gets its own copy, while for a reference type both objects end up holding
                // the same instance.
                targetItem.SaveAllProperties = this.SaveAllProperties;
            }
            if (filter == null || filter(this, nameof(LineGraphGroupReversedZOrder)))
            {
                targetItem.LineGraphGroupReversedZOrder = this.LineGraphGroupReversedZOrder;
            }
            if (filter == null || filter(this, nameof(GraphGroupsReversedZOrder)))
            {
                targetItem.GraphGroupsReversedZOrder = this.GraphGroupsReversedZOrder;
            }
            // PaneContext, like SaveAllProperties and Calendar, has no paired ...Source member
            // copied in this method, so only the value itself travels.
            if (filter == null || filter(this, nameof(PaneContext)))
            {
                targetItem.PaneContext = this.PaneContext;
            }
            if (filter == null || filter(this, nameof(PaneIndex)))
            {
                targetItem.PaneIndex = this.PaneIndex;
            }
            if (filter == null || filter(this, nameof(PaneHeight)))
            {
                targetItem.PaneHeight = this.PaneHeight;
            }
            // BackgroundColor is a plain value copied here. It is separate from the nested
            // Background object further down, which has its own block and always receives a fresh
            // target instance.
            if (filter == null || filter(this, nameof(BackgroundColor)))
            {
                targetItem.BackgroundColor = this.BackgroundColor;
            }
            if (filter == null || filter(this, nameof(BorderColor)))
            {
                targetItem.BorderColor = this.BorderColor;
            }
            if (filter == null || filter(this, nameof(DefaultFontFamily)))
            {
                targetItem.DefaultFontFamily = this.DefaultFontFamily;
            }
            if (filter == null || filter(this, nameof(DefaultGraphMargin)))
            {
                targetItem.DefaultGraphMargin = this.DefaultGraphMargin;
            }
            if (filter == null || filter(this, nameof(DefaultGroupMargin)))
            {
                targetItem.DefaultGroupMargin = this.DefaultGroupMargin;
            }
            if (filter == null || filter(this, nameof(BorderWidth)))
            {
                targetItem.BorderWidth = this.BorderWidth;
            }
            if (filter == null || filter(this, nameof(BorderRounding)))
            {
                targetItem.BorderRounding = this.BorderRounding;
            }
            if (filter == null || filter(this, nameof(BorderPadding)))
            {
                targetItem.BorderPadding = this.BorderPadding;
            }
            if (filter == null || filter(this, nameof(ChartInkData)))
            {
                targetItem.ChartInkData = this.ChartInkData;
            }
            if (filter == null || filter(this, nameof(DefaultObservationLabelText)))
            {
                targetItem.DefaultObservationLabelText = this.DefaultObservationLabelText;
            }
            if (filter == null || filter(this, nameof(DefaultAxisValueLabelText)))
            {
                targetItem.DefaultAxisValueLabelText = this.DefaultAxisValueLabelText;
            }
            if (filter == null || filter(this, nameof(DefaultHorizontalAxisValueLabelText)))
            {
                targetItem.DefaultHorizontalAxisValueLabelText = this.DefaultHorizontalAxisValueLabelText;
            }
            if (filter == null || filter(this, nameof(LocaleName)))
            {
                targetItem.LocaleName = this.LocaleName;
            }
            if (filter == null || filter(this, nameof(RightAxisDesignator)))
            {
                targetItem.RightAxisDesignator = this.RightAxisDesignator;
            }
            if (filter == null || filter(this, nameof(LeftAxisDesignator)))
            {
                targetItem.LeftAxisDesignator = this.LeftAxisDesignator;
            }
            if (filter == null || filter(this, nameof(ThousandSeparator)))
            {
                targetItem.ThousandSeparator = this.ThousandSeparator;
            }
            if (filter == null || filter(this, nameof(PaneMargin)))
            {
                targetItem.PaneMargin = this.PaneMargin;
            }
            if (filter == null || filter(this, nameof(IncludeSeriesAutomatically)))
            {
                targetItem.IncludeSeriesAutomatically = this.IncludeSeriesAutomatically;
            }
            if (filter == null || filter(this, nameof(DefaultLegendText)))
            {
                targetItem.DefaultLegendText = this.DefaultLegendText;
            }
            if (filter == null || filter(this, nameof(DefaultAxisValueLabelsIsEnabled)))
            {
                targetItem.DefaultAxisValueLabelsIsEnabled = this.DefaultAxisValueLabelsIsEnabled;
            }
            if (filter == null || filter(this, nameof(DefaultHorizontalAxisValueLabelsIsEnabled)))
            {
                targetItem.DefaultHorizontalAxisValueLabelsIsEnabled = this.DefaultHorizontalAxisValueLabelsIsEnabled;
            }
            if (filter == null || filter(this, nameof(DefaultAxisAnnotationLabelsIsEnabled)))
            {
                targetItem.DefaultAxisAnnotationLabelsIsEnabled = this.DefaultAxisAnnotationLabelsIsEnabled;
            }
            if (filter == null || filter(this, nameof(DataLanguage)))
            {
                targetItem.DataLanguage = this.DataLanguage;
            }
            // The animation members are independent assignments with separate filter calls. A
            // predicate that passes AnimationDelay but not AnimationDuration leaves the target's
            // duration as it was.
            if (filter == null || filter(this, nameof(AnimateState)))
            {
                targetItem.AnimateState = this.AnimateState;
            }
            if (filter == null || filter(this, nameof(AnimationDelay)))
            {
                targetItem.AnimationDelay = this.AnimationDelay;
            }
            if (filter == null || filter(this, nameof(AnimationDuration)))
            {
                targetItem.AnimationDuration = this.AnimationDuration;
            }
            if (filter == null || filter(this, nameof(ShowValuesOnHover)))
            {
                targetItem.ShowValuesOnHover = this.ShowValuesOnHover;
            }
            if (filter == null || filter(this, nameof(AnimationEndDelay)))
            {
                targetItem.AnimationEndDelay = this.AnimationEndDelay;
            }
            // Calendar is assigned directly rather than going through ApplyProperties2. Whatever
            // the getter returns is handed over as is, and no factory is consulted.
            if (filter == null || filter(this, nameof(Calendar)))
            {
                targetItem.Calendar = this.Calendar;
            }
            if (filter == null || filter(this, nameof(MinimumIndentationLeft)))
            {
                targetItem.MinimumIndentationLeft = this.MinimumIndentationLeft;
            }
            if (filter == null || filter(this, nameof(MinimumIndentationRight)))
            {
                targetItem.MinimumIndentationRight = this.MinimumIndentationRight;
            }
            if (filter == null || filter(this, nameof(MinimumIndentationTop)))
            {
                targetItem.MinimumIndentationTop = this.MinimumIndentationTop;
            }
            if (filter == null || filter(this, nameof(MinimumIndentationBottom)))
            {
                targetItem.MinimumIndentationBottom = this.MinimumIndentationBottom;
            }
            // Unit, PresentationSizeInUnit and IsFixedSize are assigned as three separate members.
            // Nothing in this method keeps them consistent with one another, so a filter that
            // passes only one of them leaves the other two unchanged on the target.
            if (filter == null || filter(this, nameof(Unit)))
            {
                targetItem.Unit = this.Unit;
            }
            if (filter == null || filter(this, nameof(PresentationSizeInUnit)))
            {
                targetItem.PresentationSizeInUnit = this.PresentationSizeInUnit;
            }
            if (filter == null || filter(this, nameof(IsFixedSize)))
            {
                targetItem.IsFixedSize = this.IsFixedSize;
            }
            if (filter == null || filter(this, nameof(ShowLabels)))
            {
                targetItem.ShowLabels = this.ShowLabels;
            }
            if (filter == null || filter(this, nameof(IsLegacyShowLabels)))
            {
                targetItem.IsLegacyShowLabels = this.IsLegacyShowLabels;
            }
            // From here to the ActivatedVariableIds block, the ...Source counterparts of the
            // values above are copied in the same order as those values, and only after all the
            // values have been assigned. Because each counterpart has its own filter call, a
            // predicate can pass a value while holding back its ...Source member, or the reverse.
            if (filter == null || filter(this, nameof(LineGraphGroupReversedZOrderSource)))
            {
                targetItem.LineGraphGroupReversedZOrderSource = this.LineGraphGroupReversedZOrderSource;
            }
            if (filter == null || filter(this, nameof(GraphGroupsReversedZOrderSource)))
            {
                targetItem.GraphGroupsReversedZOrderSource = this.GraphGroupsReversedZOrderSource;
            }
            if (filter == null || filter(this, nameof(PaneIndexSource)))
            {
                targetItem.PaneIndexSource = this.PaneIndexSource;
            }
            if (filter == null || filter(this, nameof(PaneHeightSource)))
            {
                targetItem.PaneHeightSource = this.PaneHeightSource;
            }
            // BackgroundSource is the counterpart of BackgroundColor above. Its name lacks the
            // Color part, so a filter that matches on names must use BackgroundSource, not
            // BackgroundColorSource.
            if (filter == null || filter(this, nameof(BackgroundSource)))
            {
                targetItem.BackgroundSource = this.BackgroundSource;
            }
            if (filter == null || filter(this, nameof(BorderColorSource)))
            {
                targetItem.BorderColorSource = this.BorderColorSource;
            }
            if (filter == null || filter(this, nameof(DefaultFontFamilySource)))
            {
                targetItem.DefaultFontFamilySource = this.DefaultFontFamilySource;
            }
            if (filter == null || filter(this, nameof(DefaultGraphMarginSource)))
            {
                targetItem.DefaultGraphMarginSource = this.DefaultGraphMarginSource;
            }
            if (filter == null || filter(this, nameof(DefaultGroupMarginSource)))
            {
                targetItem.DefaultGroupMarginSource = this.DefaultGroupMarginSource;
            }
            if (filter == null || filter(this, nameof(BorderWidthSource)))
            {
                targetItem.BorderWidthSource = this.BorderWidthSource;
            }
            if (filter == null || filter(this, nameof(BorderRoundingSource)))
            {
                targetItem.BorderRoundingSource = this.BorderRoundingSource;
            }
            if (filter == null || filter(this, nameof(BorderPaddingSource)))
            {
                targetItem.BorderPaddingSource = this.BorderPaddingSource;
            }
            if (filter == null || filter(this, nameof(ChartInkDataSource)))
            {
                targetItem.ChartInkDataSource = this.ChartInkDataSource;
            }
            if (filter == null || filter(this, nameof(DefaultObservationLabelTextSource)))
            {
                targetItem.DefaultObservationLabelTextSource = this.DefaultObservationLabelTextSource;
            }
            if (filter == null || filter(this, nameof(DefaultAxisValueLabelTextSource)))
            {
                targetItem.DefaultAxisValueLabelTextSource = this.DefaultAxisValueLabelTextSource;
            }
            if (filter == null || filter(this, nameof(DefaultHorizontalAxisValueLabelTextSource)))
            {
                targetItem.DefaultHorizontalAxisValueLabelTextSource = this.DefaultHorizontalAxisValueLabelTextSource;
            }
            if (filter == null || filter(this, nameof(LocaleNameSource)))
            {
                targetItem.LocaleNameSource = this.LocaleNameSource;
            }
            if (filter == null || filter(this, nameof(RightAxisDesignatorSource)))
            {
                targetItem.RightAxisDesignatorSource = this.RightAxisDesignatorSource;
            }
            if (filter == null || filter(this, nameof(LeftAxisDesignatorSource)))
            {
                targetItem.LeftAxisDesignatorSource = this.LeftAxisDesignatorSource;
            }
            if (filter == null || filter(this, nameof(ThousandSeparatorSource)))
            {
                targetItem.ThousandSeparatorSource = this.ThousandSeparatorSource;
            }
            if (filter == null || filter(this, nameof(PaneMarginSource)))
            {
                targetItem.PaneMarginSource = this.PaneMarginSource;
            }
            if (filter == null || filter(this, nameof(IncludeSeriesAutomaticallySource)))
            {
                targetItem.IncludeSeriesAutomaticallySource = this.IncludeSeriesAutomaticallySource;
            }
            if (filter == null || filter(this, nameof(DefaultLegendTextSource)))
            {
                targetItem.DefaultLegendTextSource = this.DefaultLegendTextSource;
            }
            if (filter == null || filter(this, nameof(DefaultAxisValueLabelsIsEnabledSource)))
            {
                targetItem.DefaultAxisValueLabelsIsEnabledSource = this.DefaultAxisValueLabelsIsEnabledSource;
            }
            if (filter == null || filter(this, nameof(DefaultHorizontalAxisValueLabelsIsEnabledSource)))
            {
                targetItem.DefaultHorizontalAxisValueLabelsIsEnabledSource = this.DefaultHorizontalAxisValueLabelsIsEnabledSource;
            }
            if (filter == null || filter(this, nameof(DefaultAxisAnnotationLabelsIsEnabledSource)))
            {
                targetItem.DefaultAxisAnnotationLabelsIsEnabledSource = this.DefaultAxisAnnotationLabelsIsEnabledSource;
            }
            if (filter == null || filter(this, nameof(DataLanguageSource)))
            {
                targetItem.DataLanguageSource = this.DataLanguageSource;
            }
            if (filter == null || filter(this, nameof(AnimateStateSource)))
            {
                targetItem.AnimateStateSource = this.AnimateStateSource;
            }
            if (filter == null || filter(this, nameof(AnimationDelaySource)))
            {
                targetItem.AnimationDelaySource = this.AnimationDelaySource;
            }
            if (filter == null || filter(this, nameof(AnimationDurationSource)))
            {
                targetItem.AnimationDurationSource = this.AnimationDurationSource;
            }
            if (filter == null || filter(this, nameof(ShowValuesOnHoverSource)))
            {
                targetItem.ShowValuesOnHoverSource = this.ShowValuesOnHoverSource;
            }
            if (filter == null || filter(this, nameof(AnimationEndDelaySource)))
            {
                targetItem.AnimationEndDelaySource = this.AnimationEndDelaySource;
            }
            if (filter == null || filter(this, nameof(MinimumIndentationLeftSource)))
            {
                targetItem.MinimumIndentationLeftSource = this.MinimumIndentationLeftSource;
            }
            if (filter == null || filter(this, nameof(MinimumIndentationRightSource)))
            {
                targetItem.MinimumIndentationRightSource = this.MinimumIndentationRightSource;
            }
            if (filter == null || filter(this, nameof(MinimumIndentationTopSource)))
            {
                targetItem.MinimumIndentationTopSource = this.MinimumIndentationTopSource;
            }
            if (filter == null || filter(this, nameof(MinimumIndentationBottomSource)))
            {
                targetItem.MinimumIndentationBottomSource = this.MinimumIndentationBottomSource;
            }
            if (filter == null || filter(this, nameof(UnitSource)))
            {
                targetItem.UnitSource = this.UnitSource;
            }
            if (filter == null || filter(this, nameof(PresentationSizeInUnitSource)))
            {
                targetItem.PresentationSizeInUnitSource = this.PresentationSizeInUnitSource;
            }
            if (filter == null || filter(this, nameof(IsFixedSizeSource)))
            {
                targetItem.IsFixedSizeSource = this.IsFixedSizeSource;
            }
            if (filter == null || filter(this, nameof(ShowLabelsSource)))
            {
                targetItem.ShowLabelsSource = this.ShowLabelsSource;
            }
            if (filter == null || filter(this, nameof(IsLegacyShowLabelsSource)))
            {
                targetItem.IsLegacyShowLabelsSource = this.IsLegacyShowLabelsSource;
            }
            // ActivatedVariableIds is never assigned on the target; its contents are merged into
            // whatever instance the target already holds. A null on either side throws
            // ArgumentException, and every member copied by the blocks above stays applied on the
            // target, because nothing is rolled back.
            if (filter == null || filter(this, nameof(ActivatedVariableIds)))
            {
                // The source is read and checked first, so when both sides are null the exception
                // message names the source.
                var sourceNested = this.ActivatedVariableIds;
                if (sourceNested == null)
                {
                    throw new ArgumentException("Nested property 'ActivatedVariableIds' in source must not be null.");
                }
                var targetNested = targetItem.ActivatedVariableIds;
                // The target member is not created when missing, unlike most nested members below.
                // A target built without this object makes the call fail here whenever the filter
                // lets ActivatedVariableIds through.
                if (targetNested == null)
                {
                    throw new ArgumentException("Nested target property 'ActivatedVariableIds' must not be null because it does not have a setter.");
                }
                // The target's own instance is passed in and kept in place. No new object is made
                // for this member, and recordFactory only travels along for use inside the nested
                // copy.
                ManuscriptUtilities.ApplyProperties2(sourceNested, targetNested, recordFactory, filter);
            }
            // Background differs from the other nested objects because the target's current
            // Background is never reused. A new GradientColor is requested on every run, even when
            // the target already holds one.
            if (filter == null || filter(this, nameof(Background)))
            {
                var sourceNested = this.Background;
                if (sourceNested == null)
                {
                    throw new ArgumentException("Nested property 'Background' in source must not be null.");
                }
                // The factory receives the wanted type, the member name and the source object.
                // When it returns null, a parameterless GradientColor is used instead. A non-null
                // result of some other type makes the explicit cast throw InvalidCastException
                // before anything is assigned.
                var targetNested = (GradientColor) recordFactory.Create(typeof(GradientColor), "Background", sourceNested) ?? new GradientColor();
                if (targetNested == null)
                {
                   throw new InvalidOperationException("Could not create nested value for Background");
                }
                // The new object is filled before it is attached. If ApplyProperties2 throws, the
                // target still holds its previous Background.
                ManuscriptUtilities.ApplyProperties2(sourceNested, targetNested, recordFactory, filter);
                // This assignment replaces the target's Background reference, so the object it
                // held before is left untouched by this run.
                targetItem.Background = targetNested;
            }
            // From here on, nested objects follow a reuse-or-create rule. An existing target
            // instance is updated in place, and a new one is made only when the target's member is
            // null.
            if (filter == null || filter(this, nameof(HorizontalScale)))
            {
                var sourceNested = this.HorizontalScale;
                if (sourceNested == null)
                {
                    throw new ArgumentException("Nested property 'HorizontalScale' in source must not be null.");
                }
                var targetNested = targetItem.HorizontalScale;
                // Only a null target member triggers creation. For example, if
                // targetItem.HorizontalScale is already set, recordFactory is not called for it at
                // all, and ApplyProperties2 writes into that existing object.
                if (targetNested == null)
                {
                    // The name string passed to the factory is a literal that matches
                    // nameof(HorizontalScale). Renaming the member without editing the string
                    // changes what the factory receives, and the same holds for every literal in
                    // the blocks below.
                    targetNested = (TimeAxisProperties) recordFactory.Create(typeof(TimeAxisProperties), "HorizontalScale", sourceNested) ?? new TimeAxisProperties();
                    // The new instance is attached before its contents are applied, which is the
                    // reverse of the Background block. If the following call throws, the target
                    // keeps this partly filled object.
                    targetItem.HorizontalScale = targetNested;
                }
                // recordFactory and filter are forwarded unchanged, so nested members are copied
                // with the same factory and predicate that the caller gave to this method.
                ManuscriptUtilities.ApplyProperties2(sourceNested, targetNested, recordFactory, filter);
            }
            // HorizontalValueScale, MainScale and AlternateScale all use ValueAxisProperties but
            // are separate members. Each is requested under its own name string, so the factory
            // can tell them apart even though the type is the same.
            if (filter == null || filter(this, nameof(HorizontalValueScale)))
            {
                var sourceNested = this.HorizontalValueScale;
                if (sourceNested == null)
                {
                    throw new ArgumentException("Nested property 'HorizontalValueScale' in source must not be null.");
                }
                var targetNested = targetItem.HorizontalValueScale;
                if (targetNested == null)
                {
                    targetNested = (ValueAxisProperties) recordFactory.Create(typeof(ValueAxisProperties), "HorizontalValueScale", sourceNested) ?? new ValueAxisProperties();
                    targetItem.HorizontalValueScale = targetNested;
                }
                ManuscriptUtilities.ApplyProperties2(sourceNested, targetNested, recordFactory, filter);
            }
            if (filter == null || filter(this, nameof(MainScale)))
            {
                var sourceNested = this.MainScale;
                if (sourceNested == null)
                {
                    throw new ArgumentException("Nested property 'MainScale' in source must not be null.");
                }
                var targetNested = targetItem.MainScale;
                if (targetNested == null)
                {
                    targetNested = (ValueAxisProperties) recordFactory.Create(typeof(ValueAxisProperties), "MainScale", sourceNested) ?? new ValueAxisProperties();
                    targetItem.MainScale = targetNested;
                }
                ManuscriptUtilities.ApplyProperties2(sourceNested, targetNested, recordFactory, filter);
            }
            if (filter == null || filter(this, nameof(AlternateScale)))
            {
                var sourceNested = this.AlternateScale;
                if (sourceNested == null)
                {
                    throw new ArgumentException("Nested property 'AlternateScale' in source must not be null.");
                }
                var targetNested = targetItem.AlternateScale;
                if (targetNested == null)
                {
                    targetNested = (ValueAxisProperties) recordFactory.Create(typeof(ValueAxisProperties), "AlternateScale", sourceNested) ?? new ValueAxisProperties();
                    targetItem.AlternateScale = targetNested;
                }
                ManuscriptUtilities.ApplyProperties2(sourceNested, targetNested, recordFactory, filter);
            }
            // As in every nested block, a null source member throws even when the target already
            // holds a usable object. A caller who wants such a member left alone must have the
            // filter reject its name.
            if (filter == null || filter(this, nameof(MainTitle)))
            {
                var sourceNested = this.MainTitle;
                if (sourceNested == null)
                {
                    throw new ArgumentException("Nested property 'MainTitle' in source must not be null.");
                }
                var targetNested = targetItem.MainTitle;
                if (targetNested == null)
                {
                    targetNested = (MainTitleProperties) recordFactory.Create(typeof(MainTitleProperties), "MainTitle", sourceNested) ?? new MainTitleProperties();
                    targetItem.MainTitle = targetNested;
                }
                ManuscriptUtilities.ApplyProperties2(sourceNested, targetNested, recordFactory, filter);
            }
            if (filter == null || filter(this, nameof(Subtitle)))
            {
                var sourceNested = this.Subtitle;
                if (sourceNested == null)
                {
                    throw new ArgumentException("Nested property 'Subtitle' in source must not be null.");
                }
                var targetNested = targetItem.Subtitle;
                if (targetNested == null)
                {
                    targetNested = (SubtitleProperties) recordFactory.Create(typeof(SubtitleProperties), "Subtitle", sourceNested) ?? new SubtitleProperties();
                    targetItem.Subtitle = targetNested;
                }
                ManuscriptUtilities.ApplyProperties2(sourceNested, targetNested, recordFactory, filter);
            }
            if (filter == null || filter(this, nameof(Legend)))
            {
                var sourceNested = this.Legend;
                if (sourceNested == null)
                {
                    throw new ArgumentException("Nested property 'Legend' in source must not be null.");
                }
                var targetNested = targetItem.Legend;
                if (targetNested == null)
                {
                    targetNested = (LegendProperties) recordFactory.Create(typeof(LegendProperties), "Legend", sourceNested) ?? new LegendProperties();
                    targetItem.Legend = targetNested;
                }
                ManuscriptUtilities.ApplyProperties2(sourceNested, targetNested, recordFactory, filter);
            }
            if (filter == null || filter(this, nameof(GraphArea)))
            {
                var sourceNested = this.GraphArea;
                if (sourceNested == null)
                {
                    throw new ArgumentException("Nested property 'GraphArea' in source must not be null.");
                }
                var targetNested = targetItem.GraphArea;
                if (targetNested == null)
                {
                    targetNested = (GraphAreaProperties) recordFactory.Create(typeof(GraphAreaProperties), "GraphArea", sourceNested) ?? new GraphAreaProperties();
                    targetItem.GraphArea = targetNested;
                }
                ManuscriptUtilities.ApplyProperties2(sourceNested, targetNested, recordFactory, filter);
            }
            if (filter == null || filter(this, nameof(Copyright)))
            {
                var sourceNested = this.Copyright;
                if (sourceNested == null)
                {
                    throw new ArgumentException("Nested property 'Copyright' in source must not be null.");
                }
                var targetNested = targetItem.Copyright;
                if (targetNested == null)
                {
                    targetNested = (CopyrightProperties) recordFactory.Create(typeof(CopyrightProperties), "Copyright", sourceNested) ?? new CopyrightProperties();
                    targetItem.Copyright = targetNested;
                }
                ManuscriptUtilities.ApplyProperties2(sourceNested, targetNested, recordFactory, filter);
            }
            if (filter == null || filter(this, nameof(ToolTipStyle)))
            {
                var sourceNested = this.ToolTipStyle;
                if (sourceNested == null)
                {
                    throw new ArgumentException("Nested property 'ToolTipStyle' in source must not be null.");
                }
                var targetNested = targetItem.ToolTipStyle;
                if (targetNested == null)
                {
                    targetNested = (ToolTipStyleProperties) recordFactory.Create(typeof(ToolTipStyleProperties), "ToolTipStyle", sourceNested) ?? new ToolTipStyleProperties();
                    targetItem.ToolTipStyle = targetNested;
                }
                ManuscriptUtilities.ApplyProperties2(sourceNested, targetNested, recordFactory, filter);
            }
            // The four ornament templates share the type TemplateOrnamentProperties. Each block
            // reads and writes only its own member, so an instance created for one of them is
            // never reused for another.
            if (filter == null || filter(this, nameof(TemplateTextBoxOrnamentProperties)))
            {
                var sourceNested = this.TemplateTextBoxOrnamentProperties;
                if (sourceNested == null)
                {
                    throw new ArgumentException("Nested property 'TemplateTextBoxOrnamentProperties' in source must not be null.");
                }
                var targetNested = targetItem.TemplateTextBoxOrnamentProperties;
                if (targetNested == null)
                {
                    targetNested = (TemplateOrnamentProperties) recordFactory.Create(typeof(TemplateOrnamentProperties), "TemplateTextBoxOrnamentProperties", sourceNested) ?? new TemplateOrnamentProperties();
                    targetItem.TemplateTextBoxOrnamentProperties = targetNested;
                }
                ManuscriptUtilities.ApplyProperties2(sourceNested, targetNested, recordFactory, filter);
            }
            if (filter == null || filter(this, nameof(TemplateLineOrnamentProperties)))
            {
                var sourceNested = this.TemplateLineOrnamentProperties;
                if (sourceNested == null)
                {
                    throw new ArgumentException("Nested property 'TemplateLineOrnamentProperties' in source must not be null.");
                }
                var targetNested = targetItem.TemplateLineOrnamentProperties;
                if (targetNested == null)
                {
                    targetNested = (TemplateOrnamentProperties) recordFactory.Create(typeof(TemplateOrnamentProperties), "TemplateLineOrnamentProperties", sourceNested) ?? new TemplateOrnamentProperties();
                    targetItem.TemplateLineOrnamentProperties = targetNested;
                }
                ManuscriptUtilities.ApplyProperties2(sourceNested, targetNested, recordFactory, filter);
            }
            if (filter == null || filter(this, nameof(TemplateArrowOrnamentProperties)))
            {
                var sourceNested = this.TemplateArrowOrnamentProperties;
                if (sourceNested == null)
                {
                    throw new ArgumentException("Nested property 'TemplateArrowOrnamentProperties' in source must not be null.");
                }
                var targetNested = targetItem.TemplateArrowOrnamentProperties;
                if (targetNested == null)
                {
                    targetNested = (TemplateOrnamentProperties) recordFactory.Create(typeof(TemplateOrnamentProperties), "TemplateArrowOrnamentProperties", sourceNested) ?? new TemplateOrnamentProperties();
                    targetItem.TemplateArrowOrnamentProperties = targetNested;
                }
                ManuscriptUtilities.ApplyProperties2(sourceNested, targetNested, recordFactory, filter);
            }
            if (filter == null || filter(this, nameof(TemplateCircleOrnamentProperties)))
            {
                var sourceNested = this.TemplateCircleOrnamentProperties;
                if (sourceNested == null)
                {
                    throw new ArgumentException("Nested property 'TemplateCircleOrnamentProperties' in source must not be null.");
                }
                var targetNested = targetItem.TemplateCircleOrnamentProperties;
                if (targetNested == null)
                {
                    targetNested = (TemplateOrnamentProperties) recordFactory.Create(typeof(TemplateOrnamentProperties), "TemplateCircleOrnamentProperties", sourceNested) ?? new TemplateOrnamentProperties();
                    targetItem.TemplateCircleOrnamentProperties = targetNested;
                }
                ManuscriptUtilities.ApplyProperties2(sourceNested, targetNested, recordFactory, filter);
            }
            if (filter == null || filter(this, nameof(TemplateLineAxisAnnotationProperties)))
            {
                var sourceNested = this.TemplateLineAxisAnnotationProperties;
                if (sourceNested == null)
                {
                    throw new ArgumentException("Nested property 'TemplateLineAxisAnnotationProperties' in source must not be null.");
                }
                var targetNested = targetItem.TemplateLineAxisAnnotationProperties;
                if (targetNested == null)
                {
                    targetNested = (TemplateAxisAnnotationProperties) recordFactory.Create(typeof(TemplateAxisAnnotationProperties), "TemplateLineAxisAnnotationProperties", sourceNested) ?? new TemplateAxisAnnotationProperties();
                    targetItem.TemplateLineAxisAnnotationProperties = targetNested;
                }
                ManuscriptUtilities.ApplyProperties2(sourceNested, targetNested, recordFactory, filter);
            }
            if (filter == null || filter(this, nameof(TemplateAxisAnnotationValueLabelProperties)))
            {
                var sourceNested = this.TemplateAxisAnnotationValueLabelProperties;
                if (sourceNested == null)
                {
                    throw new ArgumentException("Nested property 'TemplateAxisAnnotationValueLabelProperties' in source must not be null.");
                }
                var targetNested = targetItem.TemplateAxisAnnotationValueLabelProperties;
                if (targetNested == null)
                {
                    targetNested = (TemplateAxisAnnotationValueLabelProperties) recordFactory.Create(typeof(TemplateAxisAnnotationValueLabelProperties), "TemplateAxisAnnotationValueLabelProperties", sourceNested) ?? new TemplateAxisAnnotationValueLabelProperties();
                    targetItem.TemplateAxisAnnotationValueLabelProperties = targetNested;
                }
                ManuscriptUtilities.ApplyProperties2(sourceNested, targetNested, recordFactory, filter);
            }
            if (filter == null || filter(this, nameof(TemplateObservationLabelProperties)))
            {
                var sourceNested = this.TemplateObservationLabelProperties;
                if (sourceNested == null)
                {
                    throw new ArgumentException("Nested property 'TemplateObservationLabelProperties' in source must not be null.");
                }
                var targetNested = targetItem.TemplateObservationLabelProperties;
                if (targetNested == null)
                {
                    targetNested = (TemplateObservationLabelProperties) recordFactory.Create(typeof(TemplateObservationLabelProperties), "TemplateObservationLabelProperties", sourceNested) ?? new TemplateObservationLabelProperties();
                    targetItem.TemplateObservationLabelProperties = targetNested;
                }
                ManuscriptUtilities.ApplyProperties2(sourceNested, targetNested, recordFactory, filter);
            }
            if (filter == null || filter(this, nameof(TemplateRangePaintProperties)))
            {
                var sourceNested = this.TemplateRangePaintProperties;
                if (sourceNested == null)
                {
                    throw new ArgumentException("Nested property 'TemplateRangePaintProperties' in source must not be null.");
                }
                var targetNested = targetItem.TemplateRangePaintProperties;
                if (targetNested == null)
                {
                    targetNested = (TemplateRangePaintProperties) recordFactory.Create(typeof(TemplateRangePaintProperties), "TemplateRangePaintProperties", sourceNested) ?? new TemplateRangePaintProperties();
                    targetItem.TemplateRangePaintProperties = targetNested;
                }
                ManuscriptUtilities.ApplyProperties2(sourceNested, targetNested, recordFactory, filter);
            }
            // TemplateGraphProperties1 through TemplateGraphProperties8 are eight separate members
            // of one type, copied one after another. A name-based filter must accept each of the
            // eight names to copy all of them.
            if (filter == null || filter(this, nameof(TemplateGraphProperties1)))
            {
                var sourceNested = this.TemplateGraphProperties1;
                if (sourceNested == null)
                {
                    throw new ArgumentException("Nested property 'TemplateGraphProperties1' in source must not be null.");
                }
                var targetNested = targetItem.TemplateGraphProperties1;
                if (targetNested == null)
                {
                    targetNested = (TemplateGraphProperties) recordFactory.Create(typeof(TemplateGraphProperties), "TemplateGraphProperties1", sourceNested) ?? new TemplateGraphProperties();
                    targetItem.TemplateGraphProperties1 = targetNested;
                }
                ManuscriptUtilities.ApplyProperties2(sourceNested, targetNested, recordFactory, filter);
            }
            if (filter == null || filter(this, nameof(TemplateGraphProperties2)))
            {
                var sourceNested = this.TemplateGraphProperties2;
                if (sourceNested == null)
                {
                    throw new ArgumentException("Nested property 'TemplateGraphProperties2' in source must not be null.");
                }
                var targetNested = targetItem.TemplateGraphProperties2;
                if (targetNested == null)
                {
                    targetNested = (TemplateGraphProperties) recordFactory.Create(typeof(TemplateGraphProperties), "TemplateGraphProperties2", sourceNested) ?? new TemplateGraphProperties();
                    targetItem.TemplateGraphProperties2 = targetNested;
                }
                ManuscriptUtilities.ApplyProperties2(sourceNested, targetNested, recordFactory, filter);
            }
            if (filter == null || filter(this, nameof(TemplateGraphProperties3)))
            {
                var sourceNested = this.TemplateGraphProperties3;
                if (sourceNested == null)
                {
                    throw new ArgumentException("Nested property 'TemplateGraphProperties3' in source must not be null.");
                }
                var targetNested = targetItem.TemplateGraphProperties3;
                if (targetNested == null)
                {
                    targetNested = (TemplateGraphProperties) recordFactory.Create(typeof(TemplateGraphProperties), "TemplateGraphProperties3", sourceNested) ?? new TemplateGraphProperties();
                    targetItem.TemplateGraphProperties3 = targetNested;
                }
                ManuscriptUtilities.ApplyProperties2(sourceNested, targetNested, recordFactory, filter);
            }
            if (filter == null || filter(this, nameof(TemplateGraphProperties4)))
            {
                var sourceNested = this.TemplateGraphProperties4;
                if (sourceNested == null)
                {
                    throw new ArgumentException("Nested property 'TemplateGraphProperties4' in source must not be null.");
                }
                var targetNested = targetItem.TemplateGraphProperties4;
                if (targetNested == null)
                {
                    targetNested = (TemplateGraphProperties) recordFactory.Create(typeof(TemplateGraphProperties), "TemplateGraphProperties4", sourceNested) ?? new TemplateGraphProperties();
                    targetItem.TemplateGraphProperties4 = targetNested;
                }
                ManuscriptUtilities.ApplyProperties2(sourceNested, targetNested, recordFactory, filter);
            }
            if (filter == null || filter(this, nameof(TemplateGraphProperties5)))
            {
                var sourceNested = this.TemplateGraphProperties5;
                if (sourceNested == null)
                {
                    throw new ArgumentException("Nested property 'TemplateGraphProperties5' in source must not be null.");
                }
                var targetNested = targetItem.TemplateGraphProperties5;
                if (targetNested == null)
                {
                    targetNested = (TemplateGraphProperties) recordFactory.Create(typeof(TemplateGraphProperties), "TemplateGraphProperties5", sourceNested) ?? new TemplateGraphProperties();
                    targetItem.TemplateGraphProperties5 = targetNested;
                }
                ManuscriptUtilities.ApplyProperties2(sourceNested, targetNested, recordFactory, filter);
            }
            if (filter == null || filter(this, nameof(TemplateGraphProperties6)))
            {
                var sourceNested = this.TemplateGraphProperties6;
                if (sourceNested == null)
                {
                    throw new ArgumentException("Nested property 'TemplateGraphProperties6' in source must not be null.");
                }
                var targetNested = targetItem.TemplateGraphProperties6;
                if (targetNested == null)
                {
                    targetNested = (TemplateGraphProperties) recordFactory.Create(typeof(TemplateGraphProperties), "TemplateGraphProperties6", sourceNested) ?? new TemplateGraphProperties();
                    targetItem.TemplateGraphProperties6 = targetNested;
                }
                ManuscriptUtilities.ApplyProperties2(sourceNested, targetNested, recordFactory, filter);
            }
            if (filter == null || filter(this, nameof(TemplateGraphProperties7)))
            {
                var sourceNested = this.TemplateGraphProperties7;
                if (sourceNested == null)
                {
                    throw new ArgumentException("Nested property 'TemplateGraphProperties7' in source must not be null.");
                }
                var targetNested = targetItem.TemplateGraphProperties7;
                if (targetNested == null)
                {
                    targetNested = (TemplateGraphProperties) recordFactory.Create(typeof(TemplateGraphProperties), "TemplateGraphProperties7", sourceNested) ?? new TemplateGraphProperties();
                    targetItem.TemplateGraphProperties7 = targetNested;
                }
                ManuscriptUtilities.ApplyProperties2(sourceNested, targetNested, recordFactory, filter);
            }
            if (filter == null || filter(this, nameof(TemplateGraphProperties8)))
            {
                var sourceNested = this.TemplateGraphProperties8;
                if (sourceNested == null)
                {
                    throw new ArgumentException("Nested property 'TemplateGraphProperties8' in source must not be null.");
                }
                var targetNested = targetItem.TemplateGraphProperties8;
                if (targetNested == null)
                {
                    targetNested = (TemplateGraphProperties) recordFactory.Create(typeof(TemplateGraphProperties), "TemplateGraphProperties8", sourceNested) ?? new TemplateGraphProperties();
                    targetItem.TemplateGraphProperties8 = targetNested;
                }
                ManuscriptUtilities.ApplyProperties2(sourceNested, targetNested, recordFactory, filter);
            }
            // OrnamentCollection, like AxisAnnotationCollection below and ActivatedVariableIds
            // above, is filled in place and is never created or assigned here. A target whose
            // collection is null makes the whole call fail at this point with ArgumentException.
            if (filter == null || filter(this, nameof(OrnamentCollection)))
            {
                var sourceNested = this.OrnamentCollection;
                if (sourceNested == null)
                {
                    throw new ArgumentException("Nested property 'OrnamentCollection' in source must not be null.");
                }
                // This is the target-side check. Earlier blocks have already written to the target
                // by now, so a failure here is not all-or-nothing.
                var targetNested = targetItem.OrnamentCollection;
                if (targetNested == null)
                {
                    throw new ArgumentException("Nested target property 'OrnamentCollection' must not be null because it does not have a setter.");
                }
                ManuscriptUtilities.ApplyProperties2(sourceNested, targetNested, recordFactory, filter);
            }
            if (filter == null || filter(this, nameof(AxisAnnotationCollection)))
            {
                var sourceNested = this.AxisAnnotationCollection;
                if (sourceNested == null)
                {
                    throw new ArgumentException("Nested property 'AxisAnnotationCollection' in source must not be null.");
                }
                var targetNested = targetItem.AxisAnnotationCollection;
                if (targetNested == null)
                {
                    throw new ArgumentException("Nested target property 'AxisAnnotationCollection' must not be null because it does not have a setter.");
                }
                ManuscriptUtilities.ApplyProperties2(sourceNested, targetNested, recordFactory, filter);
            }
            // RangePaint is a collection-type settings object, but unlike OrnamentCollection it
            // may be created through the factory when it is missing on the target.
            if (filter == null || filter(this, nameof(RangePaint)))
            {
                var sourceNested = this.RangePaint;
                if (sourceNested == null)
                {
                    throw new ArgumentException("Nested property 'RangePaint' in source must not be null.");
                }
                var targetNested = targetItem.RangePaint;
                if (targetNested == null)
                {
                    targetNested = (RangePaintCollectionProperties) recordFactory.Create(typeof(RangePaintCollectionProperties), "RangePaint", sourceNested) ?? new RangePaintCollectionProperties();
                    targetItem.RangePaint = targetNested;
                }
                ManuscriptUtilities.ApplyProperties2(sourceNested, targetNested, recordFactory, filter);
            }
            // Blocks run in a fixed order, so an exception in this block leaves all earlier
            // members, including nested ones, already applied to the target, while the name tables
            // and Channels below remain untouched.
            if (filter == null || filter(this, nameof(Panes)))
            {
                var sourceNested = this.Panes;
                if (sourceNested == null)
                {
                    throw new ArgumentException("Nested property 'Panes' in source must not be null.");
                }
                var targetNested = targetItem.Panes;
                if (targetNested == null)
                {
                    targetNested = (PaneCollectionProperties) recordFactory.Create(typeof(PaneCollectionProperties), "Panes", sourceNested) ?? new PaneCollectionProperties();
                    targetItem.Panes = targetNested;
                }
                ManuscriptUtilities.ApplyProperties2(sourceNested, targetNested, recordFactory, filter);
            }
            // The factory is asked for LocalizedFrequencyNameProperties, while the member itself
            // is called FrequencyNameProperties. The string passed is the member name, not the
            // type name.
            if (filter == null || filter(this, nameof(FrequencyNameProperties)))
            {
                var sourceNested = this.FrequencyNameProperties;
                if (sourceNested == null)
                {
                    throw new ArgumentException("Nested property 'FrequencyNameProperties' in source must not be null.");
                }
                var targetNested = targetItem.FrequencyNameProperties;
                if (targetNested == null)
                {
                    targetNested = (LocalizedFrequencyNameProperties) recordFactory.Create(typeof(LocalizedFrequencyNameProperties), "FrequencyNameProperties", sourceNested) ?? new LocalizedFrequencyNameProperties();
                    targetItem.FrequencyNameProperties = targetNested;
                }
                ManuscriptUtilities.ApplyProperties2(sourceNested, targetNested, recordFactory, filter);
            }
            if (filter == null || filter(this, nameof(MagnitudeNameProperties)))
            {
                var sourceNested = this.MagnitudeNameProperties;
                if (sourceNested == null)
                {
                    throw new ArgumentException("Nested property 'MagnitudeNameProperties' in source must not be null.");
                }
                var targetNested = targetItem.MagnitudeNameProperties;
                if (targetNested == null)
                {
                    targetNested = (MagnitudeNameProperties) recordFactory.Create(typeof(MagnitudeNameProperties), "MagnitudeNameProperties", sourceNested) ?? new MagnitudeNameProperties();
                    targetItem.MagnitudeNameProperties = targetNested;
                }
                ManuscriptUtilities.ApplyProperties2(sourceNested, targetNested, recordFactory, filter);
            }
            // Channels is the only member copied through ManuscriptUtilities.ForEach rather than
            // ApplyProperties2, with TimeChartGraphGroupProperties given as the element type.
            if (filter == null || filter(this, nameof(Channels)))
            {
                var sourceList = this.Channels;
                var targetList = targetItem.Channels;
                // Both lists are read before either check, but the source is still checked first,
                // so when both are null the message names the source list.
                if (sourceList == null)
                {
                    throw new ArgumentException("Channel source list 'Channels' must not be null.");
                }
                // Neither list is created or replaced. A target with a null Channels list makes
                // the call fail, in the same way as the in-place collections above.
                if (targetList == null)
                {
                    throw new ArgumentException("Channel target list 'Channels' must not be null.");
                }
                // This is the last step, and it runs only after every other accepted member has
                // been copied. An exception from the element copy therefore leaves the rest of the
                // target already updated, with the target's list object itself kept.
                ManuscriptUtilities.ForEach<TimeChartGraphGroupProperties>(sourceList, targetList, recordFactory, filter);
            }
        }
    }
}
