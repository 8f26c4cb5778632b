using System.Diagnostics.CodeAnalysis;

namespace ZallaRen.AnalyticsProperties.Analyses;

/// <summary>
/// Implements a variable restriction for <see cref="Statistics2.CalculationMethod"/> values.
/// </summary>
public sealed partial class StatisticsCalculationMethodRestriction : EnumRestriction<Statistics2.CalculationMethod> { }
