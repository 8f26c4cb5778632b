using System;
using System.Collections.Generic;
using System.IO;
using System.Collections.ObjectModel;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
namespace ZallaRen.AnalyticsProperties.Analyses.Slice
{
    public sealed class SliceCustomPointsInTime : PropertyChangedBase, IGeneratedApplyProperties<SliceCustomPointsInTime>, IGeneratedApplyProperties, IGeneratedLoadRecord
    {
        private int m_observationCount = 12;
        private ObservationsCountUseType m_countUsageType;

        [ManuscriptProperty("The observation count to use in conjunction with the defined points in time", Default = 12)]
        public int ObservationCount
        {
            get { return m_observationCount; }
            set { this.UpdateProperty(ref m_observationCount, value, "ObservationCount"); }
        }

        [ManuscriptProperty("How the observation count property should be interpreted", Default = ObservationsCountUseType.After)]
        public ObservationsCountUseType CountUsageType
        {
            get { return m_countUsageType; }
            set { this.UpdateProperty(ref m_countUsageType, value, "CountUsageType"); }
        }

        [ManuscriptChannelsProperty]
        public ObservableCollection<CustomPointInTimeProperties> PointsInTime { get; } = new ObservableCollection<CustomPointInTimeProperties>();

        static SliceCustomPointsInTime()
        {
            ManuscriptUtilities.RegisterApplyVariables<SliceCustomPointsInTime>(ApplyVariablesGenerated);
        }

        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            ApplyTo((SliceCustomPointsInTime)target, recordFactory, filter);
        }
        /// <summary>
        /// Populates the given target with the properties of this instance.
        /// This method can be considered an advanced, high-speed, type-safe object cloning method, for a specific type of object.
        /// </summary>
        /// <param name="target">The target object to be populated. Cannot be null.</param>
        /// <param name="recordFactory">Manages the channel record objects during the cloning process.</param>
        /// <param name="filter">
        /// An optional delegate to determine whether a given property of a given object should be cloned or not.
        /// The function is passed the source object instance as the first parameter, and the property name as a string (case sensitive) for the second parameter.
        /// The return value is a Boolean value, which determines whether this object/property should or should not be cloned.
        /// By default, if this parameter is null, or when the function returns true, then the object is cloned.
        /// </param>
        public void ApplyTo(SliceCustomPointsInTime target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target is null)
            {
                throw new ArgumentNullException(nameof(target));
            }
            if (filter is null || filter(this, "ObservationCount"))
            {
                target.ObservationCount = ObservationCount;
            }
            if (filter is null || filter(this, "CountUsageType"))
            {
                target.CountUsageType = CountUsageType;
            }
            if (filter is null || filter(this, "PointsInTime"))
            {
                var sourceChannels = PointsInTime;
                var targetChannels = target.PointsInTime;
                if (sourceChannels is null)
                {
                    throw new ArgumentException("Channel source list 'PointsInTime' must not be null.");
                }
                if (targetChannels is null)
                {
                    throw new ArgumentException("Channel target list 'PointsInTime' must not be null.");
                }
                ManuscriptUtilities.ForEach<CustomPointInTimeProperties>(sourceChannels, targetChannels, recordFactory, filter);
            }
        }
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
            foreach (AnalysisChannelProperties channel in __store.Channels)
            {
                channel.ApplyVariables(typeof(CustomPointInTimeProperties), __variables, __converter);
                __store.StoreChannelProperties(channel);
            }
        }
        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            LoadRecordFromStoreGenerated(__store, __converter, __factory);
        }
        private void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            if (__store.GetPropertyObject("ObservationCount") is object __raw_ObservationCount)
            {
                if (__raw_ObservationCount is int __rewritten_ObservationCount)
                {
                    ObservationCount = __rewritten_ObservationCount;
                }
                else
                {
                    ObservationCount = __converter.ChangeType<int>(__raw_ObservationCount);
                }
            }
            else
            {
                ObservationCount = 12;
            }
            if (__store.GetPropertyObject("CountUsageType") is object __raw_CountUsageType)
            {
                if (__raw_CountUsageType is ObservationsCountUseType __rewritten_CountUsageType)
                {
                    CountUsageType = __rewritten_CountUsageType;
                }
                else
                {
                    CountUsageType = __converter.ChangeType<ObservationsCountUseType>(__raw_CountUsageType);
                }
            }
            else
            {
                CountUsageType = ObservationsCountUseType.After;
            }
            if (PointsInTime is ObservableCollection<CustomPointInTimeProperties> __rec)
            {
                var __propertyLookup = new Dictionary<string, CustomPointInTimeProperties>();
                foreach (var __item in __rec)
                {
                    var __localId = __item.ChannelId;
                    if (__localId is object)
                    {
                        __propertyLookup[__localId] = __item;
                    }
                }
                foreach (AnalysisChannelProperties __chan in __store.Channels)
                {
                    var __id = __chan.Id;
                    if (__propertyLookup.TryGetValue(__id, out var __rec_item))
                    {
                        __chan.LoadRecord(__rec_item, __converter, __factory);
                        _ = __propertyLookup.Remove(__id);
                    }
                    else
                    {
                        var __newRecord = (CustomPointInTimeProperties)__factory.Create(typeof(CustomPointInTimeProperties), __id, __chan);
                        if (__newRecord is object)
                        {
                            __chan.LoadRecord(__newRecord, __converter, __factory);
                            __newRecord.ChannelId = __id;
                            if (__factory.ShouldAdd is null || __factory.ShouldAdd(__id, __newRecord))
                            {
                                __rec.Add(__newRecord);
                            }
                        }
                    }
                }
                // remaining items in the property lookup aren't needed any more
                foreach (var __item in __propertyLookup.Values)
                {
                    if (__factory.ShouldDelete is null || __factory.ShouldDelete(__item))
                    {
                        _ = __rec.Remove(__item);
                    }
                }
            }
        }
    }
}
