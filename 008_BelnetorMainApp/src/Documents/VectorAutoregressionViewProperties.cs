/*
 * Backs the vector autoregression settings view: it keeps a sorted channel list, the selected
 * model, per-equation lag grids, cointegration-rank flags, drag-and-drop reordering of series, and
 * checkbox lag columns. The constructor only wires collections and column factories.
 * IAnalysisViewModel.Initialize then supplies the document and analysis id, forwards user edits to
 * the document, subscribes to manuscript changes and calls UpdateFromPreparedResult. That method
 * loads the stored record, picks or creates the model, adds dummy channels, sorts channels and
 * rebuilds every lag row collection. While it runs, m_isDoingInternalUpdates is claimed so its own
 * edits are not reported back to the document, and weak-event callbacks turn model and collection
 * changes into dependent property notifications.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using ZallaRen;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.VectorAutoregression;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Enums;
using ZallaRen.Common.Extensions;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using Telerik.Windows.Controls;

namespace Belnetor.MainApp.Documents
{
	public sealed class VectorAutoregressionViewProperties : VectorAutoregressionProperties, IAnalysisViewModel, IWeakEventListener, IDataErrorInfo, ICommandTarget
	{
		/// <summary>
		/// Stores only the services; the document and analysis id arrive later through
		/// IAnalysisViewModel.Initialize, so nothing here touches document data.
		/// </summary>
		[SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
		public VectorAutoregressionViewProperties(IConverter converter, IShowHelpTopic showHelp, IViewPropertiesState state, RecordFactory recordFactory)
		{
			m_converter = converter;
			m_recordFactory = recordFactory;

			Channels = new MultipleChangeObservableCollection<VectorAutoregressionChannelViewProperties>();

			// The weak listener makes ReceiveWeakEvent raise ImpulseResponseOptions whenever
			// Channels is added to, removed from, reordered or sorted.
			CollectionChangedEventManager.AddListener(Channels, this);

			// The Help handler is reached through the ICommandTarget members below, which delegate
			// to this helper.
			m_routedCommandHelper.AddHandler(ApplicationCommands.Help, x => { showHelp.Show("vectorautoregressionanalysis"); });

			State = state;

			// This registration happens before UpdateFromPreparedResult passes m_recordFactory to
			// LoadRecord; UpdateNumberOfEquations and the model attach step only act when
			// SelectedModel is a VectorAutoregressionModelViewProperties.
			m_recordFactory.RegisterType<VectorAutoregressionModel, VectorAutoregressionModelViewProperties>();

			// Every rebuild of the endogenous lag rows also prompts the view to re-read
			// MaximumCointegrationRank.
			m_endogenousChannels.CollectionChanged += delegate { OnPropertyChanged("MaximumCointegrationRank"); };

			// The first argument is added to the column index in the header: endogenous index 0
			// shows "Lag 1", exogenous index 0 shows "Lag 0". The two-argument constructor leaves
			// fill-down on, so only the two SimpleVecm factories turn it off.
			EndogenousColumnFactory = new VarColumnFactory(1, true);
			ExogenousColumnFactory = new VarColumnFactory(0, false);
			SimpleExogenousColumnFactory = new VarColumnFactory(0, false);
			SimpleVecmEndogenousLagColumnFactory = new VarColumnFactory(1, false, false);
			SimpleVecmExogenousLagColumnFactory = new VarColumnFactory(0, false, false);
		}

		/// <summary>
		/// Does nothing unless the selected model is the view-properties model type; it is called
		/// from the Initialize listener when a usage type changes.
		/// </summary>
		private void UpdateNumberOfEquations(int numberOfEquations)
		{
			var model = SelectedModel as VectorAutoregressionModelViewProperties;
			if (model == null)
				return;

			OnPropertyChanged("ImpulseResponseOptions");
			model.NumberOfEquations = numberOfEquations;
		}

		public IEnumerable<VectorAutoregressionVecmLagRowViewModel> SimpleVecmEndogenousLags
		{
			get
			{
				// Returns null until UpdateFromPreparedResult has built the row, so the bound grid
				// has no rows before the first load.
				VectorAutoregressionVecmLagRowViewModel varLagRowViewModel = m_simpleEndogenousVecmLags;
				if (varLagRowViewModel == null)
					return null;
				return EnumerableExtensions.Yield<VectorAutoregressionVecmLagRowViewModel>(varLagRowViewModel);
			}
		}

		public IEnumerable<VectorAutoregressionVecmLagRowViewModel> SimpleVecmExogenousLags
		{
			get
			{
				VectorAutoregressionVecmLagRowViewModel varLagRowViewModel = m_simpleExogenousVecmLags;
				if (varLagRowViewModel == null)
					return null;
				return EnumerableExtensions.Yield<VectorAutoregressionVecmLagRowViewModel>(varLagRowViewModel);
			}
		}

		public IColumnFactory SimpleVecmEndogenousLagColumnFactory
		{
			get;
		}

		public IColumnFactory SimpleVecmExogenousLagColumnFactory
		{
			get;
		}

		public FillDownHandler<VectorAutoregressionLagChannelViewProperties> ExogenousLagFillDownHandler
		{
			get;
			private set;
		}

		public FillDownHandler<VectorAutoregressionLagChannelViewProperties> EndogenousLagFillDownHandler
		{
			get;
			private set;
		}

		public FillDownHandler<VectorAutoregressionSimpleLagChannelViewProperties> SimpleExogenousLagFillDownHandler
		{
			get;
			private set;
		}

		public FillDownHandler<VectorAutoregressionChannelViewProperties> FillDownHandler
		{
			get;
			private set;
		}

		public IViewPropertiesState State
		{
			get;
		}

		public IEnumerable<VectorAutoregressionLagChannelViewProperties> EndogenousChannels => m_endogenousChannels;

		public IEnumerable<VectorAutoregressionLagChannelViewProperties> ExogenousChannels => m_exogenousChannels;

		public IEnumerable<VectorAutoregressionSimpleLagChannelViewProperties> SimpleExogenousChannels => m_simpleExogenousChannels;

		/// <summary>
		/// Rebuilds lags in place so that each endogenous equation row is followed by one row per
		/// channel of the given type. Existing rows are matched, reused and moved rather than
		/// recreated, so their settings survive. For example, endogenous A and B with exogenous X
		/// give A, A/X, B, B/X; with type Endogenous they give A, A/A, A/B, B, B/A, B/B.
		/// </summary>
		private void SetEquationsAndVariablesOfType(ObservableCollection<VectorAutoregressionLagChannelViewProperties> lags, UsageType type)
		{
			if (SelectedModel == null)
				return;

			var equationSeries = Channels.Where(c => c.SeriesUsageType == UsageType.Endogenous && c.IsChannel).ToArray();
			var variableSeries = Channels.Where(c => c.SeriesUsageType == type && c.IsChannel).ToArray();
			// With no channel of the requested type, the method returns and lags is left as it
			// was.
			if (!variableSeries.Any())
				return;

			// This single value is passed to Initialize on every row, for both the endogenous and
			// the exogenous call.
			var lagsChanged = SelectedModel.MaximumEndogenousLags;

			// Starts as a copy of all rows; each reused row is struck off, and whatever is left is
			// removed at the end.
			List<VectorAutoregressionLagChannelViewProperties> unused = lags.ToList();
			int index = 0;
			foreach (var channel in equationSeries)
			{
				var newLags = new List<VectorAutoregressionLagChannelViewProperties>();
				// The false flag marks the equation row, which pairs the channel with itself;
				// variable rows below use true.
				var equationLag = lags.FirstOrDefault(a => a.IsMatch(channel, channel, false));
				if (equationLag == null)
				{
					equationLag = new VectorAutoregressionLagChannelViewProperties(channel, channel, false);
					lags.Insert(index, equationLag);
				}
				else
				{
					unused.Remove(equationLag);
					int from = lags.IndexOf(equationLag);
					// Moving a reused row to the running index keeps the collection order equal to
					// the loop order without clearing it.
					lags.Move(from, index);
				}

				// newLags is still empty here; the inner loop fills the same list, so the equation
				// row ends up holding its variable rows.
				equationLag.Initialize(newLags, lagsChanged);
				index++;

				foreach (var variable in variableSeries)
				{
					VectorAutoregressionLagChannelViewProperties varLag = lags.FirstOrDefault(a => a.IsMatch(channel, variable, true));
					if (varLag == null)
					{
						varLag = new VectorAutoregressionLagChannelViewProperties(channel, variable, true);
						lags.Insert(index, varLag);
					}
					else
					{
						unused.Remove(varLag);
						int from = lags.IndexOf(varLag);
						lags.Move(from, index);
					}

					varLag.Initialize(newLags, lagsChanged, equationLag);

					newLags.Add(varLag);

					index++;
				}
			}

			// Rows for channels that are no longer endogenous, or no longer of this type, are
			// dropped here.
			foreach (var u in unused)
			{
				lags.Remove(u);
			}
		}

		/// <summary>
		/// A lazy query over Channels; unlike the equation list it does not filter on IsChannel.
		/// </summary>
		public IEnumerable<VectorAutoregressionChannelViewProperties> ImpulseResponseOptions
		{
			get
			{
				return Channels.Where(a => a.SeriesUsageType == UsageType.Endogenous);
			}			
		}

		public MultipleChangeObservableCollection<VectorAutoregressionChannelViewProperties> Channels
		{
			get;
		}

		public object SelectedTabItem
		{
			get
			{
				return m_selectedTabItem;
			}

			set
			{
				UpdateProperty(ref m_selectedTabItem,value);
			}
		}

		public IDropSource DragDropSource => m_reorderSourceAndTarget;
		public IDropTarget DragDropTarget => m_reorderSourceAndTarget;

		public IColumnFactory EndogenousColumnFactory
		{
			get;
		}

		public IColumnFactory ExogenousColumnFactory
		{
			get;
		}

		public IColumnFactory SimpleExogenousColumnFactory
		{
			get;
		}

		/// <summary>
		/// A ready result only refreshes channel titles, while another notification for this
		/// analysis triggers a full rebuild. HasExogenous is recomputed on every notification,
		/// including those for other analyses.
		/// </summary>
		private void ManuscriptChanged(object sender, PartialCalculationResult e)
		{
			if (e.IsReadyFor(m_analysisId))
			{
				AnalysisViewHelper.UpdateTitlesAfterCalculate(e.Result, Channels);
			}
			else if (e.IsFor(m_analysisId))
			{
				UpdateFromPreparedResult();
			}
			HasExogenous = Channels.Any(a => a.SeriesUsageType == UsageType.Exogenous && a.IsChannel);
		}

		/// <summary>
		/// Property events come from the selected model, which the SelectedModel setter subscribes
		/// to; collection events come from Channels, registered in the constructor. Unhandled
		/// manager types return false.
		/// </summary>
		bool IWeakEventListener.ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
		{
			if (managerType == typeof (PropertyChangedEventManager))
			{
				var args = e as PropertyChangedEventArgs;
				if (args == null)
					return false;

				if (args.PropertyName == "MaximumEndogenousLags")
					OnPropertyChanged("EndogenousLags");

				if (args.PropertyName == "MaximumExogenousLags")
					OnPropertyChanged("ExogenousLags");

				if (args.PropertyName == "MaximumEndogenousLags")
					OnPropertyChanged("EndogenousLags");

				// These three settings decide which of the three lag-list layouts is shown, so all
				// three flags are re-raised together.
				if (args.PropertyName == "SelectedModel"
				    || args.PropertyName == "IsVecm"
					|| args.PropertyName == "UseInformationCriteriaType")
				{
					OnPropertyChanged("UseVarLagLists");
					OnPropertyChanged("UseVarLagListsForFindBestModel");
					OnPropertyChanged("UseVecmLagLists");
				}

				// Cointegration tests and VECM mode feed the rank flags below, so all four are
				// refreshed.
				if (args.PropertyName == "CalculateCointegrationTests" || args.PropertyName == "IsVecm")
				{
					PropertyChangedForAutoRank();
				}

				return true;
			}

			if (managerType == typeof (CollectionChangedEventManager))
			{
				OnPropertyChanged("ImpulseResponseOptions");
				return true;
			}

			return false;
		}

		public bool HasExogenous
		{
			get
			{
				return m_hasExogenous;
			}

			set
			{
				// Notifies only on a real change, and each change also refreshes the
				// cointegration-rank flags that depend on exogenous channels.
				if (value != m_hasExogenous)
				{
					m_hasExogenous = value;
					OnPropertyChanged("HasExogenous");
					PropertyChangedForAutoRank();
				}
			}
		}

		private void PropertyChangedForAutoRank()
		{
			OnPropertyChanged("CanDoAutomaticCointegrationRank");
			OnPropertyChanged("ShowAutoCointegrationErrorLabel");
			OnPropertyChanged("ShowCointegrationRank");
			OnPropertyChanged("IsAutomaticRankEnabled");
		}

		/// <summary>
		/// True only for a VECM model with no exogenous channels; false when no model is selected.
		/// </summary>
		public bool IsAutomaticRankEnabled
		{
			get
			{
				if (!HasExogenous)
					return SelectedModel?.IsVecm ?? false;
				return false;
			}
		}

		/// <summary>
		/// Like IsAutomaticRankEnabled, but it also needs CalculateCointegrationTests; for example,
		/// a VECM without exogenous channels and with tests off gives false.
		/// </summary>
		public bool CanDoAutomaticCointegrationRank
		{
			get
			{
				if (!HasExogenous)
					if (SelectedModel?.IsVecm ?? false)
						return SelectedModel.CalculateCointegrationTests;
				return false;
			}
		}

		/// <summary>
		/// True for a VECM model that has exogenous channels, the case in which automatic rank is
		/// never available.
		/// </summary>
		public bool ShowAutoCointegrationErrorLabel
		{
			get
			{
				if (HasExogenous)
					return SelectedModel?.IsVecm ?? false;
				return false;
			}
		}

		/// <summary>
		/// Shows the manual rank for any VECM model where automatic rank cannot be done, that is,
		/// one with exogenous channels or with cointegration tests off.
		/// </summary>
		public bool ShowCointegrationRank
		{
			get
			{
				if (!CanDoAutomaticCointegrationRank)
					return SelectedModel?.IsVecm ?? false;
				return false;
			}
		}

		/// <summary>
		/// Numbers channels by their current position, 0 to Count-1, so a later sort by
		/// ChannelIndex keeps this order.
		/// </summary>
		static void UpdateChannelIndexes(ObservableCollection<VectorAutoregressionChannelViewProperties> channels)
		{
			for (int i = 0; i < channels.Count; i++)
			{
				channels[i].ChannelIndex = i;
			}
		}

		private void UpdateFromPreparedResult()
		{
			// Claiming the flag for the whole rebuild keeps the Initialize listener and
			// ChannelPropertiesChanged from reporting these internal edits to the document; the
			// using block releases it on the early return too.
			using (m_isDoingInternalUpdates.Claim())
			{
				var result = (FullReadOnlyCalculationResult) m_document.GetCalculationResult(m_analysisId);
				if (result?.AnalysisProperties == null)
					return;

				// The stored analysis properties are loaded into this object before the channels
				// are rebuilt and before Models is read below.
				result.AnalysisProperties.LoadRecord(this, m_converter, m_recordFactory);
				AnalysisViewHelper.UpdateChannelsFromPreparedResult(result, Channels, ChannelPropertiesChanged, m_converter);

				foreach (VectorAutoregressionChannelViewProperties c in Channels)
				{
					c.Initialize(m_document);
				}

				var varModels = Models.Models;
				// With no stored model, a new one is made with one series definition per channel,
				// all of usage None, and marked IsNew so the first user edit is reported specially
				// by the Initialize listener.
				if (varModels.Count == 0)
				{
					var newModel = new VectorAutoregressionModelViewProperties
					{
						ChannelId = result.AnalysisProperties.Id.ToString(),
						IsNew = true
					};
					var series = newModel.Series.InputSeries;
					foreach (var c in Channels)
					{
						series.Add(new VectorAutoregressionSeriesDefinition { ChannelId = c.AnalysisChannelId, UsageType = UsageType.None });
					}

					varModels.Add(newModel);
					SelectedModel = newModel;
				}
				else
				{
					// Only the first stored model is used; its series definitions are then brought
					// in line with the current channels.
					var model = varModels.First();
					SelectedModel = model;
					AddOrRemoveChannels(SelectedModel, Channels);
				}

				(SelectedModel as VectorAutoregressionModelViewProperties)?.AttachDataModel(m_document);

				// The dummy intercept and trend channels are appended after the real channels, and
				// every channel, dummies included, is then attached to the model.
				AttachDummyChannels(SelectedModel);
				AttachModelToChannels(SelectedModel);

				// Indices are reassigned when the model is new or no channel has a valid index
				// yet; otherwise the stored order is kept.
				if (SelectedModel.IsNew || Channels.All(a => a.ChannelIndex == VectorAutoregressionChannelViewProperties.InvalidChannelIndex))
				{
					UpdateChannelIndexes(Channels);
				}

				// The lag rows are rebuilt only after the sort, because
				// SetEquationsAndVariablesOfType follows Channels order.
				Channels.Sort(c => c.ChannelIndex);

				SetEquationsAndVariablesOfType(m_endogenousChannels, UsageType.Endogenous);
				SetEquationsAndVariablesOfType(m_exogenousChannels, UsageType.Exogenous);

				SetupSimpleLagOptions();

				// These rows are built only on the first rebuild; later calls keep the row made
				// from the model selected at that time and only re-raise the notification.
				if (m_simpleExogenousVecmLags == null)
				{
					m_simpleExogenousVecmLags = new VectorAutoregressionVecmLagRowViewModel(SelectedModel.SimpleVecmExogenousLags);
				}
				OnPropertyChanged("SimpleVecmExogenousLags");

				if (m_simpleEndogenousVecmLags == null)
				{
					m_simpleEndogenousVecmLags = new VectorAutoregressionVecmLagRowViewModel(SelectedModel.SimpleVecmEndogenousLags);
				}
				OnPropertyChanged("SimpleVecmEndogenousLags");

				OnPropertyChanged("UseVarLagLists");
				OnPropertyChanged("UseVarLagListsForFindBestModel");
				OnPropertyChanged("UseVecmLagLists");

				HasExogenous = Channels.Any(a => a.SeriesUsageType == UsageType.Exogenous && a.IsChannel);
			}
		}

		/// <summary>
		/// Makes the model's series definitions match the channels: missing channels get a
		/// definition with usage None and ChannelIndex equal to the number of channels seen so far
		/// (the third channel gets 2). Channel-type definitions with no channel are removed, while
		/// intercept and trend definitions are kept.
		/// </summary>
		private static void AddOrRemoveChannels(VectorAutoregressionModel selectedModel, ObservableCollection<VectorAutoregressionChannelViewProperties> channels)
		{
			var series = selectedModel.Series.InputSeries;
			var ids = new HashSet<string>();
			foreach (var channel in channels)
			{
				var seriesDefinition = series.FirstOrDefault(a => a.ChannelId == channel.AnalysisChannelId);
				if (seriesDefinition == null)
				{
					seriesDefinition = new VectorAutoregressionSeriesDefinition { ChannelId = channel.AnalysisChannelId, UsageType = UsageType.None, ChannelIndex = ids.Count };
					series.Add(seriesDefinition);
				}

				ids.Add(seriesDefinition.ChannelId);
			}

			// Iterates a snapshot, since definitions are removed from series inside the loop.
			foreach (var s in series.ToArray())
			{
				if (s.SeriesType == VectorAutoregressionSeriesDefinitionType.Channel)
					if (!ids.Contains(s.ChannelId))
						series.Remove(s);
			}
		}

		/// <summary>
		/// Only VECM models get dummy channels. When the intercept or linear trend is enabled,
		/// Single requires exactly one definition of that type in the series.
		/// </summary>
		private void AttachDummyChannels(VectorAutoregressionModel model)
		{
			if (!model.IsVecm)
				return;

			var series = model.Series.InputSeries;
			if (model.CalculateVecmIntercept)
			{
				var interceptDefinition = series.Single(a => a.SeriesType == VectorAutoregressionSeriesDefinitionType.Intercept);

				var interceptChannel = new VectorAutoregressionChannelViewProperties() { AnalysisChannelId = interceptDefinition.ChannelId };
				interceptChannel.Initialize(m_document);
				interceptChannel.Series = interceptDefinition;
				interceptChannel.Description = "Intercept";

				Channels.Add(interceptChannel);
			}

			if (model.CalculateVecmLinearTrend)
			{
				var interceptChannel = new VectorAutoregressionChannelViewProperties();
				var interceptDefinition = series.Single(a => a.SeriesType == VectorAutoregressionSeriesDefinitionType.LinearTrend);
				interceptChannel.AnalysisChannelId = interceptDefinition.ChannelId;
				interceptChannel.Initialize(m_document);
				interceptChannel.Series = interceptDefinition;
				interceptChannel.Description = "Linear trend";

				Channels.Add(interceptChannel);
			}
		}

		/// <summary>
		/// Keeps one simple lag row per exogenous channel that has a Series: it reuses matching
		/// rows, adds missing ones, and detaches and removes rows whose channel is gone.
		/// </summary>
		private void SetupSimpleLagOptions()
		{
			var unusedChannels = m_simpleExogenousChannels.ToList();

			foreach (var channel in Channels.Where(a => a.SeriesUsageType == UsageType.Exogenous))
			{
				if (channel.Series == null)
					continue;

				var littleChannel = m_simpleExogenousChannels.FirstOrDefault(a => a.IsChannelMatch(channel));
				if (littleChannel == null)
				{
					littleChannel = new VectorAutoregressionSimpleLagChannelViewProperties(channel);
					m_simpleExogenousChannels.Add(littleChannel);
				}
				else
					unusedChannels.Remove(littleChannel);
			}

			foreach (var c in unusedChannels)
			{
				c.Detach();
				m_simpleExogenousChannels.Remove(c);
			}
		}

		private void ChannelPropertiesChanged(object sender, PropertyChangedEventArgs e)
		{
			// Edits are forwarded to the document only after the first load has finished and
			// outside internal rebuilds.
			if (m_isInitializedWithData && !m_isDoingInternalUpdates.IsClaimed)
			{ 
				m_document.ChannelPropertiesChanged(m_analysisId, this, (IStandardChannelView)sender, e.PropertyName, null);
			}

			// A usage change only re-raises the three list notifications; the lag rows themselves
			// are rebuilt in UpdateFromPreparedResult.
			if (e.PropertyName == "SeriesUsageType")
			{
				OnPropertyChanged("EndogenousChannels");
				OnPropertyChanged("ExogenousChannels");
				OnPropertyChanged("SimpleExogenousChannels");
			}
		}

		private void AttachModelToChannels(VectorAutoregressionModel model)
		{
			ArgumentNullExceptionEx.ThrowIfNull(model, "model");
			foreach (VectorAutoregressionChannelViewProperties channel in Channels)
			{
				channel.AttachModel(model, this);
			}
		}

		/// <summary>
		/// The order matters: m_document must be set before the handlers, the drag container and
		/// the first rebuild use it. IsInitializedWithData is set last, so channel edits made
		/// during the first load are not forwarded.
		/// </summary>
		void IAnalysisViewModel.Initialize(Guid analysisId, IManuscriptDataViewModel document, bool isBackgroundRender)
		{
			m_analysisId = analysisId;
			m_document = document;

			PropertyChangeListener.Listen(this, (path, pathItems, propertyName, source) =>
			{
				if (m_isDoingInternalUpdates.IsClaimed)
					return;

				// This is checked before the flag is claimed, so a usage change both refreshes
				// HasExogenous and the equation count and is still forwarded below.
				if (propertyName == "UsageType")
				{
					HasExogenous = Channels.Any(a => a.SeriesUsageType == UsageType.Exogenous && a.IsChannel);
					UpdateNumberOfEquations(Channels.Count(a => a.SeriesUsageType == UsageType.Endogenous && a.IsChannel));
				}

				using (m_isDoingInternalUpdates.Claim())
				{
					// The second item in the property path is the models container when the edit
					// came from inside a model.
					var models = pathItems.Skip(1).FirstOrDefault() as VectorAutoregressionModels;
					if (models != null)
					{
						// The first edit to a freshly created model clears IsNew under the claimed
						// flag, so those changes are not forwarded again. It is then reported as
						// one generic change named after the edited property, and the normal
						// forwarding is skipped.
						if (models.Models.Any(a => a.IsNew))
						{
							string description = ManuscriptPropertiesBase.GetPropertyDescription(source, propertyName);
									
							// there was a new model without unsaved changes, but with changes the user made

							models.Models.ForEach(a => a.IsNew = false); // make change without becoming new
							m_document.PropertiesChanged(
								m_analysisId,
								this,
								null,
								string.Format(CultureInfo.CurrentCulture, "Change of {0}", description));
							return;
						}
					}
				}
				
				m_document.PropertiesChanged(m_analysisId, path, pathItems, source, propertyName);
			});

			FillDownHandler = new FillDownHandler<VectorAutoregressionChannelViewProperties>(m_document);
			ExogenousLagFillDownHandler = new VectorAutoregressionLagFillDownHandler(m_document);
			EndogenousLagFillDownHandler = new VectorAutoregressionLagFillDownHandler(m_document);
			SimpleExogenousLagFillDownHandler = new FillDownHandler<VectorAutoregressionSimpleLagChannelViewProperties>(m_document);

			// From here on, manuscript notifications reach ManuscriptChanged, which refreshes
			// titles or rebuilds.
			ManuscriptDataChangedEventManager.AddHandler(m_document, ManuscriptChanged);

			// Built here rather than in the constructor because it needs the document and analysis
			// id; until then DragDropSource and DragDropTarget are null.
			m_reorderSourceAndTarget = new VarDragDropContainer(this, m_document, m_analysisId);

			UpdateFromPreparedResult();

			IsInitializedWithData = true;
		}

		public VectorAutoregressionModel SelectedModel
		{
			[DebuggerStepThrough]
			get
			{
				return m_selectedModel;
			}

			set
			{
				// Moves the weak property listener from the old model to the new one; an empty
				// property name subscribes to every property of the model.
				if (value != m_selectedModel)
				{
					if (m_selectedModel != null)
						PropertyChangedEventManager.RemoveListener(m_selectedModel, this, String.Empty);

					m_selectedModel = value;

					if (m_selectedModel != null)
						PropertyChangedEventManager.AddListener(m_selectedModel, this, String.Empty);

					OnPropertyChanged("SelectedModel");
					OnPropertyChanged("EndogenousLags");
					OnPropertyChanged("ExogenousLags");

					PropertyChangedForAutoRank();
				}
			}
		}

		public int MaximumCointegrationRank
		{
			get
			{
				// The number of endogenous channels minus one, never below 1: three endogenous
				// channels give 2, and zero or one give 1. Non-channel entries with endogenous
				// usage are counted too.
				return Math.Max(1, Channels.Count(a => a.SeriesUsageType == UsageType.Endogenous) - 1);
			}
		}

		/// <summary>
		/// Yields the column indices 0 to MaximumEndogenousLags-1; with a maximum of 3 this gives
		/// 0, 1, 2, which the offset-1 factory shows as Lag 1 to Lag 3.
		/// </summary>
		public IEnumerable<int> EndogenousLags
		{
			get
			{
				if (m_selectedModel != null)
				{
					for (int i = 0; i < m_selectedModel.MaximumEndogenousLags; i++)
					{
						yield return i;
					}
				}
			}
		}

		/// <summary>
		/// Includes the upper bound: a maximum of 2 yields 0, 1, 2, which the offset-0 factory
		/// shows as Lag 0 to Lag 2.
		/// </summary>
		public IEnumerable<int> ExogenousLags
		{
			get
			{
				if (m_selectedModel != null)
				{
					for (int i = 0; i < m_selectedModel.MaximumExogenousLags + 1; i++)
					{
						yield return i;
					}
				}
			}
		}

		public bool IsBusyDuringCalculate => false;

		public bool IsInitializedWithData
		{
			get
			{
				return m_isInitializedWithData;
			}

			private set
			{
				UpdateProperty(ref m_isInitializedWithData, value);
			}
		}

		AnalysisViewModelCapabilities IAnalysisViewModel.Capabilities => AnalysisViewModelCapabilities.None;

		/// <summary>
		/// Claimed through using blocks during rebuilds and model-flag resets; the listener and
		/// ChannelPropertiesChanged check IsClaimed to skip forwarding.
		/// </summary>
		private readonly InProgressFlag m_isDoingInternalUpdates = new InProgressFlag();
		readonly RoutedCommandHelper m_routedCommandHelper = new RoutedCommandHelper();

		private readonly ObservableCollection<VectorAutoregressionSimpleLagChannelViewProperties> m_simpleExogenousChannels = new ObservableCollection<VectorAutoregressionSimpleLagChannelViewProperties>();
		private readonly ObservableCollection<VectorAutoregressionLagChannelViewProperties> m_endogenousChannels = new ObservableCollection<VectorAutoregressionLagChannelViewProperties>();
		private readonly ObservableCollection<VectorAutoregressionLagChannelViewProperties> m_exogenousChannels = new ObservableCollection<VectorAutoregressionLagChannelViewProperties>();

		private readonly IConverter m_converter;
		private readonly RecordFactory m_recordFactory;
		private VarDragDropContainer m_reorderSourceAndTarget;
		private IManuscriptDataViewModel m_document;
		private bool m_isInitializedWithData;
		private Guid m_analysisId;
		private VectorAutoregressionModel m_selectedModel;
		private object m_selectedTabItem;
		private bool m_hasExogenous;
		private VectorAutoregressionVecmLagRowViewModel m_simpleEndogenousVecmLags;
		private VectorAutoregressionVecmLagRowViewModel m_simpleExogenousVecmLags;

		/// <summary>
		/// All three command members delegate to the helper that holds the Help handler registered
		/// in the constructor.
		/// </summary>
		void ICommandTarget.PreviewExecute(ExecutedRoutedEventArgs e)
		{
			m_routedCommandHelper.PreviewExecute(e);
		}

		void ICommandTarget.Execute(ExecutedRoutedEventArgs e)
		{
			m_routedCommandHelper.Execute(e);
		}

		void ICommandTarget.CanExecute(CanExecuteRoutedEventArgs e)
		{
			m_routedCommandHelper.CanExecute(e);
		}

		/// <summary>
		/// These three flags pick one lag-list layout: VAR without information criteria, VAR with
		/// information criteria, or VECM. With no model selected, all three are false.
		/// </summary>
		public bool UseVarLagLists
		{
			get
			{
				if (SelectedModel == null)
					return false;

				return !SelectedModel.IsVecm && !SelectedModel.UseInformationCriteriaType;
			}
		}

		public bool UseVarLagListsForFindBestModel
		{
			get
			{
				if (SelectedModel == null)
					return false;

				return !SelectedModel.IsVecm && SelectedModel.UseInformationCriteriaType;
			}
		}

		public bool UseVecmLagLists
		{
			get
			{
				return SelectedModel?.IsVecm ?? false;
			}
		}

		/// <summary>
		/// The choices with display labels offered for each channel's usage type.
		/// </summary>
		public static readonly ValueDescription<UsageType>[] UsageTypes =
		{
			new ValueDescription<UsageType>(UsageType.None, "None"),
			new ValueDescription<UsageType>(UsageType.Endogenous, "Endogenous"),
			new ValueDescription<UsageType>(UsageType.Exogenous, "Exogenous")
		};

		public static IEnumerable<ValueDescription<ImpulseResponseApproach>> AllImpulseResponseMethods
		{
			get
			{
				return ImpulseResponseMethods.Wrap();
			}
		}

		private static readonly ValueDescription<ImpulseResponseApproach>[] ImpulseResponseMethods =
		{
			new ValueDescription<ImpulseResponseApproach>(ImpulseResponseApproach.ResidualUnitary, "Unit"),
			new ValueDescription<ImpulseResponseApproach>(ImpulseResponseApproach.Cholesky, "Cholesky"),
			new ValueDescription<ImpulseResponseApproach>(ImpulseResponseApproach.CholeskyDegreesOfFreedomAdjusted, "Cholesky, degrees of freedom adjusted")
		};

		/// <summary>
		/// This object reports no error, either for itself or for any property.
		/// </summary>
		public string Error => string.Empty;

		public string this[string columnName] => string.Empty;

		public IEnumerable<ValueDescription<InformationCriteriaType>> AllAvailableInformationCriteriaTypes =>
			AvailableInformationCriteriaTypes.Wrap();

		private static readonly ValueDescription<InformationCriteriaType>[] AvailableInformationCriteriaTypes =
		{
			new ValueDescription<InformationCriteriaType>(InformationCriteriaType.Schwarz, "Schwarz"),
			new ValueDescription<InformationCriteriaType>(InformationCriteriaType.Akaike, "Akaike"),
			new ValueDescription<InformationCriteriaType>(InformationCriteriaType.HannanQuinn, "Hannan-Quinn"),
			new ValueDescription<InformationCriteriaType>(InformationCriteriaType.FinalPredictionError, "Final prediction error")
		};

		/// <summary>
		/// Lets the user reorder Channels by dragging; the drag payload is the channel's
		/// AnalysisChannelId string.
		/// </summary>
		private sealed class VarDragDropContainer : IDropTarget, IDropSource
		{
			private readonly Guid m_analysisId;
			private readonly IManuscriptDataViewModel m_document;
			private readonly VectorAutoregressionViewProperties m_viewModel;

			public VarDragDropContainer(VectorAutoregressionViewProperties viewModel, IManuscriptDataViewModel document, Guid analysisId)
			{
				m_viewModel = viewModel;
				m_document = document;
				m_analysisId = analysisId;
			}

			public bool IsValid(IDataObject data, DropTargetData dropData)
			{
				var target = dropData.TargetItem as VectorAutoregressionChannelViewProperties;
				var dragged = data.GetData<string>();
				// A drop is allowed only onto a real channel row and only when the dragged id is
				// still in Channels.
				return (dragged != null
						&& target != null
						&& target.IsChannel
						&& m_viewModel.Channels.IndexOf(x => x.AnalysisChannelId == dragged) >= 0);
			}

			public void DoDrop(IDataObject data, DropTargetData dropData)
			{
				var target = dropData.TargetItem as VectorAutoregressionChannelViewProperties;
				if (data.GetDataPresent(typeof(string)) && target != null)
				{
					var collection = m_viewModel.Channels;
					var dragged = data.GetData<string>();
					var draggedIndex = collection.IndexOf(x => x.AnalysisChannelId == dragged);
					if (draggedIndex < 0)
						return;

					var destinationIndex = collection.IndexOf(x => x.AnalysisChannelId == target.AnalysisChannelId);
					if (draggedIndex == destinationIndex)
						return;

					// The move and the renumbering run in one undo transaction, and the change is
					// reported to the document before the commit.
					using (var transaction = new ManuscriptViewModelUndoTransaction(m_document, "Moved series"))
					{
						int to;
						if (dropData.InsertLocation == DropInsertLocation.After)
						{
							// Example for After: dragging index 1 onto index 4 gives 4, and
							// dragging index 4 onto index 1 gives 2.
							to = (destinationIndex > draggedIndex) ? destinationIndex : destinationIndex + 1;
						}
						else
						{
							// Example otherwise: dragging index 1 onto index 4 gives 3, and
							// dragging index 4 onto index 1 gives 1.
							to = (destinationIndex > draggedIndex) ? destinationIndex - 1 : destinationIndex;
						}

						collection.Move(draggedIndex, to);
						// After the move, every ChannelIndex is reset to its position so the new
						// order is stored and survives the sort in UpdateFromPreparedResult.
						for (int index = 0; index < collection.Count; index++)
						{
							collection[index].ChannelIndex = index;
						}

						m_document.PropertiesChanged(m_analysisId, m_viewModel, "Models", "Moved series");
						transaction.Commit();
					}
				}
			}

			public IDataObject CreateDataObject(object draggedItem)
			{
				// No drag starts without a model, and dummy intercept or trend rows, which are not
				// channels, cannot be dragged.
				if (m_viewModel.SelectedModel == null)
					return null;

				var channel = draggedItem as VectorAutoregressionChannelViewProperties;
				if (channel != null)
				{
					if (!channel.IsChannel)
						return null;

					return new DataObject(typeof(string), channel.AnalysisChannelId);
				}

				var draggedChannel = m_viewModel.Channels.FirstOrDefault(a => a == draggedItem);
				if (draggedChannel == null)
					return null;

				return new DataObject(typeof(string), draggedChannel.AnalysisChannelId);
			}
		}

		/// <summary>
		/// Builds one read-only grid column per lag index whose cell is a checkbox bound two-way to
		/// the row indexer "[index]". The cell templates are kept in a static cache of weak
		/// references shared by every factory.
		/// </summary>
		private sealed class VarColumnFactory : IColumnFactory
		{
			public VarColumnFactory(int offset, bool validatesOnDataErrors)
			{
				m_validatesOnDataErrors = validatesOnDataErrors;
				m_offset = offset;
			}

			public VarColumnFactory(int offset, bool validatesOnDataErrors, bool supportsFillDown)
			{
				m_supportsFillDown = supportsFillDown;
				m_validatesOnDataErrors = validatesOnDataErrors;
				m_offset = offset;
			}

			Telerik.Windows.Controls.GridViewColumn IColumnFactory.CreateColumn(object item)
			{
				// Only int items, the lag indices from EndogenousLags and ExogenousLags, produce a
				// column; any other item gets null.
				if (!(item is int))
					return null;

				int index = (int)item;

				// The template cache is keyed on the index and the validation and fill-down settings.
				string formatterKey = "[" + index + "]";
				// For example, index 2 with validation and fill-down on gives the key
				// "[2]|True|True", so factories with different settings never share a template.
				string cacheKey = formatterKey + "|" + m_validatesOnDataErrors + "|" + m_supportsFillDown;
				DataTemplate result = ResolveFromCache(cacheKey);

				if (result == null)
				{
					// The binding writes on every click, and an exception thrown by the row's
					// indexer setter is shown as a validation error.
					var checkStyle = new Style
					{
						TargetType = typeof(CheckBox),
						Setters =
						{
							new Setter
							{
								Property = ToggleButton.IsCheckedProperty,
								Value = new Binding(formatterKey)
								{
									UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
									Mode = BindingMode.TwoWay,
									ValidatesOnDataErrors = m_validatesOnDataErrors,
									ValidatesOnExceptions = true
								}
							}
						}
					};

					// With fill-down on, the checkbox is hidden on rows whose CanSetLag is false.
					if (m_supportsFillDown)
					{
						var trigger = new DataTrigger
						{
							Binding = new Binding(nameof(VectorAutoregressionLagChannelViewProperties.CanSetLag)),
							Value = false,
							Setters =
							{
								new Setter
								{
									Property = UIElement.VisibilityProperty,
									Value = Visibility.Collapsed
								}
							}
						};
						checkStyle.Triggers.Add(trigger);
					}

					var template = new FrameworkElementFactory(typeof(CheckBox));
					template.SetValue(FrameworkElement.StyleProperty, checkStyle);
					template.SetValue(BelnetorRadGridView.SelectRowOnFocusProperty, true);
					template.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Center);

					result = new DataTemplate
					{
						VisualTree = template
					};
					// Sealed before it is cached, so the shared template cannot be changed by any
					// column that uses it.
					result.Seal();

					StoreInCache(cacheKey, result);
				}

				// The fill-down header names the same indexer path as the cell binding, so
				// fill-down writes the column being filled; without fill-down the header is plain
				// text.
				object header;
				if (m_supportsFillDown)
				{
					header = new DataGridHeaderContainer
					{
						Text = "Lag " + (index + m_offset),
						FillDownName = "[" + index + "]",
						CanDoFillDown = nameof(VectorAutoregressionLagChannelViewProperties.CanSetLag)
					};
				}
				else
					header = "Lag " + (index + m_offset);

				// The column is read-only, so edits go through the checkbox's own two-way binding
				// in the cell template.
				var column = new GridViewDataColumn
				{
					DataMemberBinding = new Binding(formatterKey),
					Header = header,
					Width = 70,
					IsReadOnly = true,
					CellTemplate = result,
					IsSortable = false,
					DataType = typeof(double)
				};

				// Runs on every call and drops entries whose template has been collected; a
				// template stays cached only while some column still holds it.
				ScavengeCache();
				return column;
			}

			/// <summary>
			/// Returns null when the key is missing or its template has already been collected,
			/// which makes CreateColumn build a new one.
			/// </summary>
			private static DataTemplate ResolveFromCache(string key)
			{
				WeakReference reference;
				if (TemplateCache.TryGetValue(key, out reference))
				{
					if (reference.IsAlive)
						return (DataTemplate)reference.Target;
				}

				return null;
			}

			private static void StoreInCache(string key, DataTemplate value)
			{
				TemplateCache[key] = new WeakReference(value);
			}

			private static void ScavengeCache()
			{
				var deadKeys = TemplateCache.Where(p => !p.Value.IsAlive).Select(p => p.Key).ToList();
				foreach (string key in deadKeys)
					TemplateCache.Remove(key);
			}

			/// <summary>
			/// Static, so every factory instance and every grid share the same templates.
			/// </summary>
			private static readonly Dictionary<string, WeakReference> TemplateCache = new Dictionary<string, WeakReference>();
			private readonly int m_offset;
			private readonly bool m_validatesOnDataErrors;
			/// <summary>
			/// The initializer keeps fill-down on for factories created with the two-argument
			/// constructor.
			/// </summary>
			private readonly bool m_supportsFillDown = true;
		}
	}
}
