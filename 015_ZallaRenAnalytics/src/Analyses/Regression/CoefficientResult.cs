/*
 * Immutable record grouping a named coefficient's calculation result with its labels and
 * observations.
 */
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Enums;

namespace ZallaRen.Analytics.Analyses.Regression;

/// <summary>
/// Record equality compares the Labels array by reference, not by its contents.
/// </summary>
public sealed record CoefficientResult(string Name, ChannelCalculationResult Result, 
    string[] Labels, ObservationValueCollection Observations);
