/*
 * Adds display and validation behaviour to a SmoothingMethodDefinition row. The central switch is
 * IsOrdinal (Frequency equal to "ordinal"). When it holds, several Actual/Current properties
 * report Observation units and the Lambda factor type whatever is stored in the base. Their
 * setters still write the base values. The OnPropertyChanged override re-raises the names of
 * derived properties whenever a base property they read changes, so bindings to them stay current.
 * The indexer supplies per-column validation messages for IDataErrorInfo.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.Smoothing;
using ZallaRen.Common.Entities;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.ViewModels;
using Smoothing = ZallaRen.AnalyticsProperties.Analyses.Smoothing;

namespace Belnetor.MainApp.Documents
{
    public sealed class SmoothingMethodDefinitionViewProperties : SmoothingMethodDefinition, IDataErrorInfo, IStandardChannelView, IListChannel
    {
        /// <summary>
        /// Full set of HP factor types; ApplicableHpFilterFactorTypes filters it by IsOrdinal.
        /// </summary>
        private static readonly ValueDescription<HPFilterFactorType>[] HpFilterFactorTypes =
        {
            new ValueDescription<HPFilterFactorType>(HPFilterFactorType.FrequencyAdjusted, "Frequency adjusted"),
            new ValueDescription<HPFilterFactorType>(HPFilterFactorType.Lambda,            "Lambda"),
        };

        public ObservableCollection<IListChannel> ListChannels { get; } = new ObservableCollection<IListChannel>();

        string? m_description;
        bool m_hasInputError;
        bool m_isPassThroughByDefault;
        string? m_order;
        string? m_frequency;

        /// <summary>
        /// Falls back to AnalysisChannelId while no explicit order has been set; assigning null
        /// brings the fallback back.
        /// </summary>
        public string Order
        {
            get { return m_order ?? AnalysisChannelId; }
            set { UpdateProperty(ref m_order, value); }
        }

        public Thickness Margin
        {
            // Indents by 20 only when the row is not a list and has a ListId, i.e. it is a member
            // of a list; list rows and free-standing rows get 0.
            get { return new Thickness(IsList || (!IsList && ListId is null) ? 0 : 20, 0, 0, 0); }
        }

        public bool IsOrdinal
        {
            // Exact, case-sensitive comparison; a null Frequency counts as not ordinal.
            get { return Frequency == "ordinal"; }
        }

        /// <summary>
        /// Changes here are fanned out to every ordinal-dependent property by the Frequency case in
        /// OnPropertyChanged.
        /// </summary>
        [MetaProperty("Frequency")]
        public string Frequency
        {
            get { return m_frequency; }
            set { UpdateProperty(ref m_frequency, value); }
        }

        public StandardLengthUnit ActualShortPeriodUnit
        {
            // A unit set while ordinal is stored in ShortPeriodUnit but not shown until Frequency
            // stops being "ordinal".
            get { return IsOrdinal ? StandardLengthUnit.Observation : ShortPeriodUnit; }
            set { ShortPeriodUnit = value; }
        }

        public StandardLengthUnit ActualLongPeriodUnit
        {
            get { return IsOrdinal ? StandardLengthUnit.Observation : LongPeriodUnit; }
            set { LongPeriodUnit = value; }
        }

        public bool IsBaxterKingOrChristianoFitzgerald
        {
            get 
            {
                return Method == SmoothingMethod.ChristianoFitzgeralStationary
                       || Method == SmoothingMethod.ChristianoFitzgeraldRandomWalk
                       || Method == SmoothingMethod.BaxterKingFilter;
            }
        }

        public bool IsPassThroughByDefault
        {
            get { return m_isPassThroughByDefault; }
            set
            {
                // Raises nothing when the value is unchanged; CanSetPassThrough is derived from
                // this flag, so it is raised as well.
                if (value != m_isPassThroughByDefault)
                {
                    m_isPassThroughByDefault = value;
                    OnPropertyChanged("IsPassThroughByDefault");
                    OnPropertyChanged("CanSetPassThrough");
                }
            }
        }

        public bool CanSetPassThrough
        {
            get { return !IsPassThroughByDefault; }
        }

        public bool CanAdd
        {
            // Same condition under which Margin is 0: list rows and rows outside any list.
            get { return IsList || ListId is null; }
        }

        public string? Description
        {
            get { return m_description; }
            set { UpdateProperty(ref m_description, value); }
        }

        public bool HasInputError
        {
            get { return m_hasInputError; }
            set { UpdateProperty(ref m_hasInputError, value); }
        }

        public SeriesCalendar? Calendar { get; set; }

        public StandardLengthUnit CurrentUnit
        {
            get { return IsOrdinal ? StandardLengthUnit.Observation : base.Unit; }
            set { base.Unit = value; }
        }

        /// <summary>
        /// Ordinal rows are forced to Lambda, matching ApplicableHpFilterFactorTypes, which offers
        /// only Lambda for them.
        /// </summary>
        public HPFilterFactorType ActualFactorType
        {
            get { return IsOrdinal ? HPFilterFactorType.Lambda : base.FactorType; }
            set { base.FactorType = value; }
        }

        /// <summary>
        /// Yields the header's fill-down name only for HP-filter rows whose ordinal state matches
        /// the source row; otherwise it returns null.
        /// </summary>
        public string? GetFactorTypeFillDownTargetName(
            SmoothingMethodDefinitionViewProperties source,
            DataGridHeaderContainer header)
        {
            if (!CanDoFactorSettings)
            {
                return null;
            }

            if (source.IsOrdinal == IsOrdinal)
            {
                return header.FillDownName;
            }

            return null;
        }

        public string? GetFactorTargetProperty(SmoothingChannelProperties source, DataGridHeaderContainer header)
        {
            if (!CanDoFactorSettings)
            {
                return null;
            }

            // Compares the stored FactorType, not ActualFactorType, so an ordinal row can match a
            // source by its hidden stored type.
            if (source.FactorType == FactorType)
            {
                return header.FillDownName;
            }

            return null;
        }

        /// <summary>
        /// Routes one editable value to Factor or Lambda. Example: an ordinal row whose stored
        /// FactorType is FrequencyAdjusted still reads and writes base.Lambda, because
        /// ActualFactorType is Lambda.
        /// </summary>
        public int LambdaFactor
        {
            get { return ActualFactorType == HPFilterFactorType.FrequencyAdjusted ? base.Factor : base.Lambda; }
            set
            {
                if (ActualFactorType == HPFilterFactorType.FrequencyAdjusted)
                {
                    base.Factor = value;
                }
                else
                {
                    base.Lambda = value;
                }
            }
        }

        /// <summary>
        /// Uses the same routing as LambdaFactor, so the value and its source always refer to the
        /// same base field.
        /// </summary>
        public string? LambdaFactorSource
        {
            get { return ActualFactorType == HPFilterFactorType.FrequencyAdjusted ? base.FactorSource : base.LambdaSource; }
            set
            {
                if (ActualFactorType == HPFilterFactorType.FrequencyAdjusted)
                {
                    base.FactorSource = value;
                }
                else
                {
                    base.LambdaSource = value;
                }
            }
        }

        public bool CanDoLengthSettings
        {
            get 
            {
                // Leaves length settings enabled only for the moving-average variants and
                // BaxterKingFilter.
                return Method != SmoothingMethod.None &&
                       Method != SmoothingMethod.HodrickPrescottFilter &&
                       Method != Smoothing.SmoothingMethod.OneSidedHodrickPrescottFilter &&
                       Method != Smoothing.SmoothingMethod.ChristianoFitzgeralStationary &&
                       Method != Smoothing.SmoothingMethod.ChristianoFitzgeraldRandomWalk;
            }
        }

        public bool CanDoFactorSettings
        {
            // True only for the two HP filter variants; the fill-down helpers above depend on it.
            get { return Method == Smoothing.SmoothingMethod.HodrickPrescottFilter || Method == Smoothing.SmoothingMethod.OneSidedHodrickPrescottFilter; }
        }

        public bool CanDoStdDevSettings
        {
            get { return Method != SmoothingMethod.None; }
        }

        public IEnumerable<ValueDescription<HPFilterFactorType>> ApplicableHpFilterFactorTypes
        {
            get
            {
                foreach (var factorType in HpFilterFactorTypes)
                {
                    // For ordinal rows FrequencyAdjusted is skipped, leaving Lambda as the single
                    // choice.
                    if (!IsOrdinal || factorType.Value != HPFilterFactorType.FrequencyAdjusted)
                    {
                        yield return factorType;
                    }
                }
            }
        }

        [SuppressMessage("ReSharper", "CyclomaticComplexity")]
        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // The original event is raised first, then the names of properties computed from it.
            base.OnPropertyChanged(e);

            switch (e.PropertyName)
            {
                // Frequency decides IsOrdinal, so every property that switches on IsOrdinal must
                // be re-raised.
                case "Frequency":
                    base.OnPropertyChanged("IsOrdinal");
                    base.OnPropertyChanged("ActualFactorType");
                    base.OnPropertyChanged("ApplicableHpFilterFactorTypes");
                    base.OnPropertyChanged("LambdaFactor");
                    base.OnPropertyChanged("CurrentUnit");
                    base.OnPropertyChanged("ActualShortPeriodUnit");
                    base.OnPropertyChanged("ActualLongPeriodUnit");
                    break;

                // LambdaFactor reads one of these two fields, so a change to either may change
                // what it shows.
                case "Factor":
                case "Lambda":
                    base.OnPropertyChanged("LambdaFactor");
                    break;
                    
                // The factor type picks which base field LambdaFactor maps to.
                case "FactorType":
                    base.OnPropertyChanged("LambdaFactor");
                    base.OnPropertyChanged("ActualFactorType");
                    break;

                // All four capability flags are computed from Method.
                case "Method":
                    base.OnPropertyChanged("IsBaxterKingOrChristianoFitzgerald");
                    base.OnPropertyChanged("CanDoStdDevSettings");
                    base.OnPropertyChanged("CanDoLengthSettings");
                    base.OnPropertyChanged("CanDoFactorSettings");
                    break;

                // Each unit maps one-to-one onto its ordinal-aware wrapper.
                case "Unit":
                    base.OnPropertyChanged("CurrentUnit");
                    break;

                case "ShortPeriodUnit":
                    base.OnPropertyChanged("ActualShortPeriodUnit");
                    break;

                case "LongPeriodUnit":
                    base.OnPropertyChanged("ActualLongPeriodUnit");
                    break;
            }
        }

        [SuppressMessage("ReSharper", "CyclomaticComplexity")]
        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "ConfidenceInterval":
                        // Both bounds are exclusive: 0 and 100 are rejected, 50 passes.
                        if (base.ConfidenceInterval <= 0 ||  base.ConfidenceInterval >= 100)
                        {
                            return @"Value should be a percentage > 0 and < 100";
                        }
                        break;

                    case "Factor":
                        // Factor 0 or negative is rejected; 1 is the smallest accepted value.
                        if (base.Factor < 1)
                        {
                            return @"Value should be greater than 0";
                        }
                        break;
                }

                // An empty string tells IDataErrorInfo the column is valid; columns other than the
                // two above are never flagged.
                return string.Empty;
            }
        }

        public string Error
        {
            // No object-level error is reported; all validation goes through the per-column
            // indexer.
            get { return string.Empty; }
        }
    }
}
