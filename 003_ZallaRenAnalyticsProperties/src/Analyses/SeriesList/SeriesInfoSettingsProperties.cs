/*
 * Holds the series info settings: whether they are used, which column to sort by and in which
 * direction, and the column definitions kept as store channels. LoadRecordFromStoreGenerated reads
 * the three scalars, each either cast, converted or reset to its literal default. It then
 * reconciles Columns with the store's channels by ChannelId: matches are reloaded, columns created
 * by the factory are added, and columns with no channel are removed. ApplyTo copies the scalars
 * and passes Columns to ManuscriptUtilities.ForEach under an optional filter. The registered
 * variable callback applies variables to each channel as a column and stores it back.
 */
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using System.Collections.ObjectModel;
using System;
using System.Collections.Generic;

namespace ZallaRen.AnalyticsProperties.Analyses.SeriesList
{
    public sealed class SeriesInfoSettingsProperties : PropertyChangedBase, IGeneratedApplyProperties<SeriesInfoSettingsProperties>, IGeneratedApplyProperties, IGeneratedLoadRecord
    {
        /// <summary>
        /// readonly and exposed through a get-only property, so the collection object stays the
        /// same for the life of the instance and only its contents change.
        /// </summary>
        private readonly ObservableCollection<SeriesInfoColumnProperties> m_columns = new ObservableCollection<SeriesInfoColumnProperties>();
        private string m_sortByColumn = string.Empty;
        /// <summary>
        /// Starts at -1, the same value the attribute declares and the loader falls back to.
        /// </summary>
        private int m_sortDirection = -1;
        private bool m_isEnabled;

        [ManuscriptProperty("Use document for series info settings", Default = false)]
        public bool IsEnabled { get { return m_isEnabled; } set { UpdateProperty(ref m_isEnabled, value); } }

        [ManuscriptProperty("Sort series info by specific column", Default = "")]
        public string SortByColumn { get { return m_sortByColumn; } set { UpdateProperty(ref m_sortByColumn, value); } }

        [ManuscriptProperty("Sort direction for series info", Default = -1)]
        public int SortDirection { get { return m_sortDirection; } set { UpdateProperty(ref m_sortDirection, value); } }

        [ManuscriptChannelsProperty]
        public ObservableCollection<SeriesInfoColumnProperties> Columns { get { return m_columns; } }

        #region Generated methods
#pragma warning disable 108,114

        static SeriesInfoSettingsProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<SeriesInfoSettingsProperties>(ApplyVariablesGenerated);
        }

        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            ApplyTo((SeriesInfoSettingsProperties)target, recordFactory, filter);
        }

        /// <summary>
        /// Copies IsEnabled, SortByColumn and SortDirection, then the Columns collection. A filter
        /// returning false for "Columns" leaves the target's columns alone, while the scalars may
        /// still be copied.
        /// </summary>
        public void ApplyTo(SeriesInfoSettingsProperties target, IRecordFactory recordFactory, System.Func<object, string, bool> filter = null)
        {
            if (target == null)
                throw new ArgumentNullException(nameof(target));

            if (filter == null || filter(this, "IsEnabled")) 
            {
                target.IsEnabled = IsEnabled;
            }

            if (filter == null || filter(this, "SortByColumn")) 
            {
                target.SortByColumn = SortByColumn;
            }

            if (filter == null || filter(this, "SortDirection")) 
            {
                target.SortDirection = SortDirection;
            }

            if (filter == null || filter(this, "Columns")) 
            {
                var __source4 = this.Columns;
                var __target4 = target.Columns;
                if (__source4 == null) throw new ArgumentException("Channel source list 'Columns' must not be null.");
                if (__target4 == null) throw new ArgumentException("Channel target list 'Columns' must not be null.");
                ManuscriptUtilities.ForEach(__source4, __target4, recordFactory, filter);
            }
        }

        /// <summary>
        /// Each channel has variables applied as a SeriesInfoColumnProperties record and is stored
        /// back before the next channel is handled.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
        {
            foreach (var __channel in __store.Channels)
            {
                __channel.ApplyVariables(typeof(SeriesInfoColumnProperties), __variables, __converter);
                __store.StoreChannelProperties(__channel);
            }
        }

        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
        {
            LoadRecordFromStoreGenerated(__store, __converter, __factory);
        }

        /// <summary>
        /// There is no IPropertyDefault lookup here: a missing value resets the property to its
        /// literal default. For example, loading from a store that lacks SortDirection turns a
        /// current 1 back into -1. No completion call follows the load.
        /// </summary>
        private void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
        {
            {
                object __v = __store.GetPropertyObject("IsEnabled");

                if (__v != null)
                {
                    if (__v is bool)
                    {
                        IsEnabled = (bool)__v;
                    }
                    else
                    {
                        IsEnabled = __converter.ChangeType<bool>(__v);
                    }
                }
                else
                {
                    IsEnabled = false;
                }
            }
            {
                object __v = __store.GetPropertyObject("SortByColumn");

                if (__v != null)
                {
                    if (__v is string)
                    {
                        SortByColumn = (string)__v;
                    }
                    else
                    {
                        SortByColumn = __converter.ChangeType<string>(__v);
                    }
                }
                else
                {
                    SortByColumn = "";
                }
            }
            {
                object __v = __store.GetPropertyObject("SortDirection");

                if (__v != null)
                {
                    if (__v is int)
                    {
                        SortDirection = (int)__v;
                    }
                    else
                    {
                        SortDirection = __converter.ChangeType<int>(__v);
                    }
                }
                else
                {
                    SortDirection = -1;
                }
            }
            {
                var __store2 = this.Columns;

                if (__store2 != null)
                {
                    // Keyed by each column's ChannelId. Columns with a null ChannelId never enter
                    // the map, so they are neither reloaded nor removed, and a later duplicate
                    // ChannelId replaces the earlier entry.
                    var __unused = new Dictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.SeriesList.SeriesInfoColumnProperties>();

                    foreach (var __item in __store2)
                    {
                        var __channelId = __item.ChannelId;
                        if (__channelId != null)
                        {
                            __unused[__channelId] = __item;
                        }
                    }

                    foreach (var __channel in __store.Channels)
                    {
                        var __channelId = __channel.Id;
                        var __item = default(global::ZallaRen.AnalyticsProperties.Analyses.SeriesList.SeriesInfoColumnProperties);
                        // A matched column is reloaded in place and dropped from the map so the
                        // removal pass keeps it. A channel Id seen twice creates a new column on
                        // its second occurrence. A null channel Id makes TryGetValue throw
                        // ArgumentNullException.
                        if (__unused.TryGetValue(__channelId, out __item))
                        {
                            __channel.LoadRecord<global::ZallaRen.AnalyticsProperties.Analyses.SeriesList.SeriesInfoColumnProperties>(__item, __converter, __factory);
                            __unused.Remove(__channelId);
                        }
                        else
                        {
                            // The factory may return null, and then this channel gets no column.
                            var __item2 = (global::ZallaRen.AnalyticsProperties.Analyses.SeriesList.SeriesInfoColumnProperties)__factory.Create(typeof(global::ZallaRen.AnalyticsProperties.Analyses.SeriesList.SeriesInfoColumnProperties), __channelId, __channel);
                            if (__item2 != null)
                            {
                                __channel.LoadRecord<global::ZallaRen.AnalyticsProperties.Analyses.SeriesList.SeriesInfoColumnProperties>(__item2, __converter, __factory);
                                // Set after LoadRecord, replacing any ChannelId the created column
                                // already had, so the column matches its channel by ChannelId on
                                // the next load.
                                __item2.ChannelId = __channelId;
                                if (__factory.ShouldAdd == null || __factory.ShouldAdd(__channelId, __item2))
                                {
                                    __store2.Add(__item2);
                                }
                            }
                        }
                    }

                    // Columns still in the map had no channel. For example, columns x and y
                    // against channels y and z end with y reloaded, z added and x removed, subject
                    // to ShouldAdd and ShouldDelete when the factory sets them.
                    foreach (var __item in __unused.Values)
                    {
                        if (__factory.ShouldDelete == null || __factory.ShouldDelete(__item))
                        {
                            __store2.Remove(__item);
                        }
                    }
                }
            }
        }
#pragma warning restore 108,114

        #endregion
    }
}
