/*
 * Holds one entity's rate-of-change choice, made of a method, a length unit and a length, as
 * observable view-model properties. It turns that choice into a short description, into channel
 * properties for CalculationManager, and into XML. A Method of None marks the setting inactive: it
 * then gives no channel properties, writes nothing to XML and is described as "None". Attributes
 * passed to Initialize only change the wording of the description.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;
using ZallaRen;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;
using CommunityToolkit.Mvvm.ComponentModel;
using ZallaRen.Analytics.Analyses.RateOfChange;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.RateOfChange;
using ZallaRen.Common.Extensions;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.Excel.Core.EmbeddedDataStore.SeriesData
{
    public sealed partial class RateOfChangeAnalysisSetting : ViewModelBase, IExcelSupportedAnalysis, IXmlLoadSave
    {
        /// <summary>
        /// Null until Initialize runs; only Description reads it.
        /// </summary>
        private MetaAttributeCollection m_meta;

        public RateOfChangeAnalysisSetting()
        {
            // Length starts at 1, the same value LoadFromXml falls back to when its Length element
            // gives no value.
            this.Length = 1;
        }

        public void Initialize(MetaAttributeCollection meta)
        {
            this.m_meta = meta;
        }

        /// <summary>
        /// The generated Method property also raises a change for Description, since the
        /// description is built from it; Unit and Length below do the same.
        /// </summary>
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(Description))]
        private RateOfChangeMethod m_method;

        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(Description))]
        private StandardLengthUnit m_unit;

        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(Description))]
        private int m_length;

        /// <summary>
        /// For example, ChangeOverPeriodValue with Length 3 gives "c.o.p. val 3" followed by the
        /// unit's enum name in lower case. A method with no case below gives null.
        /// </summary>
        public string Description
        {
            get
            {
                if (this.Method == RateOfChangeMethod.None)
                {
                    return "None";
                }

                var unitToString = this.Unit.ToString().ToLower(CultureInfo.InvariantCulture);

                switch (this.Method)
                {
                    case RateOfChangeMethod.ChangeOverPeriodValue:
                        return string.Format(CultureInfo.CurrentCulture, "c.o.p. val {0} {1}", this.Length, unitToString);
                    case RateOfChangeMethod.ChangeOverPeriodPercentage:
                        // The percentage and log variants say "c.y.t.d." instead of "c.o.p." when
                        // ContainsAny finds "MoveBase" with "chgytdpy100" in the attributes;
                        // before Initialize runs, the c.o.p. wording is used.
                        var chgytdpy100 = this.m_meta != null && this.m_meta.ContainsAny("MoveBase", "chgytdpy100");
                        return chgytdpy100
                            ? string.Format(CultureInfo.CurrentCulture, "c.y.t.d. {0} {1}", this.Length, unitToString)
                            : string.Format(CultureInfo.CurrentCulture, "c.o.p. {0} {1}", this.Length, unitToString);
                    case RateOfChangeMethod.AnnualRateValue:
                        return string.Format(CultureInfo.CurrentCulture, "a.r. val {0} {1}", this.Length, unitToString);
                    case RateOfChangeMethod.AnnualRatePercentage:
                        return string.Format(CultureInfo.CurrentCulture, "a.r. {0} {1}", this.Length, unitToString);
                    case RateOfChangeMethod.LogChangeOverPeriod:
                        var chgytdpy100Log = this.m_meta != null && this.m_meta.ContainsAny("MoveBase", "chgytdpy100");
                        return chgytdpy100Log
                            ? string.Format(CultureInfo.CurrentCulture, "log c.y.t.d. {0} {1}", this.Length, unitToString)
                            : string.Format(CultureInfo.CurrentCulture, "log c.o.p. {0} {1}", this.Length, unitToString);
                    default:
                        return default;
                }
            }
        }

        public IAnalysisInformation AnalysisInformation => RateOfChangeAnalysis.RateOfChangeAnalysisInformation;


        /// <summary>
        /// Each read builds a new object, and None gives null, which CalculationManager takes to
        /// mean no rate-of-change channel for the entity.
        /// </summary>
        public object ChannelProperties =>
            this.Method == RateOfChangeMethod.None ? null : new RateOfChangeChannelProperties
            {
                Method = this.Method,
                Unit = this.Unit,
                Length = this.Length
            };

        /**
         * * Whether the rate of change setting is active, when the setting is none, it will be inactive.
         */
        public bool IsActive => this.Method != RateOfChangeMethod.None;

        /// <summary>
        /// Reads Method, Unit and Length as direct children of the element it is given, while
        /// SaveToXml nests them inside an "Analysis" child, so callers must pass that child.
        /// Integers are cast to the enums without a range check.
        /// </summary>
        public void LoadFromXml(XElement document)
        {
            // A null result from the cast becomes 0 for Method and Unit, and 1 for Length.
            var method = ((int?)document.ElementOrThrow("Method")).GetValueOrDefault();
            this.Method = (RateOfChangeMethod)method;

            var unit = ((int?)document.ElementOrThrow("Unit")).GetValueOrDefault();
            this.Unit = (StandardLengthUnit)unit;

            this.Length = ((int?)document.ElementOrThrow("Length")) ?? 1;
        }

        public void SaveToXml(XElement document)
        {
            // A None setting writes no element, so loading it back means keeping the defaults
            // rather than reading an element.
            if (this.Method != RateOfChangeMethod.None)
            {
                // only need to store the if method is not none
                var result = new XElement("Analysis");
                result.Add(new XAttribute("Name", this.AnalysisInformation.AnalysisName));
                result.Add(new XElement("Length", this.Length));
                result.Add(new XElement("Method", (int)this.Method));
                result.Add(new XElement("Unit", (int)this.Unit));
                document.Add(result);
            }
        }

        /// <summary>
        /// Copies through the properties, so change notifications are raised; the attribute
        /// collection reference is shared, not cloned.
        /// </summary>
        public void CopyFromSetting(RateOfChangeAnalysisSetting source)
        {
            this.Method = source.Method;
            this.Length = source.Length;
            this.Unit = source.Unit;
            this.m_meta = source.m_meta;
        }
    }
}
