/*
 * Holds the forecast settings for a series: how forecast values and dates are treated, whether
 * forecasts are preferred, and a list of ForecastObservation records stored as channels.
 * LoadRecordFromStoreGenerated reads the three scalar settings by cast, conversion or default
 * fallback. It then reconciles the Forecasts list with the store's channels by Id, adding
 * observations created by the factory and removing ones with no channel. ApplyTo copies the
 * scalars to another instance and passes the list to ManuscriptUtilities.ForEach, with each step
 * gated by an optional filter. The static constructor registers a callback that applies document
 * variables to every forecast channel.
 */
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using System.Collections.Generic;
using System;

namespace ZallaRen.AnalyticsProperties.Analyses.SeriesList
{
    public class SeriesForecast : PropertyChangedBase, IGeneratedApplyProperties<SeriesForecast>, IGeneratedApplyProperties, IGeneratedLoadRecord
    {
        /// <summary>
        /// ValueMethod and DateMethod are auto-properties, so unlike PreferForecasts their setters
        /// make no UpdateProperty call. Before any load they hold the enum type's default value,
        /// which is not necessarily the attribute default.
        /// </summary>
        [ManuscriptProperty("The value method", Default = ForecastValueMethod.AbsoluteValue)] public ForecastValueMethod ValueMethod { get; set; }
        [ManuscriptProperty("The date method.", Default = ForecastDateMethod.PointInTime)] public ForecastDateMethod DateMethod { get; set; }
        /// <summary>
        /// A plain List created once with the instance and never replaced; loading and ApplyTo
        /// change only its contents.
        /// </summary>
        [ManuscriptChannelsProperty] public List<ForecastObservation> Forecasts { get; } = new List<ForecastObservation>();
        [ManuscriptProperty("Forecast value preference", Default = false)] public bool PreferForecasts { get { return m_preferForecasts; } set { UpdateProperty(ref m_preferForecasts, value); } }
        /// <summary>
        /// Computed from the list count on every read and has no backing field. It is false right
        /// after construction and true once loading adds one observation.
        /// </summary>
        public bool HasForecasts { get { return Forecasts.Count > 0; } }

        private bool m_preferForecasts;

        #region Generated methods
#pragma warning disable 108,114

        static SeriesForecast()
        {
            ManuscriptUtilities.RegisterApplyVariables<SeriesForecast>(ApplyVariablesGenerated);
        }

        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            ApplyTo((SeriesForecast)target, recordFactory, filter);
        }

        /// <summary>
        /// Copies the three scalars first and the Forecasts list last. Each step is gated by
        /// filter(this, name), and a null filter copies all four.
        /// </summary>
        public virtual void ApplyTo(SeriesForecast target, IRecordFactory recordFactory, System.Func<object, string, bool> filter = null)
        {
            if (target == null)
                throw new ArgumentNullException(nameof(target));

            if (filter == null || filter(this, "ValueMethod")) 
            {
                target.ValueMethod = ValueMethod;
            }

            if (filter == null || filter(this, "DateMethod")) 
            {
                target.DateMethod = DateMethod;
            }

            if (filter == null || filter(this, "PreferForecasts")) 
            {
                target.PreferForecasts = PreferForecasts;
            }

            if (filter == null || filter(this, "Forecasts")) 
            {
                var __source3 = this.Forecasts;
                var __target3 = target.Forecasts;
                if (__source3 == null) throw new ArgumentException("Channel source list 'Forecasts' must not be null.");
                if (__target3 == null) throw new ArgumentException("Channel target list 'Forecasts' must not be null.");
                ManuscriptUtilities.ForEach(__source3, __target3, recordFactory, filter);
            }
        }

        /// <summary>
        /// Each channel is treated as a ForecastObservation when variables are applied, and it is
        /// stored back right after.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
        {
            foreach (var __channel in __store.Channels)
            {
                __channel.ApplyVariables(typeof(ForecastObservation), __variables, __converter);
                __store.StoreChannelProperties(__channel);
            }
        }

        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
        {
            LoadRecordFromStoreGenerated(__store, __converter, __factory);
        }

        /// <summary>
        /// Order matters here. The scalar settings are read before the Forecasts channels, and
        /// DoneSettingPropertiesFromSet runs only after both, and only when this instance
        /// implements IManuscriptPropertiesState.
        /// </summary>
        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
        {
            {
                object __v = __store.GetPropertyObject("ValueMethod");

                if (__v != null)
                {
                    // A stored value that is already of the enum type is cast directly. Any other
                    // non-null value is handed to __converter.ChangeType for the enum type, which
                    // decides how it maps.
                    if (__v is global::ZallaRen.AnalyticsProperties.Analyses.SeriesList.ForecastValueMethod)
                    {
                        ValueMethod = (global::ZallaRen.AnalyticsProperties.Analyses.SeriesList.ForecastValueMethod)__v;
                    }
                    else
                    {
                        ValueMethod = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.SeriesList.ForecastValueMethod>(__v);
                    }
                }
                else
                {
                    var __dv = this as IPropertyDefault;

                    // A default is looked up in IPropertyDefault only when this instance
                    // implements it. A null default assigns nothing and leaves ValueMethod as it
                    // was.
                    if (__dv != null && __dv.HasDefaultValue("ValueMethod"))
                    {
                        object __default = __dv.GetDefaultValue("ValueMethod");

                        if (__default is global::ZallaRen.AnalyticsProperties.Analyses.SeriesList.ForecastValueMethod)
                        {
                            ValueMethod = (global::ZallaRen.AnalyticsProperties.Analyses.SeriesList.ForecastValueMethod)__default;
                        }
                        else if (__default != null)
                        {
                            ValueMethod = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.SeriesList.ForecastValueMethod>(__default);
                        }
                    }
                    else 
                    {
                        // Used when no value is stored and no IPropertyDefault default applies; it
                        // matches the attribute default.
                        ValueMethod = ForecastValueMethod.AbsoluteValue;
                    }
                }
            }
            {
                object __v = __store.GetPropertyObject("DateMethod");

                if (__v != null)
                {
                    if (__v is global::ZallaRen.AnalyticsProperties.Analyses.SeriesList.ForecastDateMethod)
                    {
                        DateMethod = (global::ZallaRen.AnalyticsProperties.Analyses.SeriesList.ForecastDateMethod)__v;
                    }
                    else
                    {
                        DateMethod = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.SeriesList.ForecastDateMethod>(__v);
                    }
                }
                else
                {
                    var __dv = this as IPropertyDefault;

                    // DateMethod goes through the same steps and ends at PointInTime when nothing
                    // is stored or defaulted.
                    if (__dv != null && __dv.HasDefaultValue("DateMethod"))
                    {
                        object __default = __dv.GetDefaultValue("DateMethod");

                        if (__default is global::ZallaRen.AnalyticsProperties.Analyses.SeriesList.ForecastDateMethod)
                        {
                            DateMethod = (global::ZallaRen.AnalyticsProperties.Analyses.SeriesList.ForecastDateMethod)__default;
                        }
                        else if (__default != null)
                        {
                            DateMethod = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.SeriesList.ForecastDateMethod>(__default);
                        }
                    }
                    else 
                    {
                        DateMethod = ForecastDateMethod.PointInTime;
                    }
                }
            }
            {
                object __v = __store.GetPropertyObject("PreferForecasts");

                if (__v != null)
                {
                    if (__v is bool)
                    {
                        PreferForecasts = (bool)__v;
                    }
                    else
                    {
                        PreferForecasts = __converter.ChangeType<bool>(__v);
                    }
                }
                else
                {
                    var __dv = this as IPropertyDefault;

                    // A null IPropertyDefault default leaves PreferForecasts unchanged; with no
                    // stored value and no default at all, it ends at false.
                    if (__dv != null && __dv.HasDefaultValue("PreferForecasts"))
                    {
                        object __default = __dv.GetDefaultValue("PreferForecasts");

                        if (__default is bool)
                        {
                            PreferForecasts = (bool)__default;
                        }
                        else if (__default != null)
                        {
                            PreferForecasts = __converter.ChangeType<bool>(__default);
                        }
                    }
                    else 
                    {
                        PreferForecasts = false;
                    }
                }
            }
            {
                var __store2 = this.Forecasts;

                if (__store2 != null)
                {
                    // Maps each current observation that has a non-null Id. A later duplicate Id
                    // replaces the earlier entry, and observations with a null Id stay in the list
                    // untouched.
                    var __unused = new Dictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.SeriesList.ForecastObservation>();

                    foreach (var __item in __store2)
                    {
                        var __channelId = __item.Id;
                        if (__channelId != null)
                        {
                            __unused[__channelId] = __item;
                        }
                    }

                    foreach (var __channel in __store.Channels)
                    {
                        var __channelId = __channel.Id;
                        var __item = default(global::ZallaRen.AnalyticsProperties.Analyses.SeriesList.ForecastObservation);
                        // An existing observation for this channel is reloaded in place and taken
                        // out of the map so the removal pass keeps it. A second channel with the
                        // same Id then falls through to creation.
                        if (__unused.TryGetValue(__channelId, out __item))
                        {
                            __channel.LoadRecord<global::ZallaRen.AnalyticsProperties.Analyses.SeriesList.ForecastObservation>(__item, __converter, __factory);
                            __unused.Remove(__channelId);
                        }
                        else
                        {
                            // The factory may return null, and then this channel gets no
                            // observation at all.
                            var __item2 = (global::ZallaRen.AnalyticsProperties.Analyses.SeriesList.ForecastObservation)__factory.Create(typeof(global::ZallaRen.AnalyticsProperties.Analyses.SeriesList.ForecastObservation), __channelId, __channel);
                            if (__item2 != null)
                            {
                                __channel.LoadRecord<global::ZallaRen.AnalyticsProperties.Analyses.SeriesList.ForecastObservation>(__item2, __converter, __factory);
                                // Id is assigned after LoadRecord, so the observation ends with
                                // the channel's Id.
                                __item2.Id = __channelId;
                                if (__factory.ShouldAdd == null || __factory.ShouldAdd(__channelId, __item2))
                                {
                                    __store2.Add(__item2);
                                }
                            }
                        }
                    }

                    // The remaining entries had no channel. For example, list {a, b} against
                    // channels {b, c} reloads b, adds c and removes a; each addition and removal
                    // is subject to ShouldAdd or ShouldDelete when the factory sets them.
                    foreach (var __item in __unused.Values)
                    {
                        if (__factory.ShouldDelete == null || __factory.ShouldDelete(__item))
                        {
                            __store2.Remove(__item);
                        }
                    }
                }
            }
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
#pragma warning restore 108,114

        #endregion
    }
}
