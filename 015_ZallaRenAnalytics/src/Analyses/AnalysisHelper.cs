namespace ZallaRen.Analytics.Analyses
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Threading;
  using System.Threading.Tasks;

  using ZallaRen.AnalyticsProperties;
  using ZallaRen.AnalyticsProperties.Analyses;
  using ZallaRen.Common;
  using ZallaRen.Common.Entities;
  using ZallaRen.Common.Extensions;
  using ZallaRen.Communication.Entity;
  using ZallaRen.DataSeries.FormulaLanguage;

  /// <summary>
  /// Contains helper methods for the analysis managers.
  /// </summary>
  public static class AnalysisHelper
  {
    #region Public Methods

    /// <summary>
    /// Compares the properties of this analysis with what the state of them where when a result was calculated. 
    /// Returns true if something have changed. If nothing have changed it should be safe to reuse the result.
    /// </summary>
    /// <param name="analysisProperties">The analysis properties.</param>
    /// <param name="inputData">Input to check to the result against.</param>
    /// <param name="result">The result.</param>
    /// <returns>True if something have changed.</returns>
    public static bool HasSomethingChanged(ManuscriptPropertiesBase analysisProperties, CalculationResult inputData, CalculationResult result)
    {
      // Every channel is checked, and the filter accepts all lists.
      return HasSomethingChanged(
        analysisProperties,
        inputData,
        (CalculationResult input) => { return input.AllChannelCalculationResults; },
        (_) => { return true; },
        result,
        true);
    }

    /// <summary>
    /// Checks if anything have changed in the time series. 
    /// </summary>
    /// <param name="analysisProperties">The analysis properties.</param>
    /// <param name="inputData">Input to check to the result against.</param>
    /// <param name="result">The result.</param>
    /// <returns>True if something have changed.</returns>
    public static bool HasSomeTimeSeriesChanged(ManuscriptPropertiesBase analysisProperties, CalculationResult inputData, CalculationResult result)
    {
      // Only time-series channels and non-ordinal lists are compared, so a change limited to
      // ordinal data is not reported.
      return HasSomethingChanged(
        analysisProperties,
        inputData,
        (CalculationResult r) => { return r.TimeSeries.ChannelCalculationResults; },
        (l) => { return !l.IsOrdinal; },
        result,
        true);
    }

    /// <summary>
    /// Checks if anything have changed in the ordinal series. 
    /// </summary>
    /// <param name="analysisProperties">The analysis properties.</param>
    /// <param name="inputData">Input to check to the result against.</param>
    /// <param name="result">The result.</param>
    /// <returns>True if something have changed.</returns>
    public static bool HasSomeOrdinalSeriesChanged(ManuscriptPropertiesBase analysisProperties, CalculationResult inputData, CalculationResult result)
    {
      // Only ordinal-series channels and ordinal lists are compared.
      return HasSomethingChanged(
        analysisProperties,
        inputData,
        (CalculationResult r) => { return r.OrdinalSeries.ChannelCalculationResults; },
        (l) => { return l.IsOrdinal; },
        result,
        true);
    }

    /// <summary>
    /// Compares the properties of this analysis with what the state of them where when a result was calculated. 
    /// Returns true if something have changed. If nothing have changed it should be safe to reuse the result.
    /// </summary>
    /// <param name="analysisProperties">The analysis properties.</param>
    /// <param name="inputData">Input to check to the result against.</param>
    /// <param name="inputSelector">Select the desired series from the input data.</param>
    /// <param name="listFilter">The filter to use when storing the internal settings for the list channels.</param>
    /// <param name="result">The result.</param>
    /// <param name="checkChannelProperties">True if the channel properties should also be checked.</param>
    /// <returns>True if something have changed.</returns>
    public static bool HasSomethingChanged(
      ManuscriptPropertiesBase analysisProperties,
      CalculationResult inputData,
      Func<CalculationResult, IEnumerable<ChannelCalculationResult>> inputSelector,
      Func<ListChannelCalculationResult, bool> listFilter,
      CalculationResult result,
      bool checkChannelProperties = true)
    {
      if (!analysisProperties.Equals(result.AnalysisProperties))
      {
        return true;
      }

      // Reference equality is used, so a lookup that is equal in content but a different instance
      // still counts as a change.
      if (!ReferenceEquals(inputData.VariableLookup, result.VariableLookup))
      {
        return true;
      }

      // Every stored setting has to be matched by some input channel or list; anything left
      // unmatched means an input has gone.
      HashSet<string> unvisited = result.InternalChannelSettings.ToHashSet(x => x.Id);
      foreach (ChannelCalculationResult c in inputSelector(inputData))
      {
        InternalChannelSettings found = result.FindInternalChannelSettings(c.Id);
        if (found == null)
        {
          return true;
        }

        unvisited.Remove(found.Id);
        // A changed parent calculation tag means the channel was recomputed upstream, so the
        // cached result is stale.
        if (found is { } f && c.CalculationTag != f.ParentCalculationTag)
        {
          return true;
        }

        if (checkChannelProperties)
        {
          AnalysisChannelProperties childProperties = analysisProperties.GetChannelProperties(c.Id);
          // Channels without stored properties in the analysis are not compared.
          if (childProperties != null && !found.AnalysisChannelProperties.Equals(childProperties))
          {
            return true;
          }
        }
      }

      foreach (ListChannelCalculationResult l in inputData.Lists.ListChannelCalculationResults.Where(listFilter))
      {
        InternalChannelSettings found = result.FindInternalChannelSettings(l.Id);
        if (found == null)
        {
          return true;
        }

        unvisited.Remove(found.Id);
      }

      // For example, with stored settings {A, B, L} and inputs A and B, list L was removed, so one
      // id is left unmatched and the method reports a change.
      return unvisited.Count > 0;
    }

    /// <summary>
    /// The description according to the analysis, but with the list name added in parentheses.
    /// </summary>
    /// <param name="inputData">Input to check to the result against.</param>
    /// <param name="channel">The channel which is being described.</param>
    /// <returns>The new text to display.</returns>
    public static string DescriptionWithListName(CalculationResult inputData, ChannelCalculationResult channel)
    {
      // A channel that belongs to no list keeps its plain description; otherwise, for example,
      // "Sales" becomes "Sales [Region list]".
      return channel.Description + (channel.ListId == null ? null : $" [{inputData.Lists.ListFromListId(channel.ListId).Description}]");
    }

    /// <summary>
    /// Loads the channel properties and store the settings.
    /// </summary>
    /// <typeparam name="T">Type of the <see cref="InternalChannelSettings.AnalysisChannelPropertiesAsObject"/> .</typeparam>
    /// <param name="converter">The converter.</param>
    /// <param name="result">The result.</param>
    /// <param name="analysisProperties">The analysis properties.</param>
    /// <param name="input">The input.</param>
    /// <param name="description">Describes the channel.</param>
    /// <returns>A new instance of T containing the properties.</returns>
    public static T LoadChannelPropertiesAndStoreSettingsWithProperty<T>(
      IConverter converter, CalculationResult result, AnalysisProperties analysisProperties, ChannelCalculationResult input, Func<ChannelCalculationResult, string> description = null)
      where T : class, new()
    {
      return LoadChannelPropertiesAndMaybeStoreSettings<T>(converter, result, analysisProperties, input, true, true, description);
    }

    /// <summary>
    /// Loads the channel properties and store the settings.
    /// </summary>
    /// <typeparam name="T">Type of the <see cref="InternalChannelSettings.AnalysisChannelPropertiesAsObject"/> .</typeparam>
    /// <param name="converter">The converter.</param>
    /// <param name="result">The result.</param>
    /// <param name="analysisProperties">The analysis properties.</param>
    /// <param name="input">The input.</param>
    /// <param name="description">Describes the channel.</param>
    /// <returns>A new instance of T containing the properties.</returns>
    public static T LoadChannelPropertiesAndStoreSettings<T>(
      IConverter converter, CalculationResult result, AnalysisProperties analysisProperties, ChannelCalculationResult input, Func<ChannelCalculationResult, string> description = null)
      where T : class, new()
    {
      return LoadChannelPropertiesAndMaybeStoreSettings<T>(converter, result, analysisProperties, input, true, false, description);
    }

    /// <summary>
    /// Loads the channel properties only.
    /// </summary>
    /// <typeparam name="T">Type of the <see cref="InternalChannelSettings.AnalysisChannelPropertiesAsObject"/> .</typeparam>
    /// <param name="converter">The converter.</param>
    /// <param name="result">The result.</param>
    /// <param name="analysisProperties">The analysis properties.</param>
    /// <param name="input">The input.</param>
    /// <returns>A new instance of T containing the properties.</returns>
    public static T LoadChannelProperties<T>(IConverter converter, CalculationResult result, AnalysisProperties analysisProperties, ChannelCalculationResult input)
      where T : class, new()
    {
      return LoadChannelPropertiesAndMaybeStoreSettings<T>(converter, result, analysisProperties, input, false, false);
    }

    /// <summary>
    /// Store the lists as internal settings but only if they passes the filter.
    /// </summary>
    /// <param name="inputData">The input data.</param>
    /// <param name="analysisProperties">The analysis properties.</param>
    /// <param name="result">The result.</param>
    /// <param name="filter">The filter.</param>
    public static void StoreListsAsInternalSettings(CalculationResult inputData, AnalysisProperties analysisProperties, CalculationResult result, Func<ListChannelCalculationResult, bool> filter)
    {
      using (IEnumerator<ListChannelCalculationResult> enumerator = inputData.Lists.ListChannelCalculationResults.Where(filter).GetEnumerator())
      {
        while (enumerator.MoveNext())
        {
          ListChannelCalculationResult list = enumerator.Current;

          string frequency = null;
          // The frequency comes from the first channel in the list that has meta attributes, and
          // it stays null when none has them or none has a Frequency value.
          inputData.AllChannelCalculationResults.Where(c => c.ListId == list.Id).FirstOrDefault(c => c.MetaAttributes != null)?.MetaAttributes.TryGetFirstValue("Frequency", out frequency);
          MetaAttributeCollection metaAttributeCollection = frequency == null
            ? MetaAttributeCollection.Empty
            : new MetaAttributeCollection { { "Frequency", frequency } }.MakeImmutable();

          // Without a known frequency the list is treated as not daily.
          bool daily = frequency != null && WellKnownAttributeNames.ParseFrequency(frequency) == SeriesCalendarFrequency.Daily;

          AnalysisChannelProperties properties = analysisProperties.GetOrCreateChannelProperties(list.Id);
          var channel = new ChannelCalculationResult(list.Id, list.Id, list.Description, metaAttributeCollection, daily, list.Id);
          result.StoreInternalChannelSettings(new InternalChannelSettings(properties, channel)
          {
            IsList = true,
            ListId = list.Id,
          });
        }
      }
    }

    /// <summary>
    /// Store the lists as internal settings but only if they passes the filter.
    /// </summary>
    /// <typeparam name="T">Type of the analysis.</typeparam>
    /// <param name="converter">The converter.</param>
    /// <param name="inputData">The input data.</param>
    /// <param name="analysisProperties">The analysis properties.</param>
    /// <param name="result">The result.</param>
    /// <param name="filter">The filter.</param>
    public static void StoreListsAsInternalSettings<T>(IConverter converter, CalculationResult inputData, AnalysisProperties analysisProperties, CalculationResult result, Func<ListChannelCalculationResult, bool> filter)
    {
      using (IEnumerator<ListChannelCalculationResult> enumerator = inputData.Lists.ListChannelCalculationResults.Where(filter).GetEnumerator())
      {
        while (enumerator.MoveNext())
        {
          ListChannelCalculationResult list = enumerator.Current;

          string frequency = null;
          inputData.AllChannelCalculationResults.Where(c => c.ListId == list.Id).FirstOrDefault(c => c.MetaAttributes != null)?.MetaAttributes.TryGetFirstValue("Frequency", out frequency);
          MetaAttributeCollection metaAttributeCollection = frequency == null
            ? MetaAttributeCollection.Empty
            : new MetaAttributeCollection { { "Frequency", frequency } }.MakeImmutable();

          bool daily = frequency != null && WellKnownAttributeNames.ParseFrequency(frequency) == SeriesCalendarFrequency.Daily;

          AnalysisChannelProperties properties = analysisProperties.GetOrCreateChannelProperties(list.Id);
          // Unlike the overload without a converter, variables are applied to the properties
          // before they are stored.
          properties.ApplyVariables(typeof(T), result.VariableLookup, converter);
          var channel = new ChannelCalculationResult(list.Id, list.Id, list.Description, metaAttributeCollection, daily, list.Id);
          result.StoreInternalChannelSettings(new InternalChannelSettings(properties, channel)
          {
            IsList = true,
            ListId = list.Id,
          });
        }
      }
    }

    /// <summary>
    /// Loads the channel properties and might also store the settings.
    /// </summary>
    /// <typeparam name="T">Type of the <see cref="InternalChannelSettings.AnalysisChannelPropertiesAsObject"/> .</typeparam>
    /// <param name="converter">The converter.</param>
    /// <param name="result">The result.</param>
    /// <param name="analysisProperties">The analysis properties.</param>
    /// <param name="channel">The input.</param>
    /// <param name="store">Should the result be stored.</param>
    /// <param name="storePropertyInSettings">Should the raw analysis properties be stored as <see cref="InternalChannelSettings.AnalysisChannelPropertiesAsObject" />.</param>
    /// <param name="description">Describes the channel.</param>
    /// <returns>A new instance of T containing the properties.</returns>
    private static T LoadChannelPropertiesAndMaybeStoreSettings<T>(IConverter converter, CalculationResult result, AnalysisProperties analysisProperties, ChannelCalculationResult channel, bool store, bool storePropertyInSettings, Func<ChannelCalculationResult, string> description = null)
      where T : class, new()
    {
      AnalysisChannelProperties properties = analysisProperties.GetOrCreateChannelProperties(channel.Id);

      var analysis = new T();
      // Variables are applied before LoadRecord so that the record reads the substituted values.
      properties.ApplyVariables(typeof(T), result.VariableLookup, converter);
      properties.LoadRecord(analysis, converter);

      if (analysis is ListChannelBase listAnalysis)
      {
        if (channel.ListId != null && !listAnalysis.IsCustom && listAnalysis.LoadPropertiesFromList)
        {
          // Properties stored for the list are loaded after the channel's own properties, so list
          // values overwrite channel values. This assumes the list's settings were stored earlier,
          // otherwise the lookup is null.
          result.FindInternalChannelSettings(channel.ListId).AnalysisChannelProperties.LoadRecord(analysis, converter);
        }

        listAnalysis.ListId = channel.ListId;
      }

      if (store)
      {
        // Channels with an error message get no custom name, even when a description function is
        // given.
        string name = channel.ErrorMessage == null ? description?.Invoke(channel) : null;

        result.StoreInternalChannelSettings(new InternalChannelSettings(properties, channel, name, storePropertyInSettings ? analysis : default));
      }

      return analysis;
    }

    /// <summary>
    /// Map one channel into another list.
    /// </summary>
    /// <typeparam name="T">Type of the channel properties.</typeparam>
    /// <returns>Second channel id if mapped (if it is possible). If not - first channel id.</returns>
    /// <param name="channelProperties">Calculation properties.</param>
    /// <param name="channel">Second channel for calculation.</param>
    /// <param name="lists">The lists.</param>
    /// <param name="getter">The getter to the desired id.</param>
    /// <param name="setter">The setter to the desired id if id should be changed.</param>
    /// <param name="attributeSource">Client to use as attribute source.</param>
    /// <param name="cancellationToken">Cancallation token for task.</param>
    public static Task MapLists<T>(T channelProperties, ChannelCalculationResult channel, ListCalculationResult lists, Func<T, string> getter, Action<T, string> setter, IDictionaryAttributeCollectionSource attributeSource, CancellationToken cancellationToken)
      where T : ListChannelBase
    {
      string channelId = getter(channelProperties);

      // Without an id, a list, or with a custom channel, nothing is mapped and the setter is not
      // called.
      if (channelId == null || channelProperties.ListId == null || channelProperties.IsCustom)
      {
        return Task.CompletedTask;
      }

      ListChannelCalculationResult listById = lists.ListFromListId(channelId);
      if (listById == null)
      {
        return Task.CompletedTask;
      }

      ListChannelCalculationResult listChannel = lists.ListFromListId(channelProperties.ListId);
      
      // The setter may be called with null when merging fails or the channel has no counterpart.
      return MapListsSlowPath(channel, listChannel, listById, channelProperties, setter, attributeSource, cancellationToken);
    }

    private static async Task MapListsSlowPath<T>(ChannelCalculationResult channel, ListChannelCalculationResult myList, ListChannelCalculationResult mergeList, T channelProperties, Action<T, string> setter, IDictionaryAttributeCollectionSource attributeSource, CancellationToken cancellationToken)
      where T : ListChannelBase
    {
      setter(channelProperties, await MapListsMerge(channel, myList, mergeList, attributeSource, cancellationToken).ConfigureAwait(false));
    }

    /// <summary>
    /// Map one channel into another list.
    /// </summary>
    /// <typeparam name="T">Type of the channel properties.</typeparam>
    /// <returns>Second channel id if mapped (if it is possible). If not - first channel id.</returns>
    /// <param name="channelProperties">Calculation properties.</param>
    /// <param name="channel">Second channel for calculation.</param>
    /// <param name="lists">The lists.</param>
    /// <param name="getter">The getter to the desired id.</param>
    /// <param name="attributeSource">Client to use as attribute source.</param>
    /// <param name="cancellationToken">Cancallation token for task.</param>
    public static Task<string> MapLists<T>(T channelProperties, ChannelCalculationResult channel, ListCalculationResult lists, Func<T, string> getter, IDictionaryAttributeCollectionSource attributeSource, CancellationToken cancellationToken)
      where T : ListChannelBase
    {
      string channelId = getter(channelProperties);

      if (channelId == null || channelProperties.ListId == null || channelProperties.IsCustom)
      {
        // When no mapping applies, the original id is returned unchanged; a failed merge, however,
        // returns null.
        return Task.FromResult(channelId);
      }

      ListChannelCalculationResult listById = lists.ListFromListId(channelId);
      if (listById == null)
      {
        return Task.FromResult(channelId);
      }

      ListChannelCalculationResult listChannel = lists.ListFromListId(channelProperties.ListId);
      return MapListsMerge(channel, listChannel, listById, attributeSource, cancellationToken);
    }

    private static async Task<string> MapListsMerge(ChannelCalculationResult channel, ListChannelCalculationResult myList, ListChannelCalculationResult mergeList, IDictionaryAttributeCollectionSource attributeSource, CancellationToken cancellationToken)
    {
      try
      {
        (_, IReadOnlyList<int?[]> overlaps) = await ListMerger.Merge(new[] { myList.ListMeta, mergeList.ListMeta }, attributeSource, false, cancellationToken).ConfigureAwait(false);

        // First throws if the channel is not in myList, which is caught below and gives null.
        int indexOfChannelInMyLists = myList.ChannelIds.Select((id, i) => (id, i)).First(v => v.id == channel.Id).i;

        // Column 1 of the overlap row refers to the merge list, since it was passed second to
        // Merge.
        if (overlaps[indexOfChannelInMyLists][1] is { } correspondingId)
        {
          return mergeList.ChannelIds[correspondingId];
        }
      }
      catch
      {
        // If for some reason this fails no mapped id is returned.
      }

      return null;
    }

    /// <summary>
    /// Checking if lists can be merged.
    /// </summary>
    /// <param name="a">First list.</param>
    /// <param name="b">Second list.</param>
    /// <returns>True if lists can be merged.</returns>
    public static bool CanMergeLists(ReadOnlyListChannelCalculationResult a, ReadOnlyListChannelCalculationResult b)
    {
      // Two lists with no attribute key can merge only within the same family; otherwise a missing
      // key on one side is enough for them to merge.
      if (a.ListMeta.AttributeKey == null && b.ListMeta.AttributeKey == null)
      {
        return a.ListMeta.Family == b.ListMeta.Family;
      }
      else
      {
        return a.ListMeta.AttributeKey == null || b.ListMeta.AttributeKey == null || a.ListMeta.AttributeKey == b.ListMeta.AttributeKey;
      }
    }
    #endregion
  }
}
