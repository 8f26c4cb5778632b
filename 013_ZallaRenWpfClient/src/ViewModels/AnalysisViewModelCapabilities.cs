using System;

namespace ZallaRen.WpfClient.ViewModels
{
    /// <summary>
    /// Bit flags, so values combine; None is zero and each member takes its own bit.
    /// </summary>
    [Flags]
    public enum AnalysisViewModelCapabilities
    {
        None = 0,
        StyleSheet = 1 << 0,
        EditExpression = 1 << 1,
        Ruler = 1 << 2,
        CopySpecialWidth = 1 << 3,
        CanShowAnnotations = 1 << 4,
        CopyrightSettings = 1 << 5,
    }
}
