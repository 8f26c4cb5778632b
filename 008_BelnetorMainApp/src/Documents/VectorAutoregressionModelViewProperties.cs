/*
 * Wraps the vector autoregression model settings for a WPF view. Two toggles change the VECM
 * intercept and linear trend inside an undo transaction and add or remove a matching exogenous
 * dummy series. An IDataErrorInfo indexer checks the lag, regressor, impulse-response and
 * cointegration bounds. The OnPropertyChanged override re-raises notifications for the properties
 * on the other side of each rule, so bound fields revalidate together. AttachDataModel must run
 * before either toggle is set, because both open their undo transaction on the attached document.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.VectorAutoregression;
using ZallaRen.WpfClient.ViewModels;


namespace Belnetor.MainApp.Documents
{
    public sealed class VectorAutoregressionModelViewProperties : VectorAutoregressionModel, IDataErrorInfo
    {
        #region Fields

        /// <summary>
        /// Undo transaction target for the two toggles; null until AttachDataModel is called.
        /// </summary>
        private IManuscriptDataViewModel m_document;
        /// <summary>
        /// Cached endogenous series count; null means it has not been counted yet.
        /// </summary>
        private int? m_numberOfEquations;

        #endregion

        /// <summary>
        /// Object-level error is always empty; errors are reported only per property through the
        /// indexer.
        /// </summary>
        public string Error
        {
            get { return string.Empty; }
        }

        public bool CurrentCalculateVecmIntercept
        {
            get { return CalculateVecmIntercept; }
            set
            {
                // Setting the current value again opens no transaction and adds no second dummy
                // series.
                if (value != CurrentCalculateVecmIntercept)
                {
                    // The flag change, the series list change and the notification are grouped in
                    // one transaction; Commit is reached only if every earlier step completes.
                    using (var t = new ManuscriptViewModelUndoTransaction(m_document, "Changed VECM intercept"))
                    {
                        CalculateVecmIntercept = value;
                        AddOrRemoveDummySeries(value, VectorAutoregressionSeriesDefinitionType.Intercept);
                        OnPropertyChanged("CurrentCalculateVecmIntercept");
                        t.Commit();
                    }
                }
            }
        }

        public bool CurrentCalculateVecmLinearTrend
        {
            get{ return CalculateVecmLinearTrend;}
            set
            {
                // Compares with CalculateVecmLinearTrend, which is exactly what the getter
                // returns, so the guard matches the intercept toggle.
                if (value != CalculateVecmLinearTrend)
                {
                    using (var t = new ManuscriptViewModelUndoTransaction( m_document, "Changed VECM linear trend" ))
                    {
                        CalculateVecmLinearTrend = value;
                        AddOrRemoveDummySeries( value, VectorAutoregressionSeriesDefinitionType.LinearTrend );
                        OnPropertyChanged( "CurrentCalculateVecmLinearTrend" );
                        t.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// A true value appends a new exogenous definition of the given type with a freshly created
        /// channel id. A false value removes only the first definition of that type. The toggles'
        /// equality guards keep repeated adds from stacking duplicates.
        /// </summary>
        private void AddOrRemoveDummySeries(bool value, VectorAutoregressionSeriesDefinitionType type)
        {
            var seriesList = Series.InputSeries;
            if (value)
            {
                var vectorAutoregressionSeriesDefinition = new VectorAutoregressionSeriesDefinition
                {
                    SeriesType = type,
                    ChannelId = Manuscript.CreateChannelId(),
                    UsageType = UsageType.Exogenous,
                };
                seriesList.Add(vectorAutoregressionSeriesDefinition);
            }
            else
            {
                var vectorAutoregressionSeriesDefinition = seriesList.FirstOrDefault(a => a.SeriesType == type);
                seriesList.Remove(vectorAutoregressionSeriesDefinition);
            }
        }

        #region Implementation of IDataErrorInfo

        /// <summary>
        /// Returns the message for the named property; an empty string marks it as valid. Each rule
        /// is checked from both of its properties, so both fields show the error.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case nameof(MinimumRegressors):
                        {
                            if (MinimumRegressors > MaximumRegressors)
                            {
                                return
                                    "Minimum regressors should be lower than or equal to maximum regressors";
                            }
                        }
                        break;

                    case nameof(MaximumRegressors):
                        {
                            if (MaximumRegressors < MinimumRegressors)
                            {
                                return
                                    "Maximum regressors should be greater than or equal to minimum regressors";
                            }

                            // Caps regressors at the number of lags in the range. For example,
                            // MinimumAutoLags 2 and MaximumAutoLags 5 allow at most 5 - 2 + 1 = 4,
                            // so MaximumRegressors 5 fails.
                            if (MaximumRegressors > MaximumAutoLags - MinimumAutoLags + 1)
                            {
                                return
                                    "Maximum regressors must not be higher than the difference between minimum and maximum lags + 1";
                            }
                        }
                        break;

                    case nameof(MinimumAutoLags):
                        {
                            if (MinimumAutoLags > MaximumAutoLags)
                            {
                                return
                                    "Minimum lags should be lower than or equal to maximum lags";
                            }
                        }
                        break;

                    case nameof(MaximumAutoLags):
                        {
                            if (MaximumAutoLags < MinimumAutoLags)
                            {
                                return
                                    "Maximum lags should be greater than or equal to minimum lags";
                            }

                            // Applies only when both flags are on. MaximumAutoLags 4 with
                            // AutocorrelatedLagLength 4 fails because the test is >=.
                            if (UseAutocorrelatedLags && UseInformationCriteriaType &&
                                MaximumAutoLags >= AutocorrelatedLagLength)
                            {
                                return
                                    "Auto correlated lags must be greater than maximum lags";
                            }
                        }
                        break;

                    case nameof(MaximumExogenousLags):
                        {
                            if (UseAutocorrelatedLags && AutocorrelatedLagLength <= MaximumExogenousLags)
                            {
                                return
                                    "Auto correlated lags must be greater than maximum exogenous lags";
                            }
                        }
                        break;

                    case nameof(MaximumEndogenousLags):
                        {
                            // The endogenous limit applies only while information criteria are
                            // off; when they are on, the MaximumAutoLags rule is checked instead.
                            if (UseAutocorrelatedLags && !UseInformationCriteriaType &&
                                AutocorrelatedLagLength <= MaximumEndogenousLags)
                            {
                                return
                                    "Auto correlated lags must be greater than maximum endogenous lags";
                            }
                        }
                        break;

                    // Repeats the three rules held by the endogenous, exogenous and auto-lag
                    // properties so this field shows the same error. The first failing rule in
                    // this order decides which message is shown.
                    case nameof(AutocorrelatedLagLength):
                        {
                            if (UseAutocorrelatedLags && !UseInformationCriteriaType &&
                                AutocorrelatedLagLength <= MaximumEndogenousLags)
                            {
                                return
                                    "Auto correlated lags must be greater than maximum endogenous lags";
                            }

                            if (UseAutocorrelatedLags && AutocorrelatedLagLength <= MaximumExogenousLags)
                            {
                                return
                                    "Auto correlated lags must be greater than maximum exogenous lags";
                            }

                            if (UseAutocorrelatedLags && UseInformationCriteriaType &&
                                MaximumAutoLags >= AutocorrelatedLagLength)
                            {
                                return
                                    "Auto correlated lags must be greater than maximum lags";
                            }
                        }
                        break;

                    case nameof(ImpulseResponseEquationChannelId):
                        {
                            // Required only while impulse responses are output; null and empty
                            // both count as missing.
                            if (OutputImpulseResponses && string.IsNullOrEmpty(ImpulseResponseEquationChannelId))
                            {
                                return "required";
                            }
                        }
                        break;

                    case nameof(ImpulseResponseVariableChannelId):
                        {
                            if (OutputImpulseResponses && string.IsNullOrEmpty(ImpulseResponseVariableChannelId))
                            {
                                return "required";
                            }
                        }
                        break;

                    case nameof( CointegrationRank ):
                        {
                            // With 3 endogenous series, ranks 0 to 2 pass and 3 fails. If
                            // NumberOfEquations is null, the lifted comparison is false and this
                            // check passes.
                            if( CointegrationRank >= NumberOfEquations )
                            {
                                return "Cointegration rank must be less than the number of equations";
                            }
                            // Only negative values fail here; zero is accepted.
                            if(  CointegrationRank  < 0 )
                            {
                                return "Contegration rank must be greater than zero";
                            }
                        }
                        break;
                }
                return string.Empty;
            }
        }

        #endregion

        public bool DoAutomaticCointegrationTests
        {
            // True only when the model is a VECM and cointegration tests are calculated.
            get { return IsVecm && CalculateCointegrationTests;}
        }

        public bool ShowCointegrationRank
        {
            get
            {
                // Within a VECM, the rank is shown exactly when the tests are not run
                // automatically, the opposite of DoAutomaticCointegrationTests.
                if (!IsVecm) return false;

                return !CalculateCointegrationTests;
            }
        }

        /// <summary>
        /// Raises notifications for dependent names so WPF re-queries the indexer for each property
        /// sharing a rule. The base.OnPropertyChanged calls bypass this override, which keeps pairs
        /// such as MinimumRegressors and MaximumRegressors from bouncing back and forth.
        /// </summary>
        protected override void OnPropertyChanged( PropertyChangedEventArgs e )
        {
            // The original notification goes out before any dependent one.
            base.OnPropertyChanged( e );

            switch( e.PropertyName )
            {
                // MaximumAutoLags takes part in the rules of MinimumAutoLags, MaximumRegressors
                // and AutocorrelatedLagLength.
                case nameof( MaximumAutoLags ):
                    base.OnPropertyChanged( new PropertyChangedEventArgs(nameof(MinimumAutoLags)));
                    base.OnPropertyChanged( new PropertyChangedEventArgs(nameof(MaximumRegressors)));
                    base.OnPropertyChanged( new PropertyChangedEventArgs(nameof(AutocorrelatedLagLength)));
                    break;

                case nameof(IsVecm):
                case nameof(CalculateCointegrationTests):
                    // These names have no case of their own here, so any pass back through this
                    // switch ends without further notifications.
                    OnPropertyChanged(nameof(DoAutomaticCointegrationTests));
                    OnPropertyChanged(nameof(ShowCointegrationRank));
                    break;

                case nameof( AutocorrelatedLagLength ):
                    base.OnPropertyChanged( new PropertyChangedEventArgs( nameof( MaximumAutoLags ) ) );
                    base.OnPropertyChanged( new PropertyChangedEventArgs( nameof( MaximumEndogenousLags ) ) );
                    base.OnPropertyChanged( new PropertyChangedEventArgs( nameof( MaximumExogenousLags ) ) );
                    break;

                case nameof( MaximumEndogenousLags ):
                    base.OnPropertyChanged( new PropertyChangedEventArgs( nameof( AutocorrelatedLagLength ) ) );
                    break;

                case nameof( MaximumExogenousLags ):
                    base.OnPropertyChanged( new PropertyChangedEventArgs( nameof( AutocorrelatedLagLength ) ) );
                    break;

                case nameof( MinimumAutoLags ):
                    base.OnPropertyChanged( new PropertyChangedEventArgs( nameof( MaximumAutoLags ) ) );
                    base.OnPropertyChanged( new PropertyChangedEventArgs( nameof( MaximumRegressors ) ) );
                    break;

                case nameof( MinimumRegressors ):
                    base.OnPropertyChanged( new PropertyChangedEventArgs( nameof( MaximumRegressors ) ) );
                    break;

                case nameof( MaximumRegressors ):
                    base.OnPropertyChanged( new PropertyChangedEventArgs( nameof( MinimumRegressors ) ) );
                    break;

                case nameof( UseAutocorrelatedLags ):
                case nameof( UseInformationCriteriaType ):
                    base.OnPropertyChanged( new PropertyChangedEventArgs( nameof( AutocorrelatedLagLength ) ) );
                    base.OnPropertyChanged( new PropertyChangedEventArgs( nameof( MaximumEndogenousLags ) ) );
                    base.OnPropertyChanged( new PropertyChangedEventArgs( nameof( MaximumExogenousLags ) ) );
                    break;

                // Turning output on or off changes whether the two channel ids are required.
                case nameof(OutputImpulseResponses):
                    OnPropertyChanged( nameof( ImpulseResponseEquationChannelId ) );
                    OnPropertyChanged( nameof( ImpulseResponseVariableChannelId ) );
                    break;

                // The rank rule depends on the equation count.
                case nameof(NumberOfEquations):
                    OnPropertyChanged( nameof( CointegrationRank ) );
                    break;

                // Keeps the Current wrappers in step when the underlying flags change directly
                // rather than through the wrappers.
                case nameof( CalculateVecmLinearTrend ):
                    OnPropertyChanged( nameof(CurrentCalculateVecmLinearTrend));
                    break;
                case nameof( CalculateVecmIntercept ):
                    OnPropertyChanged( nameof(CurrentCalculateVecmIntercept ));
                    break;
            }
        }

        /// <summary>
        /// The first read counts the Endogenous input series and caches the result; later series
        /// changes are not recounted until the value is set. Setting null clears the cache, so the
        /// next read counts again. Because the setter compares through the getter, the first set
        /// may trigger a count.
        /// </summary>
        public int? NumberOfEquations
        {
            get
            {
                if (!m_numberOfEquations.HasValue)
                {
                    m_numberOfEquations =
                        Series.InputSeries.Count(a => a.UsageType == UsageType.Endogenous);
                }
                return m_numberOfEquations;
            }
            set
            {
                if (value != NumberOfEquations)
                {
                    m_numberOfEquations = value;
                    OnPropertyChanged("NumberOfEquations");
                }
            }
        }

        /// <summary>
        /// Throws on null; must be called before either Current toggle is set.
        /// </summary>
        public void AttachDataModel( [DisallowNull]IManuscriptDataViewModel document )
        {
            m_document = document ?? throw new ArgumentNullException( nameof(document) );
        }
    }
}
