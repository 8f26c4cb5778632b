/*
 * Holds the editable settings of one histogram channel and pairs each stored value with the
 * automatic value from the last calculation, so the view can show either one. SetAutomaticValues
 * stores bin width, mean and standard deviation from the output, and the Current* properties pick
 * between stored and automatic values by the auto bin size flag and the normal distribution kind.
 * Initialize must run first: it gives the document that undo transactions need, and it picks the
 * density or cumulative method list. The OnPropertyChanged override raises changes for the
 * dependent view properties. When the method or normal distribution kind changes, it also creates
 * any missing output channel ids within an undo transaction.
 */
using ZallaRen.Analytics.Analyses.Histogram;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.Histogram;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.WpfClient.ViewModels;
using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Belnetor.MainApp.Documents
{
	public sealed partial class HistogramChannelViewProperties : HistogramChannelProperties, IStandardChannelView, IDataErrorInfo, IListChannel
	{
		/// <summary>
		/// Choices offered for the normal distribution kind, each value with its display text.
		/// </summary>
		private static readonly ValueDescription<HistogramNormalDistributionType>[] AllNormalDistributionTypes = new[]
		{
			new ValueDescription<HistogramNormalDistributionType>(HistogramNormalDistributionType.None, "None"),
			new ValueDescription<HistogramNormalDistributionType>(HistogramNormalDistributionType.Automatic, "Automatic"),
			new ValueDescription<HistogramNormalDistributionType>(HistogramNormalDistributionType.Manual, "Manual"),
		};

		/// <summary>
		/// Channel methods offered while the analysis uses density calculation.
		/// </summary>
		private static readonly ValueDescription<HistogramChannelCalculationMethod>[] DensityMethods = new[]
		{
			new ValueDescription<HistogramChannelCalculationMethod>(HistogramChannelCalculationMethod.None, "None"),
			new ValueDescription<HistogramChannelCalculationMethod>(HistogramChannelCalculationMethod.UniformKernel, "Uniform kernel"),
			new ValueDescription<HistogramChannelCalculationMethod>(HistogramChannelCalculationMethod.NormalKernel, "Normal kernel")
		};

		/// <summary>
		/// Channel methods offered while the analysis uses any calculation other than density.
		/// </summary>
		private static readonly ValueDescription<HistogramChannelCalculationMethod>[] CummulativeMethods = new[]
		{
			new ValueDescription<HistogramChannelCalculationMethod>(HistogramChannelCalculationMethod.None, "None"),
			new ValueDescription<HistogramChannelCalculationMethod>(HistogramChannelCalculationMethod.Uniform, "Uniform"),
			new ValueDescription<HistogramChannelCalculationMethod>(HistogramChannelCalculationMethod.Empirical, "Empirical")
		};

		[ObservableProperty]
		[property: MetaProperty("Frequency")]
		private string? frequency;

		/// <summary>
		/// Calculation kind of the owning analysis, set through SetValuesForMethod; it decides
		/// which list Methods returns.
		/// </summary>
		private HistogramCalculationMethod m_calculationMethod;
		/// <summary>
		/// Bin width from the last calculation output; CurrentWidth shows it while the bin size is
		/// automatic.
		/// </summary>
		private ObservationValue m_automaticWidth;
		/// <summary>
		/// Mean from the last calculation output; CurrentMean shows it unless the normal
		/// distribution kind is Manual.
		/// </summary>
		private ObservationValue m_automaticMean;
		private ObservationValue m_automaticStandardDeviation;
		/// <summary>
		/// Set by Initialize and null before it; the OnPropertyChanged override skips its undo
		/// transaction and id creation while this is null.
		/// </summary>
		private IManuscriptDataViewModel m_document;

		/// <inheritdoc/>
		public string? AnalysisChannelId { get; set; }

		/// <inheritdoc/>
		public bool IsOrdinal => Frequency == "ordinal";

		/// <inheritdoc/>
		[ObservableProperty]
		string? description;

		/// <inheritdoc/>
		[ObservableProperty]
		bool hasInputError;

		/// <inheritdoc/>
		public bool CurrentIsAutoBinSize
		{
			// The setter copies the last automatic width into BinWidth before it flips the flag,
			// so the stored width starts from the computed value; both writes share one undo
			// transaction and one undo reverts them together.
			get => IsAutoBinSize;
			set
			{
				if (value != IsAutoBinSize)
				{
					using (var transaction = new ManuscriptViewModelUndoTransaction(m_document, "Changed automatic bin size"))
					{
						BinWidth = m_automaticWidth.Value;
						IsAutoBinSize = value;
						transaction.Commit();
					}
				}
			}
		}

		/// <inheritdoc/>
		public HistogramNormalDistributionType CurrentNormalDistributionType
		{
			get => NormalDistributionType;
			set
			{
				if (value != NormalDistributionType)
				{
					// Switching to Manual fills a NaN mean or deviation with the automatic value,
					// so manual mode opens with the computed figures instead of empty ones; values
					// already entered are kept.
					if (value == HistogramNormalDistributionType.Manual)
					{
						using (var transaction = new ManuscriptViewModelUndoTransaction(m_document, "Changed automatic bin size"))
						{
							if (double.IsNaN(Mean))
							{
								Mean = m_automaticMean.Value;
							}

							if (double.IsNaN(StdDev))
							{
								StdDev = m_automaticStandardDeviation.Value;
							}

							NormalDistributionType = value;
							transaction.Commit();
						}
					}
					else
					{
						NormalDistributionType = value;
					}

					OnPropertyChanged(nameof(CurrentNormalDistributionType));
				}
			}
		}

		/// <inheritdoc/>
		public double CurrentWidth
		{
			get
			{
				// In auto mode the stored BinWidth is ignored for display, though the setter still
				// writes it.
				if (IsAutoBinSize)
				{
					return m_automaticWidth.Value;
				}

				return BinWidth;
			}
			set => BinWidth = value;
		}

		/// <inheritdoc/>
		public double CurrentMean
		{
			get
			{
				// Only Manual shows the stored Mean; None and Automatic both show the computed
				// mean.
				if (NormalDistributionType == HistogramNormalDistributionType.Automatic || NormalDistributionType == HistogramNormalDistributionType.None)
				{
					return m_automaticMean.Value;
				}

				return Mean;
			}
			set => Mean = value;
		}

		/// <inheritdoc/>
		public double CurrentStandardDeviation
		{
			get
			{
				if (NormalDistributionType == HistogramNormalDistributionType.Automatic || NormalDistributionType == HistogramNormalDistributionType.None)
				{
					return m_automaticStandardDeviation.Value;
				}

				return StdDev;
			}
			set => StdDev = value;
		}

		/// <inheritdoc/>
		public bool CanSetWidth => !IsAutoBinSize && IsEnabled;

		/// <inheritdoc/>
		public void Initialize(HistogramCalculationMethod calculationMethod, IManuscriptDataViewModel? document)
		{
			// The document is required here even though the parameter type allows null.
			m_document = document ?? throw new ArgumentNullException(nameof(document));
			SetValuesForMethod(calculationMethod);
		}

		private void SetValuesForMethod(HistogramCalculationMethod calculationMethod)
		{
			// Notifications are raised only on a real change, so repeated calls with the same kind
			// do not rebind the method list.
			if (m_calculationMethod != calculationMethod)
			{
				m_calculationMethod = calculationMethod;
				OnPropertyChanged(nameof(Methods));
				OnPropertyChanged(nameof(Method));
			}
		}

		/// <inheritdoc/>
		public void SetAutomaticValues(IHistogramChannelOutputData data)
		{
			// These values come from the calculation output; the Current* notifications below make
			// the view read them again.
			m_automaticWidth = data.BinWidth;
			m_automaticStandardDeviation = data.StandardDeviation;
			m_automaticMean = data.Mean;

			OnPropertyChanged(nameof(CurrentMean));
			OnPropertyChanged(nameof(CurrentWidth));
			OnPropertyChanged(nameof(CurrentStandardDeviation));
		}

		/// <inheritdoc/>
		public void ValidateMethod(HistogramCalculationMethod value)
		{
			// A channel switched off with None stays off when the analysis changes between density
			// and cumulative. Methods must switch lists before Method is reassigned below, so the
			// binding finds the new value in the list it shows.
			SetValuesForMethod(value);
			if (Method == HistogramChannelCalculationMethod.None)
			{
				return;
			}

			if (value == HistogramCalculationMethod.Cumulative)
			{
				if (CummulativeMethods.Any(a => a.Value == Method))
				{
					return;
				}

				// A method from the other family is replaced by that family's uniform entry, e.g.
				// NormalKernel becomes Uniform.
				Method = HistogramChannelCalculationMethod.Uniform;
			}
			else
			{
				if (DensityMethods.Any(a => a.Value == Method))
				{
					return;
				}

				// Density mode replaces a cumulative method with the uniform kernel, e.g.
				// Empirical becomes UniformKernel.
				Method = HistogramChannelCalculationMethod.UniformKernel;
			}
		}

		/// <inheritdoc/>
		public bool IsNormalEnabled => NormalDistributionType == HistogramNormalDistributionType.Manual && IsEnabled;

		/// <inheritdoc/>
		public bool IsEnabled => Method != HistogramChannelCalculationMethod.None;

		/// <inheritdoc/>
		bool IListChannel.IsList { get => base.IsList; set => base.IsList = value; }

		/// <inheritdoc/>
		string? IListChannel.ListId { get => base.ListId; set => base.ListId = value; }

		/// <inheritdoc/>
		bool IListChannel.IsExpanded { get => base.IsExpanded; set => base.IsExpanded = value; }

		/// <inheritdoc/>
		bool IListChannel.IsCustom { get => base.IsCustom; set => base.IsCustom = value; }

		/// <inheritdoc/>
		bool IListChannel.LoadPropertiesFromList => base.LoadPropertiesFromList;

		/// <inheritdoc/>
		string? IListChannel.SortString { get => base.SortString; set => base.SortString = value; }

		/// <inheritdoc/>
		public ObservableCollection<IListChannel> ListChannels { get; } = new ObservableCollection<IListChannel>();

		/// <inheritdoc/>
		protected override void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			// Each branch raises the computed properties that depend on the changed one;
			// CurrentWidth, for example, depends on both IsAutoBinSize and BinWidth.
			if (e.PropertyName == nameof(IsAutoBinSize))
			{
				OnPropertyChanged(nameof(CanSetWidth));
				OnPropertyChanged(nameof(CurrentWidth));
				OnPropertyChanged(nameof(CurrentIsAutoBinSize));
			}
			else if (e.PropertyName == nameof(base.NormalDistributionType))
			{
				OnPropertyChanged(nameof(IsNormalEnabled));
				OnPropertyChanged(nameof(CurrentMean));
				OnPropertyChanged(nameof(CurrentStandardDeviation));
				OnPropertyChanged(nameof(CurrentNormalDistributionType));
				// The output channel id is created before the base notification, inside an open
				// transaction, so handlers of the notification already see a non-null id;
				// returning afterwards keeps the base notification from firing a second time.
				if (m_document != null)
				{
					using (var transaction = new ManuscriptViewModelUndoTransaction(m_document, "Changed normal distribution kind"))
					{
						if (NormalDistributionOutputChannelId == null)
						{
							NormalDistributionOutputChannelId = Manuscript.CreateChannelId();
						}

						base.OnPropertyChanged(e);
						transaction.Commit();
					}

					return;
				}
			}
			else if (e.PropertyName == nameof(BinWidth))
			{
				OnPropertyChanged(nameof(CurrentWidth));
			}
			else if (e.PropertyName == nameof(StdDev))
			{
				OnPropertyChanged(nameof(CurrentStandardDeviation));
			}
			else if (e.PropertyName == nameof(Mean))
			{
				OnPropertyChanged(nameof(CurrentMean));
			}
			else if (e.PropertyName == nameof(Method))
			{
				OnPropertyChanged(nameof(IsEnabled));
				OnPropertyChanged(nameof(IsNormalEnabled));
				OnPropertyChanged(nameof(CanSetWidth));
				// X and Y output ids are made only when missing, so switching methods keeps
				// existing output channels.
				if (m_document != null)
				{
					using (var transaction = new ManuscriptViewModelUndoTransaction(m_document, "Changed method"))
					{
						if (OutputChannelIdXAxis == null)
						{
							OutputChannelIdXAxis = Manuscript.CreateChannelId();
						}

						if (OutputChannelIdYAxis == null)
						{
							OutputChannelIdYAxis = Manuscript.CreateChannelId();
						}

						base.OnPropertyChanged(e);
						transaction.Commit();
					}

					return;
				}
			}

			// Reached for all other properties, and also for method or distribution changes before
			// Initialize has set the document.
			base.OnPropertyChanged(e);
		}

		/// <inheritdoc/>
		public IEnumerable<ValueDescription<HistogramChannelCalculationMethod>> Methods
		{
			get
			{
				// Every calculation kind except Density gets the cumulative list.
				if (m_calculationMethod == HistogramCalculationMethod.Density)
				{
					return DensityMethods;
				}

				return CummulativeMethods;
			}
		}

		/// <inheritdoc/>
		public IEnumerable<ValueDescription<HistogramNormalDistributionType>> AvailableNormalDistributionTypes => AllNormalDistributionTypes.Wrap();

		/// <inheritdoc/>
		public string Error => string.Empty;

		/// <inheritdoc/>
		public string this[string columnName]
		{
			get
			{
				if (columnName == nameof(CurrentWidth))
				{
					// Validation applies only to a manual width. NaN fails the <= 0 test, so it
					// reaches the second check: width 0 gives the first message and NaN gives the
					// second.
					if (!IsAutoBinSize)
					{
						if (CurrentWidth <= 0)
						{
							return "Bin width must be greater than 0";
						}

						if (double.IsNaN(CurrentWidth))
						{
							return "Bin width must be a valid numeric value";
						}
					}
				}

				return string.Empty;
			}
		}
	}
}
