/*
 * Adds view-facing state for one rate-of-change channel on top of its stored settings: the method
 * and mode choice lists, a parsed frequency taken from the Frequency text, and enable flags
 * derived from Method and IsOrdinal. The OnPropertyChanged override re-raises notifications for
 * those derived members whenever Method, Unit or Frequency changes, so bound controls re-read
 * them. CurrentUnit and CurrentMethod wrap the stored Unit and Method. In ordinal mode, a method
 * change also forces Unit inside one undo transaction on the document given to the constructor.
 * The IListChannel members forward to the inherited members of the same names.
 */
#region

using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.RateOfChange;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.WpfClient.ViewModels;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.ComponentModel;

#endregion

namespace Belnetor.MainApp.Documents
{
	public sealed class RateOfChangeChannelViewProperties
		: RateOfChangeChannelProperties,
			IStandardChannelView,
			IListChannel
	{
		public ObservableCollection<IListChannel> ListChannels { get; } = new();

		private readonly IManuscriptDataViewModel m_document;

		private string m_description;

		private bool m_hasInputError;

        /// <summary>
        /// Method choices in display order, each pairing a value with a short label and a longer
        /// description.
        /// </summary>
        private static readonly ValueDescription<RateOfChangeMethod>[] Methods = new[]
            {
                new ValueDescription<RateOfChangeMethod>(RateOfChangeMethod.None, "None", "Do not make any calculations"),
                new ValueDescription<RateOfChangeMethod>(
                    RateOfChangeMethod.ChangeOverPeriodValue, "Change over period value", "Calculate the change over the time period"),
                new ValueDescription<RateOfChangeMethod>(
                    RateOfChangeMethod.ChangeOverPeriodPercentage, "Change over period %",
                    "Calculate the percentage change over the time period"),
                new ValueDescription<RateOfChangeMethod>(
                    RateOfChangeMethod.AnnualRateValue, "Annual rate value",
                    "Calculate the sum of the values over the time period and then scale the result to a yearly level"),
                new ValueDescription<RateOfChangeMethod>(
                    RateOfChangeMethod.AnnualRatePercentage, "Annual rate %",
                    "Calculate the percentage change over the time period and then annualize"),
                new ValueDescription<RateOfChangeMethod>(
                    RateOfChangeMethod.LogChangeOverPeriod, "Logarithmic change over period %",
                    "Calculate the logarithmic percentage change over the time period")
            };

		/// <summary>
		/// Full static list of all six methods, with no filtering by frequency.
		/// </summary>
		public static IEnumerable<ValueDescription<RateOfChangeMethod>> RateOfChangeMethodList => Methods.Wrap();
		public IEnumerable<ValueDescription<RateOfChangeMethod>> RateOfChangeMethods
		{
			get
			{
				// Evaluated again on each read, so it follows the current frequency. When
				// IsOrdinal is true the two annual-rate entries are dropped, leaving None, both
				// change-over-period entries and the logarithmic entry. Otherwise all six are
				// returned.
				return Methods.Where(x => !IsOrdinal
				                          || ((x.Value != RateOfChangeMethod.AnnualRatePercentage)
				                              && (x.Value != RateOfChangeMethod.AnnualRateValue)));
			}
		}


		private static readonly ValueDescription<RateOfChangeMode>[] Modes = new[]
            {
                new ValueDescription<RateOfChangeMode>(
                    RateOfChangeMode.FixedPeriod, "Fixed period",
                    "Set the horizon to a constant number of observations based on the frequency"),
                new ValueDescription<RateOfChangeMode>(
                    RateOfChangeMode.CalendarDate, "Calendar date",
                    "Calculate the horizon for each observation based on the date")
            };

		public static IEnumerable<ValueDescription<RateOfChangeMode>> RateOfChangeModes => Modes.Wrap();

		public RateOfChangeChannelViewProperties(IManuscriptDataViewModel document)
		{
			m_document = document;
		}

		public string AnalysisChannelId { get; set; }

		/// <summary>
		/// Starts as Daily, the same value used when Frequency is null or empty. IsOrdinal and
		/// ActualFrequency both read this field.
		/// </summary>
		private SeriesCalendarFrequency m_frequencyValue = SeriesCalendarFrequency.Daily;

		public bool IsOrdinal => m_frequencyValue == SeriesCalendarFrequency.Ordinal;

		public string Description
		{
			get { return m_description; }
			set { UpdateProperty(ref m_description, value); }
		}

		public bool HasInputError
		{
			get { return m_hasInputError; }
			set { UpdateProperty(ref m_hasInputError, value); }
		}

		/// <summary>
		/// Length settings depend only on Method. Force settings also need a non-ordinal frequency,
		/// and mode settings combine the base class flag with the same non-ordinal check.
		/// </summary>
		public bool CanDoLengthSettings => Method != RateOfChangeMethod.None;
		public bool CanDoForceSettings => (!IsOrdinal) && CanDoLengthSettings;
		public bool CanDoModeSettings => (!IsOrdinal) && CanDoModeSettingsBase;


		private string m_frequency;

		[MetaProperty("Frequency")]
		public string Frequency
		{
			get { return m_frequency; }
			set
			{
				if (value != m_frequency)
				{
					m_frequency = value;
					// Only non-empty text is parsed. Null or "" resets to Daily, which also makes
					// IsOrdinal false.
					ActualFrequency = !string.IsNullOrEmpty(m_frequency)
						                  ? WellKnownAttributeNames.ParseFrequency(m_frequency)
						                  : SeriesCalendarFrequency.Daily;
					// Raising Frequency is what drives the cascade in the OnPropertyChanged
					// override, which refreshes the enable flags, the filtered method list,
					// IsOrdinal and ActualFrequency.
					OnPropertyChanged(nameof(Frequency));
				}
			}
		}

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // The Method and Unit cases match on literal strings, so they must stay equal to the
            // inherited property names or those cascades stop firing.
            switch (e.PropertyName)
            {
                case "Method":
                    OnPropertyChanged(nameof(CanDoLengthSettings));
                    OnPropertyChanged(nameof(CanDoModeSettings));
                    OnPropertyChanged(nameof(CanDoForceSettings));
                    OnPropertyChanged(nameof(CurrentMethod));
                    break;
                case "Unit":
                    OnPropertyChanged(nameof(CanDoModeSettings));
                    OnPropertyChanged(nameof(CurrentUnit));
                    break;
                case "Frequency":
                    OnPropertyChanged(nameof(CanDoLengthSettings));
                    OnPropertyChanged(nameof(CanDoModeSettings));
                    OnPropertyChanged(nameof(CanDoForceSettings));
                    OnPropertyChanged(nameof(RateOfChangeMethods));
                    OnPropertyChanged(nameof(IsOrdinal));
                    OnPropertyChanged(nameof(ActualFrequency));
                    break;
            }
        }

		public SeriesCalendarFrequency ActualFrequency
		{
			get { return m_frequencyValue; }
			// Private, so only the Frequency setter changes the parsed frequency.
			private set { UpdateProperty(ref m_frequencyValue, value); }
		}

		public StandardLengthUnit CurrentUnit
		{
			get
			{
				// Ordinal series always show Observation as the unit, whatever value is stored in Unit.
				if (IsOrdinal)
				{
					return StandardLengthUnit.Observation;
				}
				else
				{
					return Unit;
				}
			}
			set
			{
				// The comparison uses the displayed unit, so in ordinal mode setting Observation is a
				// no-op even if the stored Unit differs.
				if (value != CurrentUnit)
				{
					Unit = value;
				}
			}
		}

		public RateOfChangeMethod CurrentMethod
		{
			get { return Method; }
			set
			{
				// Comparing first avoids opening an undo transaction when the chosen method is
				// already set.
				if (value != CurrentMethod)
				{
					if (IsOrdinal)
					{
						// In ordinal mode the stored unit is forced to Observation together with the
						// method change. Both changes go in one undo transaction, so a single undo
						// reverts them together.
						using (var t = new ManuscriptViewModelUndoTransaction(m_document, "Changed rate of change method"))
						{
							Unit = StandardLengthUnit.Observation;
							Method = value;

							// Commit runs only after both the unit and the method have been
							// assigned.
							t.Commit();
						}
					}
					else
					{
						Method = value;
					}
				}
			}
		}

		/// <summary>
		/// Passes reads and writes straight through to the inherited MethodSource.
		/// </summary>
		public string CurrentMethodSource
		{
			get => MethodSource;
			set
			{
				MethodSource = value;
			}
		}

		/// <summary>
		/// Explicit interface members that forward to the inherited properties.
		/// LoadPropertiesFromList is exposed read-only through the interface.
		/// </summary>
		bool IListChannel.IsList
		{
			get => IsList;
			set => IsList = value;
		}

		string IListChannel.ListId
		{
			get => ListId;
			set => ListId = value;
		}

		bool IListChannel.IsExpanded
		{
			get => IsExpanded;
			set => IsExpanded = value;
		}

		bool IListChannel.IsCustom
		{
			get => IsCustom;
			set => IsCustom = value;
		}

		bool IListChannel.LoadPropertiesFromList
		{
			get => LoadPropertiesFromList;
		}

		string IListChannel.SortString
		{
			get => SortString;
			set => SortString = value;
		}
	}
}
