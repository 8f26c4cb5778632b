/*
 * Holds the settings for one series data store that is written into an Excel sheet: which series
 * to fetch, the date range, frequency and conversion methods, currency and the output layout. Most
 * settable properties raise change notifications so a bound view can follow edits. LoadFromXml and
 * SaveToXml turn these settings into child elements of a given XML element and back; several
 * optional elements are only written when set and take a default when missing on read. A single
 * obsolete conversion setting is mapped onto the newer pair of methods. CreateTask turns the
 * definition into a Raw or Processed calculation task through a Unity resolver, passing this same
 * instance as the IDataStoreDefinition.
 */
namespace Belnetor.Excel.Core.EmbeddedDataStore.SeriesData
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Linq;
    using System.Xml;
    using System.Xml.Linq;

    using global::ZallaRen;
    using global::ZallaRen.AnalyticsProperties.Analyses.SeriesList;
    using global::ZallaRen.Common;
    using global::ZallaRen.Common.Entities;
    using global::ZallaRen.Common.Extensions;
    using global::ZallaRen.Communication;
    using global::ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;
    using MetadataInclusion = global::ZallaRen.Analytics.ExcelEmbeddedDataStore.MetadataInclusion;
    using global::Belnetor.Excel.Core.Facades;
    using global::Belnetor.Excel.Core.Modules.OutputSettings;
    using global::ZallaRen.WpfClient.ViewModels;

    using Unity;
    using Unity.Resolution;

    /// <summary>
    /// The same object serves as the editable view model, the XML payload and the source of
    /// calculation tasks, so a property change here is seen by the UI, by the next SaveToXml and by
    /// any task created afterwards.
    /// </summary>
    public class SeriesDataStoreDefinition : ViewModelBase, IDataStoreDefinition, IAdditionalMetadataStoreDefinition, IOutputDefinition, IEmbeddedData, IXmlLoadSave, ICalculationTaskProvider
    {
        public bool CanSelectTarget { get; set; } = true;

        /// <summary>
        /// Saved on every SaveToXml as the integer value of the enum and read back with an integer
        /// cast, so renaming members is harmless but renumbering them changes stored meaning.
        /// </summary>
        public SeriesCalendarMergeMode MergeMode { get; set; } = SeriesCalendarMergeMode.AvailableInAny;

        /// <summary>
        /// Get-only; LoadFromXml appends identifiers split from one text element, and SaveToXml
        /// joins them with single spaces and omits the element when the list is empty.
        /// </summary>
        public IList<string> SuppressedDiscontinuedSeries { get; } = new List<string>();

        public IList<string> SuppressedAlternativeSeries { get; } = new List<string>();

        /// <summary>
        /// Exposed through Entities as an IList, so callers add and remove on this collection
        /// directly and its change events reach bound views.
        /// </summary>
        private readonly ObservableCollection<SeriesCalculationSetting> m_entities = new ObservableCollection<SeriesCalculationSetting>();

        /// <summary>
        /// Filled by LoadFromXml from the children of the MetaInclusion element and saved back in
        /// collection order.
        /// </summary>
        private readonly ICollection<MetadataInclusion> m_metaInclusions =
            new List<MetadataInclusion>();

        private string m_dataStoreName;
        /// <summary>
        /// The default of "Processed" makes UsesCommonCalendar true and makes CreateTask build a
        /// ProcessedCalculationTask until a loaded or assigned value says otherwise.
        /// </summary>
        private string m_dataStoreType = "Processed";
        /// <summary>
        /// The string "None" is the default held until an assignment or a load replaces it.
        /// </summary>
        private string m_currency = "None";
        /// <summary>
        /// Both dates start empty and are replaced on every LoadFromXml, since StartDate and
        /// EndDate are read whether or not their elements exist.
        /// </summary>
        private PointInTime m_startDate = PointInTime.Empty;
        private PointInTime m_endDate = PointInTime.Empty;
        private SeriesCalendarFrequency m_frequency = SeriesCalendarFrequency.Monthly;
        private FrequencyMode m_frequencyMode;
        private TitleMode m_titleMode;
        private MissingValueMethod m_missingValueMethod = MissingValueMethod.None;
        private ToLowerFrequencyConversionMethod m_toLowerFrequencyConversionMethod;
        private ToHigherFrequencyConversionMethod m_toHigherFrequencyConversionMethod;
        private PartialPeriodsToLowerMethod m_partialPeriodsToLowerMethod;
        private CurrencyConversionMethod m_currencyConversionMethod;
        private ExcelOutputOrientation m_outputOrientation;
        private ExcelOutputOrder m_outputOrder;
        private ExcelPeriodDateType m_periodDateType;
        private ExcelMissingValueOutput m_excelMissingValueOutput;
        /// <summary>
        /// Kept only to hand on to a RawCalculationTask in CreateTask.
        /// </summary>
        private readonly IClock m_clock;
        private bool m_titlesAsLink;

        /// <summary>
        /// The five output settings are copied once as starting values; later changes to
        /// outputSettings do not reach this instance, and a load may overwrite them again.
        /// </summary>
        public SeriesDataStoreDefinition(IOutputSettings outputSettings, IClock clock)
        {
            // A null outputSettings throws here, before any field is read from it.
            ArgumentNullExceptionEx.ThrowIfNull(outputSettings, nameof(outputSettings));
            this.m_outputOrientation = outputSettings.OutputOrientation;
            this.m_outputOrder = outputSettings.OutputOrder;
            this.m_excelMissingValueOutput = outputSettings.MissingValueOutput;
            this.m_titlesAsLink = outputSettings.TitleAsLink;
            this.m_periodDateType = outputSettings.PeriodDateType;
            this.m_clock = clock;
        }

        /// <summary>
        /// Stored only when true; LoadFromXml reads a missing element as false, so both states
        /// survive a round trip.
        /// </summary>
        public bool TitlesAsLink
        {
            get
            {
                return this.m_titlesAsLink;
            }
            set
            {
                if (value != this.m_titlesAsLink)
                {
                    this.m_titlesAsLink = value;
                    this.OnPropertyChanged(nameof(this.TitlesAsLink));
                }
            }
        }

        public string DataStoreName
        {
            get
            {
                return m_dataStoreName;
            }
            set
            {
                if (m_dataStoreName != value)
                {
                    m_dataStoreName = value;
                    OnPropertyChanged(nameof(DataStoreName));
                }
            }
        }

        /// <summary>
        /// Unlike DataStoreName, a load only overwrites this when the element exists. SaveToXml
        /// always writes it, so a null name becomes an empty element and comes back as an empty
        /// string.
        /// </summary>
        public string DataStoreSheetName { get; set; }
        /// <summary>
        /// A null Vintage is not written, and the nullable cast on load yields null again when the
        /// element is missing.
        /// </summary>
        public DateTimeOffset? Vintage { get; set; }
        /// <summary>
        /// Any text is stored, but CreateTask only accepts "Raw" or "Processed" exactly, and
        /// UsesCommonCalendar only checks for "Processed".
        /// </summary>
        public string DataStoreType
        {
            get
            {
                return m_dataStoreType;
            }

            set
            {
                m_dataStoreType = value;
            }
        }

        public bool NewTarget { get; set; }
        public bool IsCreate { get; set; }
        /// <summary>
        /// Root element name for this definition; LoadFromXml reports a missing root with the same
        /// name.
        /// </summary>
        public string XmlRootName => "DataStoreDefinition";

        public ExcelOutputOrientation OutputOrientation
        {
            get
            {
                return this.m_outputOrientation;
            }

            set
            {
                if (this.m_outputOrientation != value)
                {
                    this.m_outputOrientation = value;
                    this.OnPropertyChanged(nameof(this.OutputOrientation));
                }
            }
        }

        public ExcelOutputOrder OutputOrder
        {
            get
            {
                return this.m_outputOrder;
            }

            set
            {
                if (this.m_outputOrder != value)
                {
                    this.m_outputOrder = value;
                    this.OnPropertyChanged(nameof(this.OutputOrder));
                }
            }
        }

        public ExcelPeriodDateType PeriodDateType
        {
            get
            {
                return m_periodDateType;
            }

            set
            {
                if (value != m_periodDateType)
                {
                    m_periodDateType = value;
                    this.OnPropertyChanged(nameof(this.PeriodDateType));
                }
            }
        }

        public string Currency
        {
            get
            {
                return this.m_currency;
            }
            set
            {
                if (m_currency != value)
                {
                    m_currency = value;
                    OnPropertyChanged(nameof(Currency));
                }
            }
        }

        public PointInTime StartDate
        {
            get
            {
                return this.m_startDate;
            }
            set
            {
                if (m_startDate != value)
                {
                    this.m_startDate = value;
                    this.OnPropertyChanged(nameof(this.StartDate));
                }
            }
        }

        public PointInTime EndDate
        {
            get
            {
                return this.m_endDate;
            }

            set
            {
                if (this.m_endDate != value)
                {
                    this.m_endDate = value;
                    this.OnPropertyChanged(nameof(this.EndDate));
                }
            }
        }
        /// <summary>
        /// Each flag is paired with its cell text: SaveToXml writes the cell only when the flag is
        /// set and the text is not empty, and LoadFromXml sets the flag again from whether the cell
        /// text came back.
        /// </summary>
        public bool UseCellReferenceForEndDate { get; set; }
        public string EndDateCell { get; set; }
        public bool UseCellReferenceForStartDate { get; set; }
        public string StartDateCell { get; set; }
        
        public SeriesCalendarFrequency Frequency
        {
            get
            {
                return this.m_frequency;
            }

            set
            {
                if (m_frequency != value)
                {
                    m_frequency = value;
                    OnPropertyChanged(nameof(Frequency));
                    // SelectedFrequencyMode returns Frequency while the mode is Custom, so a bound
                    // selector needs this second notification to show the new value.
                    OnPropertyChanged(nameof(SelectedFrequencyMode));
                }
            }
        }

        /// <summary>
        /// This one value drives both FrequencyMode and Frequency. It returns the concrete
        /// frequency only in Custom mode, and otherwise returns the mode itself, Highest or
        /// Lowest.
        /// </summary>
        public object SelectedFrequencyMode
        {
            get
            {
                return this.FrequencyMode == FrequencyMode.Custom ? (object)this.Frequency : this.FrequencyMode;
            }

            // A null value is ignored. Highest and Lowest only switch the mode and leave Frequency
            // untouched. Any other value is taken as a SeriesCalendarFrequency, and the cast
            // throws if it is not one.
            set
            {
                if (value == null)
                {
                    return;
                }

                if (value.Equals(FrequencyMode.Highest))
                {
                    this.FrequencyMode = FrequencyMode.Highest;
                    return;
                }

                if (value.Equals(FrequencyMode.Lowest))
                {
                    this.FrequencyMode = FrequencyMode.Lowest;
                    return;
                }

                // The mode is switched first, then the frequency. For example choosing Quarterly
                // while in Highest mode raises notifications for FrequencyMode, then for
                // Frequency, and each also for SelectedFrequencyMode.
                this.FrequencyMode = FrequencyMode.Custom;
                this.Frequency = (SeriesCalendarFrequency)value;
            }
        }

        public FrequencyMode FrequencyMode
        {
            get
            {
                return this.m_frequencyMode;
            }

            set
            {
                if (m_frequencyMode != value)
                {
                    m_frequencyMode = value;
                    OnPropertyChanged(nameof(FrequencyMode));
                    // In Custom mode the selected value becomes the frequency and in the other
                    // modes it becomes the mode, so any mode change alters what
                    // SelectedFrequencyMode returns.
                    OnPropertyChanged(nameof(SelectedFrequencyMode));
                }
            }
        }

        public TitleMode TitleMode
        {
            get
            {
                return this.m_titleMode;
            }

            set
            {
                if (this.m_titleMode != value)
                {
                    this.m_titleMode = value;
                    this.OnPropertyChanged(nameof(this.TitleMode));
                }
            }
        }

        public MissingValueMethod MissingValueMethod
        {
            get
            {
                return this.m_missingValueMethod;
            }

            set
            {
                if (this.m_missingValueMethod != value)
                {
                    this.m_missingValueMethod = value;
                    this.OnPropertyChanged(nameof(this.MissingValueMethod));
                }
            }
        }

        /// <summary>
        /// Loading never sets this property, and saving never writes it; an element with this name
        /// is translated into the two newer methods by ConvertObsoleteFrequencyConversionMethod
        /// instead.
        /// </summary>
        [Obsolete("The FrequencyConvertionMethod property is obsolete. Use ToLowerFrequencyConversionMethod/ToHigherFrequencyConversionMethod instead.")]
        public FrequencyConversionMethod FrequencyConversionMethod { get; set; }

        public ToLowerFrequencyConversionMethod ToLowerFrequencyConversionMethod
        {
            get
            {
                return this.m_toLowerFrequencyConversionMethod;
            }

            set
            {
                if (this.m_toLowerFrequencyConversionMethod != value)
                {
                    this.m_toLowerFrequencyConversionMethod = value;
                    this.OnPropertyChanged(nameof(this.ToLowerFrequencyConversionMethod));
                }
            }
        }

        public ToHigherFrequencyConversionMethod ToHigherFrequencyConversionMethod
        {
            get
            {
                return this.m_toHigherFrequencyConversionMethod;
            }

            set
            {
                if (this.m_toHigherFrequencyConversionMethod != value)
                {
                    this.m_toHigherFrequencyConversionMethod = value;
                    this.OnPropertyChanged(nameof(this.ToHigherFrequencyConversionMethod));
                }
            }
        }

        public PartialPeriodsToLowerMethod PartialPeriodsToLowerConversionMethod
        {
            get
            {
                return this.m_partialPeriodsToLowerMethod;
            }

            set
            {
                this.UpdateProperty(ref this.m_partialPeriodsToLowerMethod, value, nameof(this.PartialPeriodsToLowerConversionMethod));
            }
        }

        public CurrencyConversionMethod CurrencyConversionMethod
        {
            get
            {
                return m_currencyConversionMethod;
            }

            set
            {
                this.UpdateProperty(ref this.m_currencyConversionMethod, value, nameof(this.CurrencyConversionMethod));
            }
        }

        public ExcelMissingValueOutput ExcelMissingValueOutput
        {
            get
            {
                return this.m_excelMissingValueOutput;
            }

            set
            {
                if (this.m_excelMissingValueOutput != value)
                {
                    this.m_excelMissingValueOutput = value;
                    this.OnPropertyChanged(nameof(this.ExcelMissingValueOutput));
                }
            }
        }

        /// <summary>
        /// Holds the series rows, each with a DisplayIndex that fixes the order they are saved in.
        /// </summary>
        public IList<SeriesCalculationSetting> Entities => this.m_entities;

        public ICollection<MetadataInclusion> MetaInclusions => this.m_metaInclusions;

        /// <summary>
        /// A constant that the interface asks for; this definition always reports true.
        /// </summary>
        public bool OnlyAdjustColumnWidthForValues => true;

        /// <summary>
        /// Uses string equality, which is case-sensitive, so "processed" gives false here while
        /// CreateTask would also reject it.
        /// </summary>
        public bool UsesCommonCalendar => Equals(this.DataStoreType, "Processed");

        /// <summary>
        /// Saved as an integer and only when not Weekdays.None; a load leaves the current mask
        /// unchanged when the element is absent.
        /// </summary>
        public Weekdays DayMask { get; set; }

        /// <summary>
        /// The two fixed indexes only take effect when UseAutomaticPositioning is false, and they
        /// are only saved when both have a value.
        /// </summary>
        public int? FixedColumnIndex { get; set; }

        public int? FixedRowIndex { get; set; }

        public bool? UseAutomaticPositioning { get; set; }

        /// <summary>
        /// Reads each setting from a child element of document. Most optional elements leave the
        /// current value in place when missing, while DataStoreName, DataStoreType, Currency, the
        /// dates, the cell references and TitlesAsLink are always replaced. Collections are
        /// appended to, not cleared, so loading twice into one instance doubles the entities,
        /// suppressed series and metadata inclusions.
        /// </summary>
        public void LoadFromXml(XElement document)
        {
            if (document == null)
            {
                throw new XmlException("Serialized DataStoreDefinition does not contain root element.");
            }

            // The explicit string casts return null for a missing element, so these three
            // properties become null instead of keeping their previous values.
            this.DataStoreName = (string)document.Element(nameof(this.DataStoreName));
            this.DataStoreType = (string)document.Element(nameof(this.DataStoreType));
            this.Currency = (string)document.Element("Currency");
            // An absent element means false; a present one is parsed by the bool cast, which
            // throws on text that is not a valid boolean.
            this.TitlesAsLink = document.Element(nameof(this.TitlesAsLink)) == null ? false : (bool)document.Element(nameof(this.TitlesAsLink));
            this.Vintage = (DateTimeOffset?)document.Element(nameof(this.Vintage));

            // The orientation is stored under "Output", not under the property name, and SaveToXml
            // uses the same key.
            var element = document.Element("Output");
            if (element != null)
            {
                this.OutputOrientation = EnumPoly.Parse<ExcelOutputOrientation>(element.Value);
            }

            element = document.Element(nameof(this.DataStoreSheetName));
            if (element != null)
            {
                this.DataStoreSheetName = element.Value;
            }

            // Read with the invariant culture to match the ToInvariantString text that SaveToXml
            // writes.
            this.StartDate = new PointInTime((string)document.Element(nameof(this.StartDate)), CultureInfo.InvariantCulture);
            this.EndDate = new PointInTime((string)document.Element(nameof(this.EndDate)), CultureInfo.InvariantCulture);

            this.StartDateCell = (string)document.Element(nameof(this.StartDateCell));
            // The use flags are not stored; they are derived from whether a cell reference was
            // saved.
            this.UseCellReferenceForStartDate = !string.IsNullOrEmpty(this.StartDateCell);
            this.EndDateCell = (string)document.Element(nameof(this.EndDateCell));
            this.UseCellReferenceForEndDate = !string.IsNullOrEmpty(this.EndDateCell);

            // Frequency is set before FrequencyMode, and both raise SelectedFrequencyMode
            // notifications as they change.
            element = document.Element(nameof(this.Frequency));
            if (element != null)
            {
                this.Frequency = EnumPoly.Parse<SeriesCalendarFrequency>(element.Value);
            }

            element = document.Element(nameof(this.FrequencyMode));
            if (element != null)
            {
                this.FrequencyMode = EnumPoly.Parse<FrequencyMode>(element.Value);
            }

            element = document.Element(nameof(this.TitleMode));
            if (element != null)
            {
                this.TitleMode = EnumPoly.Parse<TitleMode>(element.Value);
            }

            element = document.Element(nameof(this.MissingValueMethod));
            if (element != null)
            {
                this.MissingValueMethod = EnumPoly.Parse<MissingValueMethod>(element.Value);
            }

            // These two elements are kept in variables because the obsolete conversion element
            // further down is only honoured when both are missing.
            var toLowerFrequencyConversionMethodElement = document.Element(nameof(this.ToLowerFrequencyConversionMethod));
            if (toLowerFrequencyConversionMethodElement != null)
            {
                this.ToLowerFrequencyConversionMethod = EnumPoly.Parse<ToLowerFrequencyConversionMethod>(toLowerFrequencyConversionMethodElement.Value);
            }

            var toHigherFrequencyConversionMethodElement = document.Element(nameof(this.ToHigherFrequencyConversionMethod));
            if (toHigherFrequencyConversionMethodElement != null)
            {
                this.ToHigherFrequencyConversionMethod = EnumPoly.Parse<ToHigherFrequencyConversionMethod>(toHigherFrequencyConversionMethodElement.Value);
            }

            var partialPeriodsToLowerConversionMethodElement = document.Element(nameof(this.PartialPeriodsToLowerConversionMethod));
            if (partialPeriodsToLowerConversionMethodElement != null)
            {
                this.PartialPeriodsToLowerConversionMethod = EnumPoly.Parse<PartialPeriodsToLowerMethod>(partialPeriodsToLowerConversionMethodElement.Value);
            }

            var currencyConversionMethodElement = document.Element(nameof(this.CurrencyConversionMethod));
            if (currencyConversionMethodElement != null)
            {
                this.CurrencyConversionMethod = EnumPoly.Parse<CurrencyConversionMethod>(currencyConversionMethodElement.Value);
            }

            var outputOrderElement = document.Element(nameof(this.OutputOrder));
            if (outputOrderElement != null)
            {
                this.OutputOrder = EnumPoly.Parse<ExcelOutputOrder>(outputOrderElement.Value);
            }

            var periodDateTypeElement = document.Element(nameof(this.PeriodDateType));
            if (periodDateTypeElement != null)
            {
                this.PeriodDateType = EnumPoly.Parse<ExcelPeriodDateType>(periodDateTypeElement.Value);
            }

            element = document.Element(nameof(this.FrequencyConversionMethod));
            // Old documents carry one combined method. It is translated only if neither newer
            // element exists, so a document with either newer element keeps its stored values and
            // the old one is ignored.
            if (element != null && toLowerFrequencyConversionMethodElement == null && toHigherFrequencyConversionMethodElement == null)
            {
                var oldFrequencyMethod = EnumPoly.Parse<FrequencyConversionMethod>(element.Value);
                this.ConvertObsoleteFrequencyConversionMethod(oldFrequencyMethod);
            }

            // DayMask and MergeMode are stored as integers, so they are read with nullable int
            // casts and converted to the enums; a missing element leaves the current value.
            var dayMask = (int?)document.Element(nameof(this.DayMask));
            if (dayMask.HasValue)
            {
                this.DayMask = (Weekdays)dayMask.Value;
            }

            var mergeMode = (int?)document.Element(nameof(this.MergeMode));
            if (mergeMode.HasValue)
            {
                this.MergeMode = (SeriesCalendarMergeMode)mergeMode.Value;
            }

            element = document.Element(nameof(this.ExcelMissingValueOutput));
            if (element != null)
            {
                this.ExcelMissingValueOutput = EnumPoly.Parse<ExcelMissingValueOutput>(element.Value);
            }

            // The explicit bool cast on an existing element throws if its text is not a valid
            // boolean.
            element = document.Element("AutoPositioning");
            if (element != null)
            {
                this.UseAutomaticPositioning = (bool?)element;
            }

            // A document without AutoPositioning gets true, unless a Position element follows.
            if (!this.UseAutomaticPositioning.HasValue)
            {
                this.UseAutomaticPositioning = true;
            }
            
            // A Position element always switches automatic positioning off. For example,
            // Column="3" and Row="5" give FixedColumnIndex 3, FixedRowIndex 5 and
            // UseAutomaticPositioning false, even when AutoPositioning said true.
            element = document.Element("Position");
            if (element != null)
            {
                this.FixedColumnIndex = (int?)element.Attribute("Column");
                this.FixedRowIndex = (int?)element.Attribute("Row");
                this.UseAutomaticPositioning = false;
            }

            element = document.Element(nameof(this.Entities));
            if (element != null)
            {
                // DisplayIndex counts from zero in document order, so three saved entities come
                // back as 0, 1 and 2, matching the order SaveToXml writes them in.
                int displayIndex = 0;
                foreach (XElement entityElement in element.Elements())
                {
                    var entity = new SeriesCalculationSetting { DisplayIndex = displayIndex++ };
                    entity.LoadFromXml(entityElement);
                    this.Entities.Add(entity);
                }
            }

            element = document.Element(nameof(this.SuppressedDiscontinuedSeries));
            if (element != null)
            {
                // The element holds identifiers separated by StringConstants.SpaceSeparator; empty
                // entries from repeated separators are dropped, so an element holding " A  B "
                // yields two identifiers.
                var seriesIdentifiers = (string)element;
                if (!string.IsNullOrEmpty(seriesIdentifiers))
                {
                    this.SuppressedDiscontinuedSeries.AddRange(seriesIdentifiers.Split(StringConstants.SpaceSeparator, StringSplitOptions.RemoveEmptyEntries));
                }
            }

            element = document.Element(nameof(this.SuppressedAlternativeSeries));
            // The string cast of a missing element is null, so this single check covers both an
            // absent and an empty element.
            if (!string.IsNullOrEmpty((string)element))
            {
                this.SuppressedAlternativeSeries.AddRange(((string)element).Split(StringConstants.SpaceSeparator, StringSplitOptions.RemoveEmptyEntries));
            }

            // Each child element becomes one MetadataInclusion, added in document order.
            element = document.Element("MetaInclusion");
            if (element != null)
            {
                foreach (XElement metaInclusionElement in element.Elements())
                {
                    var metaInclusion = new MetadataInclusion();
                    
                    metaInclusion.LoadFromXml(metaInclusionElement);
                    this.m_metaInclusions.Add(metaInclusion);
                }
            }
        }

        /// <summary>
        /// Writes each setting as a child element of document. Core settings and enums are always
        /// written by name, while Vintage, the cell references, TitlesAsLink, the positioning,
        /// DayMask, the metadata inclusions and the suppressed series lists are written only when
        /// set, matching the defaults LoadFromXml applies when they are missing.
        /// </summary>
        public void SaveToXml(XElement document)
        {
            document.Add(new XElement(nameof(this.DataStoreName), this.m_dataStoreName));
            document.Add(new XElement(nameof(this.DataStoreSheetName), this.DataStoreSheetName));
            document.Add(new XElement(nameof(this.DataStoreType), this.m_dataStoreType));
            document.Add(new XElement(nameof(this.Currency), this.m_currency));
            // The default of DateTimeOffset? is null, so this only skips a Vintage that was never
            // set.
            if (Vintage != default)
            {
                document.Add(new XElement(nameof(this.Vintage), this.Vintage));
            }

            // Enum.GetName stores the member name; a value with no named member gives null and so
            // an empty element.
            document.Add(new XElement("Output", Enum.GetName(typeof(ExcelOutputOrientation), this.m_outputOrientation)));
            document.Add(new XElement(nameof(this.StartDate), this.m_startDate.ToInvariantString()));
            document.Add(new XElement(nameof(this.EndDate), this.m_endDate.ToInvariantString()));
            document.Add(new XElement(nameof(this.Frequency), Enum.GetName(typeof(SeriesCalendarFrequency), this.m_frequency)));
            document.Add(new XElement(nameof(this.FrequencyMode), Enum.GetName(typeof(FrequencyMode), this.m_frequencyMode)));
            document.Add(new XElement(nameof(TitleMode), Enum.GetName(typeof(TitleMode), this.m_titleMode)));
            document.Add(new XElement(nameof(MissingValueMethod), Enum.GetName(typeof(MissingValueMethod), this.m_missingValueMethod)));
            document.Add(new XElement(nameof(ToLowerFrequencyConversionMethod), Enum.GetName(typeof(ToLowerFrequencyConversionMethod), this.m_toLowerFrequencyConversionMethod)));
            document.Add(new XElement(nameof(ToHigherFrequencyConversionMethod), Enum.GetName(typeof(ToHigherFrequencyConversionMethod), this.m_toHigherFrequencyConversionMethod)));
            document.Add(new XElement(nameof(PartialPeriodsToLowerConversionMethod), Enum.GetName(typeof(PartialPeriodsToLowerMethod), this.m_partialPeriodsToLowerMethod)));
            document.Add(new XElement(nameof(CurrencyConversionMethod), Enum.GetName(typeof(CurrencyConversionMethod), this.m_currencyConversionMethod)));

            document.Add(new XElement(nameof(this.ExcelMissingValueOutput), Enum.GetName(typeof(ExcelMissingValueOutput), this.m_excelMissingValueOutput)));

            // These two are passed as enum objects, which XElement stores as their ToString text
            // rather than through Enum.GetName.
            document.Add(new XElement(nameof(this.OutputOrder), this.m_outputOrder));
            document.Add(new XElement(nameof(this.PeriodDateType), this.m_periodDateType));

            // The cell text is dropped on save when its flag is off, so turning the flag off and
            // saving loses the reference.
            if (UseCellReferenceForStartDate && !string.IsNullOrEmpty(this.StartDateCell))
            {
                document.Add(new XElement(nameof(this.StartDateCell), this.StartDateCell));
            }

            if (UseCellReferenceForEndDate && !string.IsNullOrEmpty(this.EndDateCell))
            {
                document.Add(new XElement(nameof(this.EndDateCell), this.EndDateCell));
            }

            if (this.TitlesAsLink)
            {
                document.Add(new XElement(nameof(this.TitlesAsLink), this.TitlesAsLink));
            }

            // A null value writes nothing, and LoadFromXml then defaults it to true.
            if (this.UseAutomaticPositioning.HasValue)
            {
                document.Add(new XElement("AutoPositioning", this.UseAutomaticPositioning.Value));
            }

            // Example: false with column 3 and row 5 writes AutoPositioning false plus Position
            // Column="3" Row="5". If either index is null only AutoPositioning false is written,
            // and a reload keeps false with null indexes.
            if (this.UseAutomaticPositioning == false && this.FixedColumnIndex != null && this.FixedRowIndex != null)
            {
                var positionElement = new XElement("Position");
                positionElement.Add(new XAttribute("Column", this.FixedColumnIndex.Value));
                positionElement.Add(new XAttribute("Row", this.FixedRowIndex.Value));
                document.Add(positionElement);
            }

            if (this.DayMask != Weekdays.None)
            {
                document.Add(new XElement(nameof(this.DayMask), (int)this.DayMask));
            }

            // MergeMode is always written, as its integer value.
            document.Add(new XElement(nameof(this.MergeMode), (int)this.MergeMode));

            // The Entities element is always written, even when empty, and entities appear sorted
            // by DisplayIndex instead of collection order.
            XElement outputEntities = new XElement(nameof(this.Entities));
            foreach (SeriesCalculationSetting entity in this.m_entities.OrderBy(a => a.DisplayIndex))
            {
                entity.SaveToXml(outputEntities);
            }
            document.Add(outputEntities);

            // The MetaInclusion element is omitted when there are no inclusions, which LoadFromXml
            // treats the same as an empty one.
            if (this.m_metaInclusions.Count > 0)
            {
                XElement metaInclusions = new XElement("MetaInclusion");
                foreach (MetadataInclusion metaInclusion in this.m_metaInclusions)
                {
                    metaInclusion.SaveToXml(metaInclusions);
                }
                document.Add(metaInclusions);
            }

            // Identifiers are joined with one space each, the form LoadFromXml splits again.
            if (this.SuppressedDiscontinuedSeries != null && this.SuppressedDiscontinuedSeries.Count > 0)
            {
                document.Add(new XElement(nameof(this.SuppressedDiscontinuedSeries), string.Join(" ", this.SuppressedDiscontinuedSeries)));
            }

            if (this.SuppressedAlternativeSeries.Count > 0)
            {
                document.Add(new XElement(nameof(this.SuppressedAlternativeSeries), string.Join(" ", this.SuppressedAlternativeSeries)));
            }
        }

        /// <summary>
        /// Returns null when there are no entities, so callers must handle a missing task.
        /// Otherwise it resolves and initialises an output formatter bound to this definition and
        /// oleObject, then picks the task type by DataStoreType.
        /// </summary>
        public CalculationTask CreateTask(IOleObjectFacade oleObject, IResolver resolver)
        {
            // With no series there is nothing to calculate, so no formatter is resolved and no
            // task is built.
            if (this.Entities.Count == 0)
            {
                return null;
            }

            var formatter = resolver.Resolve<GenericExcelOutputFormatter>();
            // The formatter is initialised with this definition before any task receives it, so
            // the task gets a formatter that already knows the output settings.
            formatter.Initialize(this, oleObject);

            switch (this.DataStoreType)
            {
                case "Raw":
                    // Raw tasks also receive the clock passed to the constructor, supplied as a
                    // parameter override alongside the formatter and this definition.
                    return resolver.Resolve<RawCalculationTask>(new ParameterOverride(typeof(OutputFormatters.IOutputFormatter), formatter), new ParameterOverride(typeof(IDataStoreDefinition), this), new ParameterOverride(typeof(IClock), m_clock));

                case "Processed":
                    // Processed tasks receive only the formatter and this definition; the clock is
                    // not passed.
                    return resolver.Resolve<ProcessedCalculationTask>(new ParameterOverride(typeof(OutputFormatters.IOutputFormatter), formatter), new ParameterOverride(typeof(IDataStoreDefinition), this));

                default:
                    // Any other text, including a null DataStoreType or a different letter case,
                    // ends here with an exception.
                    throw new InvalidOperationException($"{DataStoreType} is not a valid value for DataStoreType, valid values are Raw or Processed");
            }
        }

        /// <summary>
        /// Maps the single obsolete conversion method onto the lower and higher frequency pair.
        /// Auto keeps the same name in both directions. Average pairs with LinearInterpolation and
        /// Flow with Distribute. Last and PercentageChange pair with Same when going to a higher
        /// frequency. Any other value throws, so LoadFromXml fails on an unknown old value.
        /// </summary>
        private void ConvertObsoleteFrequencyConversionMethod(FrequencyConversionMethod oldMethod)
        {
            switch (oldMethod)
            {
                case FrequencyConversionMethod.Auto:
                    this.ToLowerFrequencyConversionMethod = ToLowerFrequencyConversionMethod.Auto;
                    this.ToHigherFrequencyConversionMethod = ToHigherFrequencyConversionMethod.Auto;
                    break;

                case FrequencyConversionMethod.Last:
                    this.ToLowerFrequencyConversionMethod = ToLowerFrequencyConversionMethod.Last;
                    this.ToHigherFrequencyConversionMethod = ToHigherFrequencyConversionMethod.Same;
                    break;

                case FrequencyConversionMethod.Average:
                    this.ToLowerFrequencyConversionMethod = ToLowerFrequencyConversionMethod.Average;
                    this.ToHigherFrequencyConversionMethod = ToHigherFrequencyConversionMethod.LinearInterpolation;
                    break;

                case FrequencyConversionMethod.Flow:
                    this.ToLowerFrequencyConversionMethod = ToLowerFrequencyConversionMethod.Flow;
                    this.ToHigherFrequencyConversionMethod = ToHigherFrequencyConversionMethod.Distribute;
                    break;

                case FrequencyConversionMethod.PercentageChange:
                    this.ToLowerFrequencyConversionMethod = ToLowerFrequencyConversionMethod.PercentageChange;
                    this.ToHigherFrequencyConversionMethod = ToHigherFrequencyConversionMethod.Same;
                    break;

                default:
                    throw new ArgumentOutOfRangeException(nameof(oldMethod), oldMethod, "Unknown FrequencyConversionMethod.");
            }
        }
    }
}
