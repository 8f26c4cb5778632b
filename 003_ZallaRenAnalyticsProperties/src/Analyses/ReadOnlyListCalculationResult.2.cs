/*
 * Holds per-list channel results keyed by list id, and System.Text.Json fills the dictionary
 * through the constructor. Lookups return null for a null or unknown id, and the values are
 * exposed as a sequence that JSON skips.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using ZallaRen.Common;
using ZallaRen.Common.Collections;

#endregion

namespace ZallaRen.AnalyticsProperties.Analyses
{
    public class ReadOnlyListCalculationResult
    {
        [JsonConstructor]
        public ReadOnlyListCalculationResult(Dictionary<string, ReadOnlyListChannelCalculationResult> lists)
        {
            Lists = lists;
        }

        #region Methods We Keep

        /// <summary>
        /// A null id returns null before the lookup, because a Dictionary throws on a null key.
        /// GetValueOrDefault gives null for an id that is absent.
        /// </summary>
        public ReadOnlyListChannelCalculationResult ListFromListId(string listId)
            => listId is null ? null : Lists.GetValueOrDefault(listId);

        #endregion

        #region Properties We Keep

        [JsonIgnore]
        public IEnumerable<ReadOnlyListChannelCalculationResult> ListChannelCalculationResults => Lists.Values;

        #endregion

        #region Properties We Use, But Aren't Really CalculationResults

        [JsonInclude]
        [Obsolete("Public for System.Text.Json source generation")]
        public Dictionary<string, ReadOnlyListChannelCalculationResult> Lists { get; }

        #endregion
    }
}
