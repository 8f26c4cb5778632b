/*
 * ForecastObservation carries one forecast point of a time series: a date string, the point in
 * time the forecast is measured against, and a double value that starts as NaN. The static
 * constructor registers an empty variable applier, so document variables never change these
 * properties. ApplyTo copies the three data properties to another instance, with an optional
 * filter that can skip each one; Id is not copied. LoadRecordFromStoreGenerated fills each
 * property from a property store, falls back to defaults when a stored entry is null, and then
 * signals IManuscriptPropertiesState implementers that loading is done.
 */
using System;
using System.Collections.Generic;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Translations;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Collections;

#nullable enable

namespace ZallaRen.AnalyticsProperties.Analyses.SeriesList
{
    /// <summary>
    /// A forecast observation in a time series.
    /// </summary>
    public class ForecastObservation: IChannelItem, IGeneratedApplyProperties<ForecastObservation>, IGeneratedApplyProperties, IGeneratedLoadRecord
    {
        #region IChannelItem Members

        /// <summary>
        /// The interface channel id is only an alias for Id, so reads and writes through
        /// IChannelItem and through Id hit the same value.
        /// </summary>
        string IChannelItem.AnalysisChannelId
        {
            get { return Id; }
            set { Id = value; }
        }

        #endregion

        #region Properties

        /// <summary>
        /// The channel ID.
        /// </summary>
        [ManuscriptChannelIdProperty]
        public string? Id { get; set; }

        /// <summary>
        /// Date in the timeseries of the forecast.
        /// </summary>
        [ManuscriptProperty("Date in the timeseries of the forecast", Default = null)]
        public string? ObservationDate { get; set; }

        /// <summary>
        /// Date whos value the forecast is related to
        /// </summary>
        [ManuscriptProperty("Date whos value the forecast is related to")]
        public PointInTime? ChangeSinceDate { get; set; }

        /// <summary>
        /// The forecast value.
        /// </summary>
        [ManuscriptProperty("The forecast value", Default = Double.NaN)]
        public double Value { get; set; } = Double.NaN;

        #endregion

        #region Construction and initialization

        static ForecastObservation()
        {
            // The static constructor runs once, before the type is first used, so the registration
            // is in place before any instance exists.
            AnalyticsProperties.ManuscriptUtilities.RegisterApplyVariables<ForecastObservation>(ApplyVariablesGenerated);
        }

        #endregion

        #region IGeneratedApplyProperties Members

        /// <summary>
        /// Casting null gives null, so ApplyTo still throws ArgumentNullException; a target of any
        /// other type fails here with InvalidCastException.
        /// </summary>
        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool>? filter)
            => ApplyTo((ForecastObservation)target, recordFactory, filter);

        /// <summary>
        /// Applies the properties of this object to a target object of the same type. This includes nested structures.
        /// Note! Immutable collections are NOT copied, only referenced.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="recordFactory"></param>
        /// <param name="filter">An optional filter with signature (owner, propertyName),
        /// which returns true if the property should be copied or false otherwide.</param>
        /// <exception cref="ArgumentNullException">source or target is null.</exception>
        public virtual void ApplyTo(ForecastObservation target, IRecordFactory recordFactory, Func<object, string, bool>? filter = null)
        {
            if (target == null)
                throw new ArgumentNullException(nameof(target));

            // The filter receives this source object and the property name. When it returns false,
            // the target keeps its own value for that property.
            if (filter == null || filter(this, nameof(ObservationDate)))
                target.ObservationDate = ObservationDate;

            if (filter == null || filter(this, nameof(ChangeSinceDate)))
                target.ChangeSinceDate = ChangeSinceDate;

            if (filter == null || filter(this, nameof(Value)))
                target.Value = Value;
        }

        /// <summary>
        /// No properties of this type take document variables, so the registered callback does
        /// nothing.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
        {
        }

        #endregion

        #region IGeneratedLoadRecord Members

        /// <summary>
        /// Routing through the protected virtual method lets a derived type's override run when the
        /// record is loaded through the interface.
        /// </summary>
        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
            => LoadRecordFromStoreGenerated(__store, __converter, __factory);

        /// <summary>
        /// Unconditionally loads a record into this item. Derived implementations override this.
        /// </summary>
        /// <param name="__store">The record.</param>
        /// <param name="__converter">The converter.</param>
        /// <param name="__factory">The factory.</param>
        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
        {

            
            // The empty property pattern matches any non-null object. A null from the store falls
            // through to the default branch.
            if (__store.GetPropertyObject("ObservationDate") is { } __ObservationDate)
            {
                // A value already stored as a string is used as is; anything else goes through the
                // converter.
                if (__ObservationDate is string __s)
                    ObservationDate = __s;
                else
                    ObservationDate = __converter.ChangeType<string?>(__ObservationDate);
            }
            else
            {
                // Defaults are consulted only if this object also implements IPropertyDefault.
                // Otherwise the property is reset to null, the same as its declared default.
                if (this is IPropertyDefault __d && __d.HasDefaultValue("ObservationDate"))
                {
                    var __o = __d.GetDefaultValue("ObservationDate");
                    if (__o is string __s)
                        ObservationDate = __s;
                    else if (__o != null)
                        ObservationDate = __converter.ChangeType<string?>(__o);
                    else
                        ObservationDate = null;
                }
                else
                    ObservationDate = null;
            }
            
            
            if (__store.GetPropertyObject("ChangeSinceDate") is { } __ChangeSinceDate)
            {
                // PointInTime values are assigned directly; other stored types are converted to a
                // nullable PointInTime.
                if (__ChangeSinceDate is PointInTime __s)
                    ChangeSinceDate = __s;
                else
                    ChangeSinceDate = __converter.ChangeType<PointInTime?>(__ChangeSinceDate);
            }
            else
            {
                if (this is IPropertyDefault __d && __d.HasDefaultValue("ChangeSinceDate"))
                {
                    var __o = __d.GetDefaultValue("ChangeSinceDate");
                    if (__o is PointInTime __s)
                        ChangeSinceDate = __s;
                    else if (__o != null)
                        ChangeSinceDate = __converter.ChangeType<PointInTime?>(__o);
                    else
                        ChangeSinceDate = null;
                }
                else
                    ChangeSinceDate = null;
            }
            
            
            // Value is a non-nullable double, so conversion targets double rather than a nullable
            // type.
            if (__store.GetPropertyObject("Value") is { } __Value)
            {
                if (__Value is double __s)
                    Value = __s;
                else
                    Value = __converter.ChangeType<double>(__Value);
            }
            else
            {
                // Without IPropertyDefault, a missing Value is reset to NaN, which matches the
                // field initializer and the declared default.
                if (this is IPropertyDefault __d && __d.HasDefaultValue("Value"))
                {
                    var __o = __d.GetDefaultValue("Value");
                    // If the default object is null, no branch assigns, and Value keeps whatever
                    // it held before loading.
                    if (__o is double __s)
                        Value = __s;
                    else if (__o != null)
                        Value = __converter.ChangeType<double>(__o);
                }
                else
                    Value = Double.NaN;
            }

            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();

        }

        #endregion
    }
}
