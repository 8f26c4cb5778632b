/*
 * Adapts one input series of a vector autoregression model into bindable properties: intercept,
 * names, usage type, differencing and lag flags. AttachModel sets Model and looks up the series
 * whose ChannelId equals AnalysisChannelId. Initialize supplies the undo target in which
 * SeriesUsageType changes are recorded. Changes on the series, its lag definitions and the model
 * arrive as weak events in ReceiveWeakEvent, which re-raises them under this class's property
 * names and runs every registered lag-change handler when an IsLagged value changes. Grid cells
 * are read and written through GetSeriesLag and SetSeriesLag, keyed by lag index, cross channel
 * and variable flag.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using ZallaRen.AnalyticsProperties.Analyses.VectorAutoregression;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Documents
{
    public sealed class VectorAutoregressionChannelViewProperties : VectorAutoregressionChannelProperties, IStandardChannelView, IWeakEventListener
    {
        /// <summary>
        /// These callbacks are run for each IsLagged change. Initialize and ClearHandlers both
        /// empty the list, which drops every registration made before them.
        /// </summary>
        private readonly List<Action<VectorAutoregressionLagDefinition>> m_handlers = new List<Action<VectorAutoregressionLagDefinition>>();
        /// <summary>
        /// Kept apart from the series' own UsageType. AttachModel copies it from the matching input
        /// series, and the SeriesUsageType setter writes it.
        /// </summary>
        private UsageType m_seriesUsageType;
        private string m_description;
        private bool m_hasInputError;
        private VectorAutoregressionModel m_model;
        private VectorAutoregressionSeriesDefinition m_series;
        private IUndoTransactionTarget m_document;

        public string AnalysisChannelId { get; set; }

        public string Description
        {
            get
            {
                return m_description;
            }
            set
            {
                this.UpdateProperty(ref m_description, value);
            }
        }

        /// <summary>
        /// The index of a channel whose series has no stored position (the series' default).
        /// </summary>
        public const int InvalidChannelIndex = -1;

        public int ChannelIndex
        {
            get
            {
                // While no series is attached, the getter reports InvalidChannelIndex.
                return m_series?.ChannelIndex ?? InvalidChannelIndex;
            }
            set
            {
                // The new value is written through to the series, so a series must be attached.
                // Assigning the current value raises no notification.
                if (value != ChannelIndex)
                {
                    m_series.ChannelIndex = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool CalculateDiff
        {
            get
            {
                // Reads false while no series is attached; the setter below writes through to the
                // series.
                return m_series?.CalculateDiff ?? false;
            }
            set
            {
                if (value != CalculateDiff)
                {
                    m_series.CalculateDiff = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool HasInputError
        {
            get
            {
                return m_hasInputError;
            }
            set
            {
                this.UpdateProperty(ref m_hasInputError, value);
            }
        }

        public VectorAutoregressionModel Model
        {
            get
            {
                return m_model;
            }

            private set
            {
                // The listener moves from the old model to the new one, for all property names.
                // This lets UseInformationCriteriaType changes on the current model re-raise
                // CanSetIntercept.
                if (value != m_model)
                {
                    if (m_model != null)
                    {
                        PropertyChangedEventManager.RemoveListener(m_model, this, string.Empty);
                    }

                    m_model = value;

                    if (m_model != null)
                    {
                        PropertyChangedEventManager.AddListener(m_model, this, string.Empty);
                    }

                    OnPropertyChanged();
                }
            }
        }

        internal void Initialize(IUndoTransactionTarget document)
        {
            // Clearing the handlers here means a re-initialized channel starts with no lag-change
            // subscribers.
            m_document = document ?? throw new ArgumentNullException("document");
            m_handlers.Clear();
        }

        bool IWeakEventListener.ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            if (managerType == typeof(PropertyChangedEventManager))
            {
                var args = e as PropertyChangedEventArgs;
                // A PropertyChanged event whose args are not PropertyChangedEventArgs is reported
                // as not handled.
                if (args == null)
                {
                    return false;
                }

                // Only events from the current series are renamed here. For example, Intercept
                // becomes SeriesIntercept, and a custom name change also refreshes the matching
                // DescriptionOr… property. Events from lags and the model skip this switch and
                // reach the checks below.
                if (sender == Series)
                {
                    switch (args.PropertyName)
                    {
                        case "Intercept":
                            OnPropertyChanged("SeriesIntercept");
                            break;
                        case "CustomEquationName":
                            OnPropertyChanged("SeriesCustomEquationName");
                            OnPropertyChanged("DescriptionOrEquation");
                            break;
                        case "CustomVariableName":
                            OnPropertyChanged("SeriesCustomVariableName");
                            OnPropertyChanged("DescriptionOrVariable");
                            break;
                        case "UsageType":
                            OnPropertyChanged("SeriesUsageType");
                            break;
                        case "RestrictToCe":
                            OnPropertyChanged("RestrictToCe");
                            break;
                        case "CalculateDiff":
                            OnPropertyChanged("CalculateDiff");
                            break;
                    }
                }

                // Any sender can trigger this. The sender is cast with as, so a sender that is not
                // a lag definition reaches each handler as null.
                if (args.PropertyName == "IsLagged")
                {
                    m_handlers.ForEach(handler => handler(sender as VectorAutoregressionLagDefinition));
                }

                // Raised by the model. Information-criteria mode disables intercept editing, so
                // CanSetIntercept must be re-read.
                if (args.PropertyName == "UseInformationCriteriaType")
                {
                    OnPropertyChanged("CanSetIntercept");
                }

                // Any PropertyChanged event counts as handled, even one whose name matched nothing
                // above.
                return true;
            }

            return false;
        }

        public string DescriptionOrEquation
        {
            get
            {
                // A non-empty custom equation name wins. With no series, SeriesCustomEquationName
                // is empty, so Description is shown.
                if (!string.IsNullOrEmpty(SeriesCustomEquationName))
                {
                    return SeriesCustomEquationName;
                }

                return Description;
            }
        }

        public string DescriptionOrVariable
        {
            get
            {
                // Same rule as DescriptionOrEquation, but using the custom variable name.
                if (!string.IsNullOrEmpty(SeriesCustomVariableName))
                {
                    return SeriesCustomVariableName;
                }

                return Description;
            }
        }

        public void RegisterLagChangeHandler(Action<VectorAutoregressionLagDefinition> handler)
        {
            m_handlers.Add(handler);
        }

        public VectorAutoregressionSeriesDefinition Series
        {
            get
            {
                return m_series;
            }

            set
            {
                // Reassigning moves the all-properties listener from the old series to the new
                // one. IsLagged listeners are attached only to lags present at this moment. Lags
                // added later are subscribed by SetSeriesLag.
                if (value != m_series)
                {
                    if (m_series != null)
                    {
                        PropertyChangedEventManager.RemoveListener(m_series, this, string.Empty);
                    }

                    m_series = value;
                    if (m_series != null)
                    {
                        PropertyChangedEventManager.AddListener(m_series, this, string.Empty);
                        foreach (var item in m_series.EndogenousLags.Lags)
                        {
                            PropertyChangedEventManager.AddListener(item, this, "IsLagged");
                        }

                        foreach (var item in m_series.ExogenousLags.Lags)
                        {
                            PropertyChangedEventManager.AddListener(item, this, "IsLagged");
                        }
                    }

                    // These notifications make bindings re-read every value that depends on the
                    // newly attached series.
                    OnPropertyChanged();
                    OnPropertyChanged("SeriesIntercept");
                    OnPropertyChanged("SeriesCustomEquationName");
                    OnPropertyChanged("SeriesCustomVariableName");
                    OnPropertyChanged("SeriesUsageType");
                }
            }
        }

        public bool CanSetIntercept
        {
            get
            {
                // Information-criteria mode on the model overrides usage. For example, a null
                // model with Endogenous usage returns true, while a model in that mode returns
                // false for any usage.
                VectorAutoregressionModel model = Model;
                if (model != null && model.UseInformationCriteriaType)
                {
                    return false;
                }

                return SeriesUsageType == UsageType.Endogenous;
            }
        }

        public bool CanChangeSeriesUsageType
        {
            get
            {
                if (m_series == null)
                {
                    return false;
                }

                // Usage can be changed only for a series of the Channel type; with no series it
                // cannot be changed at all.
                return m_series.SeriesType == VectorAutoregressionSeriesDefinitionType.Channel;
            }
        }

        public bool CanSetEquationAndVariableName
        {
            get 
            {
                // A channel with usage None takes no part in the model, so it gets no names.
                return SeriesUsageType != UsageType.None; 
            }
        }

        public bool CanSetVariableName
        {
            get 
            {
                return SeriesUsageType != UsageType.None && IsChannel; 
            }
        }

        public bool CanSetEquationName
        {
            get 
            {
                // Equation names apply only to endogenous channel series. Variable names apply to
                // any included channel series.
                return SeriesUsageType == UsageType.Endogenous && IsChannel; 
            }
        }

        public bool SeriesIntercept
        {
            get
            {
                if (m_series == null)
                {
                    return false;
                }

                return m_series.Intercept;
            }

            set
            {
                // Like the other write-through setters, this needs an attached series and ignores
                // the current value.
                if (value != SeriesIntercept)
                {
                    m_series.Intercept = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool CanRestrictToCe
        {
            get
            {
                // Only exogenous series can be restricted.
                return SeriesUsageType == UsageType.Exogenous;
            }
        }

        public bool RestrictToCe
        {
            get
            {
                if (m_series == null)
                {
                    return false;
                }

                return m_series.RestrictToCe;
            }

            set
            {
                if (value != RestrictToCe)
                {
                    m_series.RestrictToCe = value;
                    OnPropertyChanged();
                }
            }
        }

        public string SeriesCustomEquationName
        {
            get
            {
                if (m_series == null)
                {
                    return string.Empty;
                }
                return m_series.CustomEquationName;
            }

            set
            {
                if (value != SeriesCustomEquationName)
                {
                    m_series.CustomEquationName = value;
                    OnPropertyChanged("DescriptionOrEquation");
                    OnPropertyChanged();
                }
            }
        }

        public string SeriesCustomVariableName
        {
            get
            {
                if (m_series == null)
                {
                    return string.Empty;
                }
                return m_series.CustomVariableName;
            }

            set
            {
                if (value != SeriesCustomVariableName)
                {
                    m_series.CustomVariableName = value;
                    OnPropertyChanged("DescriptionOrVariable");
                    OnPropertyChanged();
                }
            }
        }

        public UsageType SeriesUsageType
        {
            get
            {
                return m_seriesUsageType;
            }

            set
            {
                if (value != SeriesUsageType)
                {
                    // The field update and the model change are grouped into one undo transaction.
                    // The Can* notifications below are raised after the transaction is disposed.
                    using (var transaction = new ManuscriptViewModelUndoTransaction(m_document, "Changed included series"))
                    {
                        m_seriesUsageType = value;
                        AddOrRemoveChannelFromModel(value);
                        OnPropertyChanged();
                        transaction.Commit();
                    }

                    OnPropertyChanged("CanSetIntercept");
                    OnPropertyChanged("CanSetEquationAndVariableName");
                    OnPropertyChanged("CanSetEquationName");
                    OnPropertyChanged("CanRestrictToCe");
                    OnPropertyChanged("CanSetVariableName");
                    OnPropertyChanged("CanChangeSeriesUsageType");
                }
            }
        }

        /// <summary>
        /// determine if this series is a channel or not
        /// </summary>
        public bool IsChannel
        {
            get
            {
                if (m_series == null)
                {
                    return false;
                }

                return m_series.SeriesType == VectorAutoregressionSeriesDefinitionType.Channel;
            }
        }

        private void AddOrRemoveChannelFromModel(UsageType usage)
        {
            // Needs m_model, which AttachModel sets. The input series is found by
            // AnalysisChannelId; if none exists, a new definition is appended. So setting None on
            // a missing channel still adds an entry, with usage None.
            ObservableCollection<VectorAutoregressionSeriesDefinition> list = m_model.Series.InputSeries;
            VectorAutoregressionSeriesDefinition channelDefinition = list.FirstOrDefault(a => a.ChannelId == AnalysisChannelId);
            if (channelDefinition == null)
            {
                channelDefinition = new VectorAutoregressionSeriesDefinition() { ChannelId = AnalysisChannelId };
                list.Add(channelDefinition);
            }

            channelDefinition.UsageType = usage;
        }

        public void SetSeriesLag(int index, bool value, VectorAutoregressionChannelViewProperties crossChannel, bool isVariable)
        {
            // The lag list is chosen by the series' own UsageType, not by m_seriesUsageType. An
            // endogenous series uses EndogenousLags; any other usage uses ExogenousLags.
            ObservableCollection<VectorAutoregressionLagDefinition> list = m_series.UsageType == UsageType.Endogenous ? m_series.EndogenousLags.Lags : m_series.ExogenousLags.Lags;
            // A lag is identified by the triple of index, cross channel id and variable flag. An
            // existing match is updated, so no duplicate entry is added for the same triple.
            VectorAutoregressionLagDefinition lag = list.FirstOrDefault(a => a.Index == index && a.CrossChannelId == crossChannel.AnalysisChannelId && a.IsVariableLag == isVariable);
            if (lag == null)
            {
                VectorAutoregressionLagDefinition item = new VectorAutoregressionLagDefinition() { Index = index, IsLagged = value, IsVariableLag = isVariable, CrossChannelId = crossChannel.AnalysisChannelId };
                list.Add(item);
                // New lags are subscribed here, because the Series setter subscribed only to the
                // lags that existed when it ran.
                PropertyChangedEventManager.AddListener(item, this, "IsLagged");
                return;
            }
            lag.IsLagged = value;
        }

        public bool GetSeriesLag(int index, VectorAutoregressionChannelViewProperties crossChannel, bool isVariable)
        {
            // Uses the same list choice and key as SetSeriesLag, so reads match writes.
            ObservableCollection<VectorAutoregressionLagDefinition> list = m_series.UsageType == UsageType.Endogenous ? m_series.EndogenousLags.Lags : m_series.ExogenousLags.Lags;
            VectorAutoregressionLagDefinition lag = list.FirstOrDefault(a => a.Index == index && a.CrossChannelId == crossChannel.AnalysisChannelId && a.IsVariableLag == isVariable);
            // An absent entry reads as lagged, so a cell shows checked until SetSeriesLag stores
            // false for it.
            if (lag == null)
            {
                return true; // all channels are default to true
            }

            return lag.IsLagged;
        }

        internal void AttachModel(VectorAutoregressionModel model, VectorAutoregressionViewProperties commonProperties)
        {
            ArgumentNullExceptionEx.ThrowIfNull(commonProperties, "commonProperties");
            // Null arguments throw before Model is replaced.
            Model = model ?? throw new ArgumentNullException("model");

            // Usage is copied into the field without going through the setter, so attaching opens
            // no undo transaction and does not touch the model. If no matching series exists,
            // Series becomes null and the usage field keeps its previous value.
            var channelSeries = model.Series.InputSeries.FirstOrDefault(a => a.ChannelId == AnalysisChannelId);
            if (channelSeries != null)
            {
                m_seriesUsageType = channelSeries.UsageType;
                OnPropertyChanged("SeriesUsageType");
                OnPropertyChanged("CanSetIntercept");
                OnPropertyChanged("CanRestrictToCe");
            }

            // Assigned after the usage field, so listeners reacting to Series already see the
            // attached usage.
            Series = channelSeries;

            OnPropertyChanged("CanSetEquationAndVariableName");
            OnPropertyChanged("CanSetEquationName");
            OnPropertyChanged("CanSetVariableName");
        }

        public void ClearHandlers()
        {
            // Clears all lag-change callbacks without detaching any listener from the series,
            // model or lags.
            m_handlers.Clear();
        }
    }
}
