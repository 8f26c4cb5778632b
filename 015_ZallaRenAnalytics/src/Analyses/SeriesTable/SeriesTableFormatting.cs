/*
 * Holds immutable formatting results for a series table: a title result, an optional suggested
 * start and end index, and one decimal-places and scale suggestion per channel. Both classes check
 * their reference arguments in the constructor, so a null title result or channel id throws
 * ArgumentNullException. After construction, callers see the formats only through
 * IReadOnlyCollection.
 */
using ZallaRen.Common.Collections;
using ZallaRen.Communication.Entity;

using System;
using System.Collections.Generic;

namespace ZallaRen.Analytics.Analyses.SeriesTable
{
  public sealed class SeriesTableFormattingInstruction
  {
    public SeriesTableFormattingInstruction( TitleGeneratorResult titleResult, int? suggestedStartIndex, int? suggestedEndIndex, ICollection<SingleSeriesTableFormatSuggestion> formats )
    {
      TitleResult = titleResult ?? throw new ArgumentNullException( nameof( titleResult ) );

      // Each index may be null on its own, and no ordering between start and end is checked.
      SuggestedStartIndex = suggestedStartIndex;
      SuggestedEndIndex = suggestedEndIndex;

      // Wrapping the formats keeps callers of SeriesFormats from adding or removing entries
      // through this property.
      SeriesFormats = new ReadOnlyCollection<SingleSeriesTableFormatSuggestion>( formats );
    }

    public int? SuggestedStartIndex { get; }
    public int? SuggestedEndIndex { get; }

    public TitleGeneratorResult TitleResult { get; }
    public IReadOnlyCollection<SingleSeriesTableFormatSuggestion> SeriesFormats { get; }
  }

  public sealed class SingleSeriesTableFormatSuggestion
  {
    public SingleSeriesTableFormatSuggestion( string channelId, int autoDecimals, int autoScale )
    {
      ChannelId = channelId ?? throw new ArgumentNullException( nameof( channelId ) );

      // Both numbers are stored as given; no range check is applied.
      AutomaticDecimalPlaces = autoDecimals;
      AutomaticScale = autoScale;
    }

    public string ChannelId { get; }
    public int AutomaticDecimalPlaces { get; }
    public int AutomaticScale { get; }
  }
}
