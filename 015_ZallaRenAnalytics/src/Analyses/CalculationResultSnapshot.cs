/*
 * Pairs a success flag with analysis results keyed by Guid; both are fixed at construction.
 */
using System;
using System.Collections.Generic;

namespace ZallaRen.Analytics.Analyses;

public sealed class CalculationResultSnapshot
{
    public CalculationResultSnapshot(
        bool success,
        IReadOnlyDictionary<Guid, FullReadOnlyCalculationResult> results)
    {
        Success = success;
        Results = results;
    }

    public bool Success { get; }

    public IReadOnlyDictionary<Guid, FullReadOnlyCalculationResult> Results { get; }

    /// <summary>
    /// A single shared failure instance with an empty results dictionary.
    /// </summary>
    public static CalculationResultSnapshot Failed { get; } = new(
        success: false,
        results: new Dictionary<Guid, FullReadOnlyCalculationResult>());
}
