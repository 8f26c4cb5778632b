using ZallaRen.Collections;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.IndexBuilder;

/// <summary>
/// Index builder calculator that always throws an exception tagged with the given message when trying to <see cref="Calculate"/>
/// </summary>
public sealed class ErrorIndexCalculator : IndexCalculator
{
    /// <summary>
    /// Initializes an instance of the <see cref="ErrorIndexCalculator"/> class.
    /// </summary>
    /// <param name="errorMessage">Error message.</param>
    public ErrorIndexCalculator(string errorMessage)
        : base(null)
    {
        // There are no properties, so only CalculateRange and Calculate are meaningful.
        m_errorMessage = errorMessage;
    }

    /// <summary>
    /// Error message.
    /// </summary>
    private readonly string m_errorMessage;

    /// <inheritdoc />
    public override string AnalysisLegendDescription => string.Empty;

    /// <inheritdoc />
    public override bool UsesWeightSeries => false;

    /// <inheritdoc />
    public override Pair<int, int> CalculateRange(SeriesCalendar calendar, bool startShortest, bool endShortest)
    {
        // The empty range lets range calculation succeed, so the error surfaces only in Calculate.
        return Pair.Create(calendar.StartIndex, calendar.StartIndex);
    }

    /// <inheritdoc />
    public override void Calculate(SeriesCalendar calendar, int startIndex, int endIndex, ICalculationCoordinator coordinator)
    {
        // Every call throws with the stored message.
        throw new CalculationException(m_errorMessage);
    }
}
