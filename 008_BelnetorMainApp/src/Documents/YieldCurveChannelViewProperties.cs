using System;
using System.Linq;
using System.Linq.Expressions;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using ZallaRen.AnalyticsProperties.Analyses.YieldCurve;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common.Entities;
using ZallaRen.WpfClient.ViewModels;
using ZallaRen.Common.Numerics;
using ZallaRen.WpfClient.Controls;
using ZallaRen.Analytics.Analyses.YieldCurve;
using ZallaRen.Common.Extensions;

namespace Belnetor.MainApp.Documents
{
	/// <summary>
	/// Represents the properties of a yield curve channel to be shown in the view.
	/// </summary>
	public sealed class YieldCurveChannelViewProperties: YieldCurveChannelProperties, IStandardChannelView, IListChannel
	{
		/// <summary>
		/// Initializes this instance.
		/// </summary>
		/// <param name="document">A value that indicates the document that owns the parameters.</param>
		internal void Initialize(IUndoTransactionTarget document)
		{
			// The document receives the undo transactions opened when the period setting changes;
			// it must be set before SelectedPeriodSetting is assigned.
			m_document = document;
		}

		/// <summary>
		/// Evaluates the automatic values based on the given metadata.
		/// </summary>
		/// <param name="meta">The metadata.</param>
		public void EvaluateAutomaticValues(MetaAttributeCollection meta)
		{
			ArgumentNullExceptionEx.ThrowIfNull(meta, nameof(meta));
			YieldRateType yieldRateType;
			if (YieldCurveAutomaticValueProvider.TryGetYieldRateType(meta, out yieldRateType))
			{
				if (m_automaticRateType != yieldRateType)
				{
					m_automaticRateType = yieldRateType;
					OnPropertyChanged(nameof(CurrentRateType));
				}
			}
			DateTime maturityDate;
			if (YieldCurveAutomaticValueProvider.TryGetMaturityDate(meta, out maturityDate))
			{
				if (m_automaticMaturityDate != maturityDate)
				{
					m_automaticMaturityDate = maturityDate;
					OnPropertyChanged(nameof(CurrentMaturityDate));
					// Having a maturity date from the metadata also enables the automatic period
					// option, even without a maturity count.
					CanUseAutomaticMaturityDate = true;
					CanUseAutomaticPeriodSettings = true;
				}
			}
			double maturityCount;
			if(YieldCurveAutomaticValueProvider.TryGetMaturityCount(meta, out maturityCount))
			{
				// The maturity count from the metadata is in days and is turned into a count and
				// unit for display.
				var (unitValue, unitKind) = MaturityHelper.TranslateDaysToUnitAndCount(maturityCount);
				// Notifications are raised only when the translated count or unit really differs,
				// so repeated evaluation with the same metadata stays quiet.
				if(!unitValue.AreValuesApproximatelyEqual(m_automaticCount) || m_automaticUnit != unitKind)
				{
					m_automaticCount = unitValue;
					m_automaticUnit = unitKind;
					OnPropertyChanged(nameof(CurrentUnit));
					OnPropertyChanged(nameof(CurrentCount));
				}
				// Set on every successful read, not only on change, so the option becomes
				// available even when the values match the defaults.
				CanUseAutomaticPeriodSettings = true;
			}
		}

		/// <summary>
		/// Gets a value that indicates the name of the property to fill down from the source object or null if fill down is not
		/// allowed.
		/// </summary>
		/// <param name="source">
		/// The source object.
		/// </param>
		/// <param name="column">
		/// The column definition.
		/// </param>
		public string CanFillDown(YieldCurveChannelViewProperties source, DataGridHeaderContainer column)
		{
			// Channels that are not included never receive filled-down values.
			if (!IsIncluded)
			{
				return null;
			}
			// Values are filled down only between rows showing the same kind of settings; a date
			// row passes its maturity date, a length row passes the column's property, and mixed
			// pairs give null.
			if (source.ShowDatePeriodSettings)
			{
				return ShowDatePeriodSettings ? nameof(CurrentMaturityDate) : null;
			}
			else
			{
				return ShowDatePeriodSettings ? null : column.FillDownName;
			}
		}

		static readonly IEnumerable<ValueDescription<YieldRateType>> AllYieldRates = new[]
		{
			new ValueDescription<YieldRateType>(YieldRateType.Effective, "Effective"),
			new ValueDescription<YieldRateType>(YieldRateType.Simple, "Simple"),
		}; 
		static readonly IEnumerable<ValueDescription<string>> AllPeriodSettings = new[] 
		{
			new ValueDescription<string>("Automatic", "Automatic"),
			new ValueDescription<string>("Custom", "Length"),
			new ValueDescription<string>("Date", "Date")
		};

		/// <summary>
		/// Gets the actual rate type used for calculation.
		/// </summary>
		public YieldRateType CurrentRateType
		{
			// The automatic rate type applies only while automatic period settings are both chosen
			// and available from the metadata.
			get { return CanUseAutomaticPeriodSettings && UseAutomaticPeriodSettings ? m_automaticRateType : YieldRate; }
			set { YieldRate = value; }
		}

		/// <summary>
		/// Gets the actual count.
		/// </summary>
		public double CurrentCount
		{
			get { return CanUseAutomaticPeriodSettings && UseAutomaticPeriodSettings ? m_automaticCount : Count; }
			set
			{
				// The approximate comparison keeps tiny floating point differences from raising
				// change notifications.
				if (!Count.AreValuesApproximatelyEqual(value))
				{
					Count = value;
					OnPropertyChanged(nameof(CurrentCount));
				}
			}
		}

		/// <summary>
		/// Gets a value that indicates whether to show the date period settings.
		/// </summary>
		public bool ShowDatePeriodSettings =>
			SelectedPeriodSetting == "Date" || (CanUseAutomaticMaturityDate &&
			SelectedPeriodSetting == "Automatic");

		/// <summary>
		/// Gets the actual unit.
		/// </summary>
		public SeriesCalendarFrequency CurrentUnit
		{
			get { return CanUseAutomaticPeriodSettings && UseAutomaticPeriodSettings ? m_automaticUnit : Unit; }
			set { Unit = value; }
		}

		/// <summary>
		/// Gets the list of count units.
		/// </summary>
		public IEnumerable<ValueDescription<SeriesCalendarFrequency>> Units
		{
			get { return YieldCurveViewProperties.AllCountUnits.Wrap(); }
		}

		/// <summary>
		/// Gets the list of all possible yield rate types
		/// </summary>
		public IEnumerable<ValueDescription<YieldRateType>> YieldRates
		{
			get { return AllYieldRates.Wrap(); }
		}

		/// <summary>
		/// Gets the list of period settings.
		/// </summary>
		public IEnumerable<ValueDescription<string>> PeriodSettings
		{
			get
			{
				foreach (var item in AllPeriodSettings)
				{
					// Automatic is offered only once the metadata has supplied automatic period
					// values.
					if (item.Value != "Automatic" || CanUseAutomaticPeriodSettings)
					{
						yield return item;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the curve is selected.
		/// </summary>
		public bool IsIncluded
		{
			get { return m_isIncluded; }
			set { UpdateProperty(ref m_isIncluded, value); }
		}

		/// <summary>
		/// Gets or sets the analysis channel's id.
		/// </summary>
		public string AnalysisChannelId
		{
			get;
			set;
		}

		/// <summary>
		/// The description of the query item.
		/// </summary>
		public string Description
		{
			get { return m_description; }
			set { UpdateProperty(ref m_description, value); }
		}

		/// <summary>
		/// Gets or sets the current effective maturity date.
		/// </summary>
		public DateTime? CurrentMaturityDate
		{
			get
			{
				// DateTime.MinValue in MaturityDate means no fixed date was chosen, so the date
				// from the metadata is shown instead; this may still be null when the metadata
				// gave none.
				return MaturityDate == DateTime.MinValue ? m_automaticMaturityDate : new DateTime?(MaturityDate);
			}
			set
			{
				if (value != MaturityDate)
				{
					// Clearing the date stores DateTime.MinValue, so the getter then falls back to
					// the automatic maturity date.
					MaturityDate = value ?? DateTime.MinValue;
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance has an input error.
		/// </summary>
		public bool HasInputError
		{
			get { return m_hasInputError; }
			set { UpdateProperty(ref m_hasInputError, value); }
		}	

		/// <summary>
		/// Gets a list of list channels that may be updated from this analysis.
		/// </summary>
		public ObservableCollection<IListChannel> ListChannels { get; } = new ObservableCollection<IListChannel>();

		/// <summary>
		/// Gets a value that indicates whether the automatic maturity date can be used.
		/// </summary>
		public bool CanUseAutomaticMaturityDate
		{
			get { return m_canUseAutomaticMaturityDate; }
			private set { UpdateProperty(ref m_canUseAutomaticMaturityDate, value); }
		}

		/// <summary>
		/// Gets a value indicating that the automatic period settings are available.
		/// </summary>
		public bool CanUseAutomaticPeriodSettings
		{
			get { return m_canUseAutomaticPeriodSettings; }
			private set { UpdateProperty(ref m_canUseAutomaticPeriodSettings, value); }
		}

		/// <summary>
		/// Gets a value that indicates whether the fill-down period settings command can be applied.
		/// </summary>
		public bool CanFillDownPeriodSettings
		{
			get
			{
				if(!IsIncluded)
				{
					return false;
				}
				// Fill-down applies only when the row uses its own values, either because it is
				// not set to automatic or because automatic values are unavailable.
				return !UseAutomaticPeriodSettings || !CanUseAutomaticPeriodSettings;
			}
		}

		/// <summary>
		/// Gets or sets a value that indicates the selected period settings.
		/// </summary>
		public string SelectedPeriodSetting
		{
			get
			{
				// Automatic is reported only when the metadata supplied a period; otherwise a
				// stored automatic flag reads as Date or Custom.
				if (CanUseAutomaticPeriodSettings && UseAutomaticPeriodSettings)
				{
					return "Automatic";
				}
				return UseDatePeriodSettings ? "Date" : "Custom";
			}
			set
			{
				// Comparing against the computed setting means a value equal to what is already
				// shown opens no undo transaction.
				if (value != SelectedPeriodSetting)
				{
					// All flag and value changes for one switch go into a single undo transaction,
					// so one undo restores the whole previous setting.
					using (var undoTransaction = new ManuscriptViewModelUndoTransaction(m_document, "Changed period settings"))
					{
						switch (value)
						{
							// Every branch copies the automatic count, unit and rate type into the
							// stored values, so switching to Length or Date starts from the
							// metadata values rather than from stale custom ones.
							case "Automatic":
								UseAutomaticPeriodSettings = true;
								UseDatePeriodSettings = false;
								CurrentCount = m_automaticCount;
								CurrentUnit = m_automaticUnit;
								CurrentRateType = m_automaticRateType;
								break;

							case "Custom":
								UseAutomaticPeriodSettings = false;
								UseDatePeriodSettings = false;
								CurrentCount = m_automaticCount;
								CurrentUnit = m_automaticUnit;
								CurrentRateType = m_automaticRateType;
								break;

							case "Date":
								UseAutomaticPeriodSettings = false;
								UseDatePeriodSettings = true;
								CurrentCount = m_automaticCount;
								CurrentUnit = m_automaticUnit;
								CurrentRateType = m_automaticRateType;
								break;
						}
						undoTransaction.Commit();
					}
					OnPropertyChanged(nameof(SelectedPeriodSetting));
				}
			}
		}

		/// <summary>
		/// Raised when a property changes.
		/// </summary>
		protected override void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			base.OnPropertyChanged(e);
			switch (e.PropertyName)
			{
				// Changing either mode flag alters which source every Current property reads, so
				// all of them and the selected setting are refreshed.
				case nameof(UseAutomaticPeriodSettings):
				case nameof(UseDatePeriodSettings):
				case nameof(CanUseAutomaticPeriodSettings):
					OnPropertyChanged(nameof(PeriodSettings));
					OnPropertyChanged(nameof(CanFillDownPeriodSettings));
					OnPropertyChanged(nameof(CurrentCount));
					OnPropertyChanged(nameof(CurrentRateType));
					OnPropertyChanged(nameof(CurrentUnit));
					OnPropertyChanged(nameof(CurrentMaturityDate));
					OnPropertyChanged(nameof(SelectedPeriodSetting));
					break;

				case nameof(Count):
					OnPropertyChanged(nameof(CurrentCount));
					break;

				case nameof(YieldRate):
					OnPropertyChanged(nameof(CurrentRateType));
					break;

				case nameof(Unit):
					OnPropertyChanged(nameof(CurrentUnit));
					break;

				case nameof(MaturityDate):
					OnPropertyChanged(nameof(CurrentMaturityDate));
					break;

				// The date editor's visibility follows the selected setting.
				case nameof(SelectedPeriodSetting):
					OnPropertyChanged(nameof(ShowDatePeriodSettings));
					break;

				case nameof(IsIncluded):
					OnPropertyChanged(nameof(CanFillDownPeriodSettings));
					break;

				case nameof(CanUseAutomaticMaturityDate):
					OnPropertyChanged(nameof(ShowDatePeriodSettings));
					break;
			}
		}

		#region IListChannel Interface
		bool IListChannel.IsList
		{
			get { return IsList; }
			set { IsList = value; }
		}

		string IListChannel.ListId
		{
			get { return ListId; }
			set { ListId = value; }
		}

		bool IListChannel.IsExpanded
		{
			get { return IsExpanded; }
			set { IsExpanded = value; }
		}

		bool IListChannel.IsCustom
		{
			get { return IsCustom; }
			set { IsCustom = value; }
		}

		bool IListChannel.LoadPropertiesFromList
		{
			get { return LoadPropertiesFromList; }
		}

		string IListChannel.SortString
		{
			get { return SortString; }
			set { SortString = value; }
		}
		#endregion
		string m_description;
		bool m_hasInputError;
		bool m_isIncluded;
		bool m_canUseAutomaticMaturityDate;
		bool m_canUseAutomaticPeriodSettings;
		/// <summary>
		/// Defaults of one year apply until the metadata supplies a maturity count.
		/// </summary>
		double m_automaticCount = 1;
		SeriesCalendarFrequency m_automaticUnit = SeriesCalendarFrequency.Annual;
		YieldRateType m_automaticRateType;
		IUndoTransactionTarget m_document;
		DateTime? m_automaticMaturityDate;
	}
}
