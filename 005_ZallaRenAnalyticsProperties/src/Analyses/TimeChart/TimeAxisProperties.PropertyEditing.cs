/*
 * Holds one source string for each variable-capable time axis property. The string names where the
 * target gets its value, and ApplyVariablesGenerated resolves it only when it starts with
 * Variable\. Each property's ManuscriptProperty attribute marks it as a source and names its
 * target through nameof, so renaming a target property keeps the link compiling. The store uses
 * the same XSource key names, and both the loader and ApplyTo copy these strings alongside the
 * values they point to.
 */
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Enums;
using ZallaRen.AnalyticsProperties;
using System.Text.Json.Serialization;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
    public partial class TimeAxisProperties
    {
        /// <summary>
        /// Every backing field starts null, meaning the target takes its value only from the store
        /// or its defaults.
        /// </summary>
        string m_customTitleSource;
        string m_titleModeSource;
        string m_displayRangeStartSource;
        string m_displayRangeEndSource;
        string m_startAtShortestSource;
        string m_endAtShortestSource;
        string m_tickMarkColorSource;
        string m_automaticLabelsSource;
        string m_minimumDetailSource;
        string m_manualStepLengthSource;
        string m_manualStepUnitSource;
        string m_includeCenturySource;
        string m_alignToLastYearSource;
        string m_majorFormatSource;
        string m_minorFormatSource;
        string m_abbreviationLevelSource;
        string m_displayRangeEndMarginSource;
        string m_showValueLabelsSource;

        /// <summary>
        /// IsSource marks this string as a link, and VariableTargets names the single property it
        /// feeds, checked at compile time through nameof.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(CustomTitle) })]
        public string CustomTitleSource { get => m_customTitleSource; set => SetProperty(ref m_customTitleSource, value); }

        /// <summary>
        /// The setter goes through SetProperty, while the target properties use UpdateProperty.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(TitleMode) })]
        public string TitleModeSource { get => m_titleModeSource; set => SetProperty(ref m_titleModeSource, value); }

        /// <summary>
        /// The two range ends have separate sources, so each end can be bound to a different
        /// variable.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(DisplayRangeStart) })]
        public string DisplayRangeStartSource { get => m_displayRangeStartSource; set => SetProperty(ref m_displayRangeStartSource, value); }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(DisplayRangeEnd) })]
        public string DisplayRangeEndSource { get => m_displayRangeEndSource; set => SetProperty(ref m_displayRangeEndSource, value); }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(StartAtShortest) })]
        public string StartAtShortestSource { get => m_startAtShortestSource; set => SetProperty(ref m_startAtShortestSource, value); }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(EndAtShortest) })]
        public string EndAtShortestSource { get => m_endAtShortestSource; set => SetProperty(ref m_endAtShortestSource, value); }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(TickMarkColor) })]
        public string TickMarkColorSource { get => m_tickMarkColorSource; set => SetProperty(ref m_tickMarkColorSource, value); }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(AutomaticLabels) })]
        public string AutomaticLabelsSource { get => m_automaticLabelsSource; set => SetProperty(ref m_automaticLabelsSource, value); }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(MinimumDetail) })]
        public string MinimumDetailSource { get => m_minimumDetailSource; set => SetProperty(ref m_minimumDetailSource, value); }

        /// <summary>
        /// The step length and step unit are linked to separate variables.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(ManualStepLength) })]
        public string ManualStepLengthSource { get => m_manualStepLengthSource; set => SetProperty(ref m_manualStepLengthSource, value); }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(ManualStepUnit) })]
        public string ManualStepUnitSource { get => m_manualStepUnitSource; set => SetProperty(ref m_manualStepUnitSource, value); }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(IncludeCentury) })]
        public string IncludeCenturySource { get => m_includeCenturySource; set => SetProperty(ref m_includeCenturySource, value); }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(AlignToLastYear) })]
        public string AlignToLastYearSource { get => m_alignToLastYearSource; set => SetProperty(ref m_alignToLastYearSource, value); }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(MajorFormat) })]
        public string MajorFormatSource { get => m_majorFormatSource; set => SetProperty(ref m_majorFormatSource, value); }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(MinorFormat) })]
        public string MinorFormatSource { get => m_minorFormatSource; set => SetProperty(ref m_minorFormatSource, value); }

        /// <summary>
        /// Document values reaching AbbreviationLevel through this source are unboxed as bools and
        /// mapped by ConvertAbbrevationLevel.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(AbbreviationLevel) })]
        public string AbbreviationLevelSource { get => m_abbreviationLevelSource; set => SetProperty(ref m_abbreviationLevelSource, value); }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(DisplayRangeEndMargin) })]
        public string DisplayRangeEndMarginSource { get => m_displayRangeEndMarginSource; set => SetProperty(ref m_displayRangeEndMarginSource, value); }

        /// <summary>
        /// This is the last source; its target is ShowValueLabels.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(ShowValueLabels) })]
        public string ShowValueLabelsSource { get => m_showValueLabelsSource; set => SetProperty(ref m_showValueLabelsSource, value); }
    }
}
