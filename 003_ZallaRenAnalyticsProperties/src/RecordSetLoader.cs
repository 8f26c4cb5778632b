using System.Collections.Generic;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties
{
    /// <summary>
    /// The load steps that the generated members repeat per property and per record set.
    /// </summary>
    internal static class RecordSetLoader
    {
        public static T Load<T>(object record, ManuscriptPropertiesBase store, IConverter converter, string name, T defaultValue)
        {
            var value = store.GetPropertyObject(name);
            if (value == null && record is IPropertyDefault defaults && defaults.HasDefaultValue(name))
            {
                value = defaults.GetDefaultValue(name);
            }

            return value == null ? defaultValue : value is T typed ? typed : converter.ChangeType<T>(value);
        }

        /// <summary>
        /// Reconciles the records with the stored channels by channel id: a matched record is
        /// loaded in place, a stored channel without one gets a record from the factory (if
        /// ShouldAdd allows), and a record without a stored channel is removed (if ShouldDelete
        /// allows).
        /// </summary>
        public static void LoadChannels<T>(IList<T> records, ManuscriptPropertiesBase store, IConverter converter, IRecordFactory factory)
            where T : ChannelIdPropertiesBase
        {
            var byId = new Dictionary<string, T>();
            foreach (var item in records)
            {
                if (item.ChannelId != null)
                {
                    byId[item.ChannelId] = item;
                }
            }

            foreach (var channel in store.Channels)
            {
                if (byId.Remove(channel.Id, out var existing))
                {
                    channel.LoadRecord(existing, converter, factory);
                    continue;
                }

                if (factory.Create(typeof(T), channel.Id, channel) is T addition)
                {
                    channel.LoadRecord(addition, converter, factory);
                    addition.ChannelId = channel.Id;
                    if (factory.ShouldAdd == null || factory.ShouldAdd(channel.Id, addition))
                    {
                        records.Add(addition);
                    }
                }
            }

            foreach (var obsolete in byId.Values)
            {
                if (factory.ShouldDelete == null || factory.ShouldDelete(obsolete))
                {
                    records.Remove(obsolete);
                }
            }
        }
    }
}
