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
        /// Applies the document variable that a source property names ("Variable\name") to the
        /// stored target value; a source naming no variable is cleared, and a variable without a
        /// value leaves the stored target as it is.
        /// </summary>
        public static void ApplyVariable<T>(ManuscriptPropertiesBase store, IReadOnlyDictionary<string, Analyses.DocumentVariable> variables, IConverter converter, string sourceName, string targetName)
        {
            var source = store.GetProperty<string>(sourceName);
            if (source?.StartsWith(Analyses.DocumentVariable.VariablePrefix, System.StringComparison.Ordinal) != true)
            {
                return;
            }

            if (!variables.TryGetValue(source, out var variable))
            {
                store.StoreProperty(sourceName, null);
                return;
            }

            var value = variable.ValueFromField(typeof(T), null);
            if (value != null)
            {
                store.StoreProperty(targetName, value is T ? value : converter.ChangeType(typeof(T), value));
            }
        }

        /// <summary>
        /// Loads a nested record from the store's entry of that name; a missing entry loads from an
        /// empty tree, as the generated members do.
        /// </summary>
        public static void LoadNested<T>(T record, ManuscriptPropertiesBase store, IConverter converter, IRecordFactory factory, string name)
            where T : IGeneratedLoadRecord
        {
            var blob = store.GetPropertyObject(name) as Common.Collections.ImmutableSearchTree<string, object>;
            new AnalysisChannelProperties(name, blob ?? Common.Collections.ImmutableSearchTree<string, object>.Empty).LoadRecord(record, converter, factory);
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
