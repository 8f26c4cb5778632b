/*
 * Extends the frequency variable to describe shifting a series in time, and encodes the whole
 * choice in the inherited signed Length: positive means lag, negative means lead and zero means
 * none. Method and LeadOrLagLength are views computed from that one number. Their setters only
 * ever write Length, so no separate state can drift out of step. A change to Length raises change
 * notices for every derived view. The apply hook this class registers forwards under the
 * FrequencyVariable type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.AnalyticsProperties.Analyses.Lag;
using ZallaRen.Common.Entities;
using System.Text.Json.Serialization;
using System.Text.Json;

namespace ZallaRen.AnalyticsProperties.Analyses
{
    public sealed class LagVariable : FrequencyVariable
    {
        #region Static Variables

        /// <summary>
        /// Choices in None, Lead, Lag order, with descriptions; exposed only through LagMethods.
        /// </summary>
        private static readonly IReadOnlyCollection<ValueDescription<LagMethod>> Methods = new List<ValueDescription<LagMethod>>()
        {
            ValueDescription.Create<LagMethod>(LagMethod.None, "None", "Do not lag the series"),
            ValueDescription.Create<LagMethod>(LagMethod.Lead, "Lead", "Move the values in the series a number of observations backward in time"),
            ValueDescription.Create<LagMethod>(LagMethod.Lag, "Lag", "Move the values in the series a number of observations forward in time")
        };
        #endregion

        #region Properties

        /// <summary>
        /// <c>true</c> when the length can be set using <see cref="LeadOrLagLength"/>
        /// </summary>
        public bool CanDoLeadOrLagLengthSettings
        {
            get
            {
                // A zero length means no shift, so there is no length to edit.
                return Length != 0;
            }
        }

        /// <summary>
        /// Gets/sets the length of the lead or lag in observations
        /// </summary>
        [JsonIgnore]
        public int LeadOrLagLength
        {
            get
            {
                // The sign carries the direction, so only the magnitude is reported: Length -3
                // reads 3.
                return Math.Abs(Length);
            }
            set
            {
                // Nothing to do
                if (value == 0 && Length == 0) return;

                // Only positive lengths are accepted
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException(nameof(value), value, "The lead or lag length must be greater than zero");                    
                }

                // Keeps the current direction, so Length -3 set to 5 becomes -5. When Length is 0
                // this branch is not taken, so setting 4 yields -4, which is a lead.
                if (Length > 0)
                {
                    Length = value;
                }
                else
                {
                    Length = -value;
                }
            }
        }

        /// <summary>
        /// Gets/sets the method type when calculating values. The actual series data is <b>not</b> changed.
        /// </summary>
        [JsonIgnore]
        public LagMethod Method
        {
            get
            {
                if (Length == 0)
                {
                    return LagMethod.None;
                }

                // Length is non-zero here, so this is true only for negative values.
                if (Length <= 0)
                {
                    return LagMethod.Lead;
                }
                else
                {
                    return LagMethod.Lag;
                }
            }
            set
            {
                // Each case returns early when the sign already matches, so repeated sets neither
                // change Length nor raise a notice.
                switch (value)
                {
                    case LagMethod.None:
                        {
                            // No action if we are already in the correct state
                            if (Length == 0)
                            {
                                return;
                            }

                            Length = 0;
                            OnPropertyChanged(nameof(Method));

                            // Done
                            return;
                        }
                    case LagMethod.Lead:
                        {
                            // No action if we are already in the correct state
                            if (Length < 0)
                            {
                                return;
                            }

                            // Move to a negative
                            if (Length == 0)
                            {
                                // From none, a lead starts at one observation. Otherwise the
                                // magnitude is kept and only the sign flips, so Lag 3 becomes Lead
                                // -3.
                                Length = -1;
                            }
                            else
                            {
                                Length = -Length;
                            }
                            OnPropertyChanged(nameof(Method));

                            // Done
                            return;
                        }
                    case LagMethod.Lag:
                        {                            
                            // No action if we are already in the correct state
                            if (Length > 0)
                            {
                                return;
                            }

                            // Move to a positive
                            if (Length == 0)
                            {
                                // Mirror of the lead case: from none the lag starts at 1, and
                                // otherwise -2 becomes 2.
                                Length = 1;
                            }
                            else
                            {
                                Length = -Length;
                            }
                            OnPropertyChanged(nameof(Method));

                            // Done
                            return;
                        }
                    default:
                        // Reached only for values outside the three defined members, such as an
                        // integer cast to LagMethod.
                        throw new ArgumentOutOfRangeException(nameof(value));
                }                
            }
        }
        #endregion

        #region DocumentVariable

        public override string TypeName
        {
            get
            {
                return "Lag";
            }
        }

        public override string BaseName
        {
            get
            {
                return "lag";
            }
        }
                
        public override VariableType InstanceType
        {
            get
            {
                return VariableType.Lag;
            }
        }        
        #endregion

        #region Bindable

        /// <summary>
        /// Raise property changed events as nessasary
        /// </summary>
        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // Lets the base handling run first, then adds the notices for the values derived from
            // Length.
            base.OnPropertyChanged(e);

            if (e.PropertyName == nameof(Length))
            {
                // All three values are computed from Length, so bindings to them would go stale
                // without these notices.
                OnPropertyChanged(nameof(CanDoLeadOrLagLengthSettings));
                OnPropertyChanged(nameof(LeadOrLagLength));
                OnPropertyChanged(nameof(Method));
            }
        }
        #endregion

        #region Vaiable constants

        public static IEnumerable<ValueDescription<LagMethod>> LagMethods
        {
            get
            {
                // Exposes the private Methods list through the Wrap extension.
                return Methods.Wrap();
            }
        }
        #endregion
        #region IManuscriptPropertiesStore
        private static void ApplyVariablesGenerated(global::ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __store, global::System.Collections.Generic.IReadOnlyDictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable> __variables, global::ZallaRen.Common.IConverter __converter)
        {
            // Forwards to ApplyVariables under the FrequencyVariable type, not LagVariable,
            // passing the store, variable map and converter through unchanged.
            global::ZallaRen.AnalyticsProperties.ManuscriptUtilities.ApplyVariables(typeof(global::ZallaRen.AnalyticsProperties.Analyses.FrequencyVariable), __store, __variables, __converter);
        }

        static LagVariable()
        {
            // Runs once, before the first instance is created or a static member is used, so the
            // hook is not registered until the type is touched.
            global::ZallaRen.AnalyticsProperties.ManuscriptUtilities.RegisterApplyVariables<global::ZallaRen.AnalyticsProperties.Analyses.LagVariable>(ApplyVariablesGenerated);
        }
        #endregion
    }
}
