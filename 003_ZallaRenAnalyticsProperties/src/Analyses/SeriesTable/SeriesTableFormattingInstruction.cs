using System;
using System.Collections.Generic;

namespace ZallaRen.AnalyticsProperties.Analyses.SeriesTable
{
    /// <summary>
    /// The instance is immutable once built: every property is get-only and set only in the
    /// constructor.
    /// </summary>
    public class SeriesTableFormattingInstruction : IInternalSettings
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SeriesTableFormattingInstruction"/> class.
        /// </summary>
        /// <param name="suggestedStartIndex">Suggested start index.</param>
        /// <param name="suggestedEndIndex">Suggested end index.</param>
        /// <param name="titleResult">The title result.</param>
        /// <param name="seriesFormats">The series formats.</param>
        public SeriesTableFormattingInstruction(SeriesTitleGeneratorResult titleResult, int? suggestedStartIndex, int? suggestedEndIndex, IReadOnlyCollection<SingleSeriesTableFormatSuggestion> seriesFormats)
        {
            // A title result is required, so TitleResult is never null; the start and end indices
            // and SeriesFormats are stored as given, and may be null.
            this.TitleResult = titleResult ?? throw new ArgumentNullException(nameof(titleResult));
            // A null index means no suggested bound on that side of the display range; the two
            // indices are not checked against each other or against the table length.
            this.SuggestedStartIndex = suggestedStartIndex;
            this.SuggestedEndIndex = suggestedEndIndex;
            // The collection reference is stored without copying, so the instance sees any later
            // changes the caller makes to a mutable collection passed in here.
            this.SeriesFormats = seriesFormats;
        }

        /// <summary>
        /// Gets suggested start index, if user decides to diplay only a given range points from a table.
        /// </summary>
        public int? SuggestedStartIndex { get; }

        /// <summary>
        /// Gets suggested end index, if user decides to diplay only a given range points from a table.
        /// </summary>
        public int? SuggestedEndIndex { get; }

        /// <summary>
        /// Gets the generated series titles.
        /// </summary>
        public SeriesTitleGeneratorResult TitleResult { get; }

        /// <summary>
        /// Gets the series formatting instructions.
        /// </summary>
        public IReadOnlyCollection<SingleSeriesTableFormatSuggestion> SeriesFormats { get; }

        /// <summary>
        /// Holds the generated series titles.
        /// </summary>
        /// <param name="CommonTitle">The title common to all series.</param>
        /// <param name="UniqueTitles">The titles unique to each series.</param>
        public record SeriesTitleGeneratorResult(string CommonTitle, IList<string> UniqueTitles);
    }

    /// <summary>
    /// Instructs how a single series in a given table should be formatted.
    /// </summary>
    public sealed class SingleSeriesTableFormatSuggestion
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SingleSeriesTableFormatSuggestion"/> class.
        /// </summary>
        /// <param name="channelId">The channel id.</param>
        /// <param name="automaticDecimalPlaces">The automatic decimal places.</param>
        /// <param name="automaticScale">The automatic scale.</param>
        public SingleSeriesTableFormatSuggestion(string channelId, int automaticDecimalPlaces, int automaticScale)
        {
            // A null channel id is rejected, so ChannelId is never null; an empty string is still
            // accepted.
            ChannelId = channelId ?? throw new ArgumentNullException(nameof(channelId));
            // Decimal places and scale are stored without range checks, so zero or negative values
            // pass through unchanged.
            AutomaticDecimalPlaces = automaticDecimalPlaces;
            AutomaticScale = automaticScale;
        }

        /// <summary>
        /// Gets the channel id.
        /// </summary>
        public string ChannelId { get; }

        /// <summary>
        /// Gets the automatic decimal places.
        /// </summary>
        public int AutomaticDecimalPlaces { get; }

        /// <summary>
        /// Gets the automatic scale.
        /// </summary>
        public int AutomaticScale { get; }
    }
}
