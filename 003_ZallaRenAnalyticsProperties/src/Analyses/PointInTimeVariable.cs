using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.Json;
using System.Text.Json.Serialization;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;
using ZallaRen.Common.Entities;

namespace ZallaRen.AnalyticsProperties.Analyses
{
    /// <summary>
    /// Point-in-time setting. Empty or relative values count as valid only while the restriction is
    /// enabled, and reads are then resolved through the restriction.
    /// </summary>
    public sealed class PointInTimeVariable : PrimitiveVariable<PointInTime>
    {
        #region Constructors

        public PointInTimeVariable()
        {
            // Starts as Empty rather than null, so readers see a defined value before any load.
            Value = PointInTime.Empty;
        }

        #endregion

        #region DocumentVariable

        public override string TypeName
        {
            get
            {
                return "Point in time";
            }
        }

        public override string BaseName
        {
            get
            {
                return "pointInTime";
            }
        }
              
        public override VariableType InstanceType
        {
            get
            {
                return VariableType.PointInTime;
            }
        }

        [JsonIgnore]
        public int IntValue
        {
            get
            {
                var restriction = (PointInTimeRestriction)Restriction;

                // Gives 0 when no restriction is set. A null Value is read as Empty before
                // conversion.
                return restriction?.ToInteger(Value ?? PointInTime.Empty, false) ?? 0;
            }
            set
            {
                var restriction = (PointInTimeRestriction)Restriction;
                
                // With no restriction, this stores null in Value rather than leaving it unchanged.
                Value = restriction?.FromInteger(value);
            }
        }

        [JsonIgnore]
        public PointInTime ResolvedValue
        {
            get
            {
                // Resolves through ValueFromField, so an enabled restriction turns an empty or
                // relative Value into a concrete one.
                return (PointInTime)ValueFromField(typeof(PointInTime), null);
            }
            set
            {
                Value = value;
            }
        }

        #endregion

        #region Bindable

        /// <summary>
        /// Raise events as needed.
        /// </summary>
        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            if (e.PropertyName == nameof(Value))
            {
                // IntValue and ResolvedValue are both derived from Value, so bindings to them must
                // be told when Value changes.
                OnPropertyChanged(nameof(IntValue));
                OnPropertyChanged(nameof(ResolvedValue));
            }

            if (e.PropertyName == nameof(Restriction) && Restriction != null)
            {
                // A handler is added each time Restriction is raised as changed, with none
                // removed, so repeats add more subscriptions.
                Restriction.PropertyChanged += RestrictionPropertyChanged;
            }
        }
        private void RestrictionPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(PointInTimeRestriction.Enabled))
            {
                // Turning the restriction on or off changes how Value resolves, so dependants are
                // notified through Value.
                OnPropertyChanged(nameof(Value));
            }
        }

        public override object ValueFromField(Type type, string field)
        {
            // Special case a point in time is not allowed to have a relative value unless it is constrained
            if (Restriction.Enabled && (Value == null || Value.IsEmpty || Value.IsRelative))
            {
                // The value is round-tripped through the restriction's integer form to replace an
                // empty or relative value with a concrete one.
                return ((PointInTimeRestriction)Restriction).FromInteger(IntValue);
            }

            return base.ValueFromField(type, field);
        }

        /// <summary>
        /// Overriden to disable unwanted validation checks.  We do this at code-execution time
        /// rather than in validation for convenience of future developers.
        /// </summary>
        /// <param name="propertyName"></param>
        /// <returns>The validation error or a blank string</returns>
        protected override string Validate(string propertyName)
        {
            // Only validate for restrictions set when there is no restricion which implies it isn't being presented
            // to the user.  Special case a point in time is not allowed to have a relative value unless it is
            // constrained.  If being shown to the user it is valid to use a relative value.
            if (!Restriction.Enabled && propertyName == nameof(Value))
            {
                // Without a restriction, empty, null or relative values are rejected, because
                // nothing can resolve them.
                if (Value == null || Value.IsEmpty || Value.IsRelative)
                {
                    return "A relative value is only allowed when the variable is constrained";                    
                }
            }

            // Valid at this point
            return base.Validate(propertyName);
        }

        #endregion

        #region IManuscriptPropertiesStore
        private static void ApplyVariablesGenerated(global::ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __store, global::System.Collections.Generic.IReadOnlyDictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable> __variables, global::ZallaRen.Common.IConverter __converter)
        {
            // Uses the PrimitiveVariable<PointInTime> apply logic.
            global::ZallaRen.AnalyticsProperties.ManuscriptUtilities.ApplyVariables(typeof(global::ZallaRen.AnalyticsProperties.Analyses.PrimitiveVariable<ZallaRen.Common.Entities.PointInTime>), __store, __variables, __converter);
        }

        static PointInTimeVariable()
        {
            global::ZallaRen.AnalyticsProperties.ManuscriptUtilities.RegisterApplyVariables<global::ZallaRen.AnalyticsProperties.Analyses.PointInTimeVariable>(ApplyVariablesGenerated);
        }
        #endregion
    }
}
