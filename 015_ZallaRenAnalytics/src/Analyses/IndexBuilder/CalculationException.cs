using System;

namespace ZallaRen.Analytics.Analyses.IndexBuilder;

/// <summary>
/// Thrown by an index calculator when the index can't be calculated; the message is shown as the
/// output channel's error.
/// </summary>
public sealed class CalculationException : Exception
{
    public CalculationException(string message)
        : base(message)
    {
    }
}
