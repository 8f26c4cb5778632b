using System;

namespace ZallaRen.WpfClient.Svg.Interactive;

/// <summary>
/// Record equality compares Dely, Duration and Enabled; ToString prints all three.
/// </summary>
public record TimeChartAnimation(
    // Delayed start and duration
    TimeSpan Dely,
    TimeSpan Duration,
    // Disabled when false.
    bool Enabled
) { }
