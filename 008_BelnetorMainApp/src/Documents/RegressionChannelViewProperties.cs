/*
 * Wraps one regression channel's properties for the view and sends each edit to one of two stores:
 * this object itself, when there is no model, the model is a document model or no series
 * definition matches, or otherwise the series definition in the model with the same channel id.
 * Initialize supplies the document that owns the undo transactions and the view source whose
 * Channels are walked when the dependent channel changes. AnalysisChannelId must be set before
 * Model, because Model uses it to find the definition. Range holds the editable lag state:
 * RangeChanged writes user edits from it to the store, and UpdateRange and OnPropertyChanged copy
 * stored values back into it.
 */
using ZallaRen;
using ZallaRen.Analytics.Analyses.Regression;
using ZallaRen.AnalyticsProperties.Analyses.Regression;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.ViewModels;
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;

namespace Belnetor.MainApp.Documents
{
    public sealed class RegressionChannelViewProperties : RegressionChannelProperties, IStandardChannelView, IDataErrorInfo, IWeakEventListener
    {
        /// <summary>
        /// While claimed, RangeChanged ignores Range events and OnPropertyChanged skips its
        /// mapping, so copying stored values into Range is not written back to the store.
        /// </summary>
        private readonly InProgressFlag m_isDoingInternalUpdates = new InProgressFlag();
        private string m_description;
        private bool m_hasInputError;
        private IManuscriptDataViewModel m_document;
        /// <summary>
        /// Source of the sibling channel views; in the document-model case SetOneDependentChannel
        /// casts every entry to RegressionChannelViewProperties.
        /// </summary>
        private IRegressionChannelViewSource m_viewProperties;
        private BaseRegressionModel m_model;
        /// <summary>
        /// The series definition of m_model whose ChannelId equals AnalysisChannelId, or null when
        /// none matches.
        /// </summary>
        private RegressionChannelProperties m_properties;
        private bool m_createRollingChannels;

        /// <summary>
        /// Range is subscribed here, before any model exists; a range text change that arrives
        /// before Model is set makes RangeChanged throw.
        /// </summary>
        public RegressionChannelViewProperties()
        {
            Range = new RegressionLagRange();
            Range.PropertyChanged += RangeChanged;
        }

        /// <summary>
        /// Both arguments are required. createRollingChannels decides whether the IsIncluded setter
        /// also creates the R2, Durbin-Watson and Schwarz channel ids.
        /// </summary>
        public void Initialize(IManuscriptDataViewModel document, IRegressionChannelViewSource viewProperties, bool createRollingChannels)
        {
            m_document = document ?? throw new ArgumentNullException(nameof(document));
            m_viewProperties = viewProperties ?? throw new ArgumentNullException(nameof(viewProperties));

            m_createRollingChannels = createRollingChannels;
        }

        /// <summary>
        /// Matched against each series definition's ChannelId and each sibling's AnalysisChannelId;
        /// a null id makes SetOneDependentChannel throw.
        /// </summary>
        public string AnalysisChannelId { get; set; }

        public string Description
        {
            get => m_description;
            set => UpdateProperty(ref m_description, value);
        }

        public bool HasInputError
        {
            get => m_hasInputError;
            set => UpdateProperty(ref m_hasInputError, value);
        }

        /// <summary>
        /// Reads this object's own flag when there is no model, a document model or no matching
        /// definition, and the definition's flag otherwise; the setter writes to the same store.
        /// </summary>
        public bool IsIncluded
        {
            get
            {
                if (m_model == null || m_model.IsDocumentModel || m_properties == null)
                {
                    return IncludeInRegressionCalculation;
                }

                return m_properties.IncludeInRegressionCalculation;
            }
            set
            {
                // Unlike the getter, the setter needs a model.
                if (m_model == null)
                {
                    throw new InvalidOperationException("No model has been set");
                }

                // An unchanged value opens no transaction and raises no notification.
                if (IsIncluded == value)
                {
                    return;
                }

                using (var transaction = new ManuscriptViewModelUndoTransaction(m_document, "Dependent"))
                {
                    // must force the creation of the Dependent and Residual channels, to prevent chart issues
                    if (string.IsNullOrEmpty(m_model.EstimationChannelId))
                    {
                        m_model.EstimationChannelId = ManuscriptPropertiesBase.CreateChannelPropertiesId();
                    }

                    if (string.IsNullOrEmpty(m_model.ResidualsChannelId))
                    {
                        m_model.ResidualsChannelId = ManuscriptPropertiesBase.CreateChannelPropertiesId();
                    }

                    // The three rolling-statistic ids are only created when Initialize asked for
                    // them.
                    if (m_createRollingChannels)
                    {
                        if (string.IsNullOrEmpty(m_model.R2ChannelId))
                        {
                            m_model.R2ChannelId = ManuscriptPropertiesBase.CreateChannelPropertiesId();
                        }
                        if (string.IsNullOrEmpty(m_model.DurbinWatsonChannelId))
                        {
                            m_model.DurbinWatsonChannelId = ManuscriptPropertiesBase.CreateChannelPropertiesId();
                        }
                        if (string.IsNullOrEmpty(m_model.SchwarzChannelId))
                        {
                            m_model.SchwarzChannelId = ManuscriptPropertiesBase.CreateChannelPropertiesId();
                        }
                    }

                    if (m_model.IsDocumentModel || m_properties == null)
                    {
                        IncludeInRegressionCalculation = value;
                    }
                    else
                    {
                        m_properties.IncludeInRegressionCalculation = value;
                    }

                    // Excluding the dependent channel calls SetOneDependentChannel with false,
                    // which clears the dependent flag on this channel and on any other channel
                    // that has it, so after this no channel is dependent.
                    if (!value && IsDependent)
                    {
                        SetOneDependentChannel(AnalysisChannelId, false);
                    }

                    transaction.Commit();
                }

                // Raised after Commit, outside the transaction.
                OnPropertyChanged(nameof(IsIncluded));
            }
        }

        /// <summary>
        /// Read from the same store as IsIncluded. The setter relies on SetOneDependentChannel,
        /// which throws without a model, view source or channel id.
        /// </summary>
        public bool IsDependent
        {
            get
            {
                if (m_model == null || m_model.IsDocumentModel || m_properties == null)
                {
                    return IsDependentSeries;
                }

                return m_properties.IsDependentSeries;
            }
            set
            {
                // The setter raises no notification itself; OnPropertyChanged turns an
                // IsDependentSeries notification into IsDependent.
                if (IsDependent == value)
                {
                    return;
                }

                using (var transaction = new ManuscriptViewModelUndoTransaction(m_document, "Dependent"))
                {
                    SetOneDependentChannel(AnalysisChannelId, value);

                    transaction.Commit();
                }
            }
        }

        public RegressionLagRange Range { get; set; }
        /// <summary>
        /// LagFrom and LagTo write straight into Range; they reach the store only if Range then
        /// reports a RangeSpecificationText change, the only name RangeChanged acts on.
        /// </summary>
        public int LagFrom
        {
            get => Range.From;
            set => Range.From = value;
        }
        public int LagTo
        {
            get => Range.To;
            set => Range.To = value;
        }

        public string LagRange
        {
            get => Range.RangeSpecificationText;
            set
            {
                // For the dependent channel the text setter is ignored, and Range keeps its
                // current text.
                if (IsDependent)
                {
                    return;
                }

                Range.RangeSpecificationText = value;
            }
        }

        /// <summary> Handles events for when the range object changes (due to user input).
        /// All changes will be pushed to the appropriate place (either the document model or the series definition) </summary>
        private void RangeChanged(object sender, PropertyChangedEventArgs e)
        {
            if (m_isDoingInternalUpdates.IsClaimed)
            {
                return;
            }

            if (e.PropertyName != nameof(RegressionLagRange.RangeSpecificationText))
            {
                return;
            }

            if (m_model == null)
            {
                throw new InvalidOperationException("No model has been set");
            }

            // The store is chosen by the same rule the getters use.
            var targetProperties = m_model.IsDocumentModel || m_properties == null ? this : m_properties;
            var targetRangeSpecification = IsDependent ? targetProperties.DependentLagRangeSpecification : targetProperties.LagRangeSpecification;
            // When the store already holds this text, no transaction is opened.
            if (targetRangeSpecification == Range.RangeSpecificationText)
            {
                return;
            }

            // Claimed so that the store's LagRangeSpecification notification, which comes back
            // through OnPropertyChanged, does not copy the text into Range while it is being
            // written.
            using (m_isDoingInternalUpdates.Claim())
            using (var transaction = new ManuscriptViewModelUndoTransaction(m_document, "Lag range"))
            {
                if (IsDependent)
                {
                    // The general range follows the dependent range only while the two were equal;
                    // once they differ, only the dependent range changes.
                    if (targetProperties.LagRangeSpecification == targetProperties.DependentLagRangeSpecification)
                    {
                        targetProperties.LagRangeSpecification = Range.RangeSpecificationText;
                    }

                    targetProperties.DependentLagRangeSpecification = Range.RangeSpecificationText;
                }
                else
                {
                    targetProperties.LagRangeSpecification = Range.RangeSpecificationText;
                    var alteredRegressionLagRange = new RegressionLagRange();
                    // The dependent range starts as a copy of the new general range, so the rest
                    // of the text carries over, and then only From and To are replaced.
                    alteredRegressionLagRange.UpdateFromSpecificationText(targetProperties.LagRangeSpecification);
                    // From is clamped to at least 0 and To to at least From. Example: -2..-1
                    // becomes 0..0 and -2..4 becomes 0..4.
                    alteredRegressionLagRange.From = Range.From < 0 ? 0 : Range.From;
                    alteredRegressionLagRange.To = Range.To < alteredRegressionLagRange.From ? alteredRegressionLagRange.From : Range.To;
                    targetProperties.DependentLagRangeSpecification = alteredRegressionLagRange.RangeSpecificationText;
                }

                transaction.Commit();
            }
        }

        /// <summary> Used to change the dependent channel into an independent - this is neccessary because
        /// the properties records the Dependent attribute individually for evey channel, but the actual behaviour should only allow one at any one time
        /// for non-timeseries models. This method deal with the needed changes here too </summary>
        private void SetOneDependentChannel(string channelId, bool value)
        {
            if (channelId == null)
            {
                throw new InvalidOperationException("channelId == null");
            }

            if (m_model == null)
            {
                throw new InvalidOperationException("No model has been set");
            }

            if (m_viewProperties == null)
            {
                throw new InvalidOperationException("m_viewProperties == null");
            }

            // A document model keeps the dependent flags on the sibling view objects themselves;
            // otherwise they live on the model's series definitions.
            if (m_model.IsDocumentModel)
            {
                // series props via the document for a regression document
                foreach (RegressionChannelViewProperties a in m_viewProperties.Channels)
                {
                    if (a.AnalysisChannelId != channelId && a.IsDependentSeries)
                    {
                        a.IsDependentSeries = false;
                        // A demoted channel also loses IsPositive, matching UpdateRange, which
                        // sets IsPositive to IsDependent.
                        a.Range.IsPositive = false;
                    }

                    if (a.AnalysisChannelId == channelId)
                    {
                        a.IsDependentSeries = value;
                    }
                }
            }
            else
            {
                foreach (var a in m_model.SeriesDefinitions.Definitions)
                {
                    var id = a.ChannelId;
                    if (id != channelId && a.IsDependentSeries)
                    {
                        a.IsDependentSeries = false;
                        // Single throws unless exactly one sibling view has this definition's
                        // channel id.
                        m_viewProperties.Channels.Single(rcvp => rcvp.AnalysisChannelId == id).Range.IsPositive = false;
                    }

                    if (id == channelId)
                    {
                        a.IsDependentSeries = value;
                    }
                }
            }
        }

        /// <summary> Set the model that this data is used by, this is required as the model defines where to push changes etc. </summary>
        public BaseRegressionModel Model
        {
            get => m_model;
            set
            {
                // The weak listener moves from the previous definition to the new one, so only the
                // current definition's property changes are relayed.
                m_model = value;
                if (m_properties != null)
                {
                    PropertyChangedEventManager.RemoveListener(m_properties, this, String.Empty);
                }

                if (value != null && !value.IsDocumentModel)
                {
                    m_properties = GetSeriesDefinitionProperties(value);
                    if (m_properties != null)
                    {
                        PropertyChangedEventManager.AddListener(m_properties, this, String.Empty);
                    }
                }

                // Range and the notifications below are refreshed because every routed getter may
                // now read from another store.
                UpdateRange();
                OnPropertyChanged(nameof(this.IsIncluded));
                OnPropertyChanged(nameof(this.IsDependent));
                OnPropertyChanged(nameof(this.CurrentCalculateDiff));
                OnPropertyChanged(nameof(this.Model));
            }
        }

        /// <summary>
        /// Uses the same store rule as IsIncluded. The setter notifies only on change and, unlike
        /// IsIncluded, opens no undo transaction.
        /// </summary>
        public bool CurrentCalculateDiff
        {
            get
            {
                if (m_model == null || m_model.IsDocumentModel || m_properties == null)
                {
                    return CalculateDiff;
                }

                return m_properties.CalculateDiff;
            }
            set
            {
                if (CurrentCalculateDiff != value)
                {
                    if (m_model == null || m_model.IsDocumentModel || m_properties == null)
                    {
                        CalculateDiff = value;
                    }
                    else
                    {
                        m_properties.CalculateDiff = value;
                    }
                    OnPropertyChanged(nameof(this.CurrentCalculateDiff));
                }
            }
        }

        /// <summary> Update the range to match the underlying model - although it is only appropriate to do this when the model is a timeseries model, else one channel
        /// may overwrite the setting for another. </summary>
        private void UpdateRange()
        {
            // Claimed so that rewriting Range here does not go back through RangeChanged.
            using (m_isDoingInternalUpdates.Claim())
            {
                // A null model is allowed here and selects this object as the store.
                var targetProperties = m_model == null || m_model.IsDocumentModel || m_properties == null ? this : m_properties;
                var targetRangeSpecification = IsDependent ? targetProperties.DependentLagRangeSpecification : targetProperties.LagRangeSpecification;

                Range.IsEnabled = IsIncluded;
                // The text is only parsed again when it differs from Range's current text.
                if (targetRangeSpecification != Range.RangeSpecificationText)
                {
                    Range.UpdateFromSpecificationText(targetRangeSpecification);
                }

                Range.IsPositive = IsDependent;
                OnPropertyChanged(nameof(LagFrom));
                OnPropertyChanged(nameof(LagTo));
                OnPropertyChanged(nameof(LagRange));
            }
        }

        private RegressionChannelProperties GetSeriesDefinitionProperties(RegressionModelDefinition value)
        {
            var definitions = value.SeriesDefinitions.Definitions;
            // Returns null when the model has no definitions or none has this channel's id.
            if (definitions.Count == 0)
            {
                return null;
            }

            return definitions.FirstOrDefault(a => a.ChannelId == AnalysisChannelId);
        }
        #region IWeakEventListener Members

        /// <summary>
        /// Every property name raised by the definition is sent through this object's
        /// OnPropertyChanged, which maps its IsDependentSeries, CalculateDiff,
        /// LagRangeSpecification and IncludeInRegressionCalculation changes to the view properties.
        /// Events from PropertyChangedEventManager count as handled.
        /// </summary>
        bool IWeakEventListener.ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            if (managerType == typeof(PropertyChangedEventManager))
            {
                if (e is PropertyChangedEventArgs pcArgs)
                {
                    OnPropertyChanged(pcArgs.PropertyName);
                }

                return true;
            }
            return false;
        }
        #endregion

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // The original name is always raised; the mappings below are skipped during internal
            // updates or when there is no model.
            base.OnPropertyChanged(propertyName);

            if (m_isDoingInternalUpdates.IsClaimed)
            {
                return;
            }

            if (m_model == null)
            {
                return;
            }

            if (propertyName == nameof(IsDependentSeries))
            {
                base.OnPropertyChanged(nameof(IsDependent));
            }

            if (propertyName == nameof(CalculateDiff))
            {
                base.OnPropertyChanged(nameof(CurrentCalculateDiff));
            }

            if (propertyName == nameof(LagRangeSpecification))
            {
                var targetProperties = m_model.IsDocumentModel || m_properties == null ? this : m_properties;

                // Range takes the general range text from the current store, whichever object
                // raised the change.
                Range.RangeSpecificationText = targetProperties.LagRangeSpecification;
                base.OnPropertyChanged(nameof(LagFrom));
                base.OnPropertyChanged(nameof(LagTo));
                base.OnPropertyChanged(nameof(LagRange));
            }

            if (propertyName == nameof(IncludeInRegressionCalculation))
            {
                base.OnPropertyChanged(nameof(IsIncluded));
            }
        }


        #region IDataErrorInfo Members

        /// <summary>
        /// No column reports an input error.
        /// </summary>
        public string this[string columnName] => string.Empty;

        public string Error => string.Empty;

        #endregion
    }
}
