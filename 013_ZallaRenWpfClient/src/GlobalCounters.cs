/*
 * Process-wide counters of live document view models, read by the shell's diagnostics. The two
 * backing fields change only through Interlocked, so increments and decrements from different
 * threads are not lost. Each count depends on its view model calling Increment and Decrement in
 * pairs.
 */
using System.Threading;

namespace ZallaRen.WpfClient;

/// <summary>
/// Counts the live instances of the document view models, for the diagnostics menu of the shell.
/// </summary>
public static class GlobalCounters
{
    /// <summary>
    /// Plain int fields: a read through the properties is atomic, but it may be a moment behind a
    /// change made on another thread.
    /// </summary>
    private static int s_analyticsDocumentViewModelCount;
    private static int s_browseDocumentViewModelCount;

    public static int AnalyticsDocumentViewModelCount => s_analyticsDocumentViewModelCount;

    public static int BrowseDocumentViewModelCount => s_browseDocumentViewModelCount;

    public static int DocumentOleObjectCount { get; }

    public static int DocumentOleItemCount { get; }

    public static int BinderWindowViewModelCount { get; }

    public static int AnalyticsLinkDocumentViewModelCount { get; }

    /// <summary>
    /// An increment needs a matching decrement; a decrement without one leaves the count below the
    /// number of live instances, even below zero.
    /// </summary>
    public static void AnalyticsDocumentViewModelIncrement() => Interlocked.Increment(ref s_analyticsDocumentViewModelCount);

    public static void AnalyticsDocumentViewModelDecrement() => Interlocked.Decrement(ref s_analyticsDocumentViewModelCount);

    public static void BrowseDocumentViewModelIncrement() => Interlocked.Increment(ref s_browseDocumentViewModelCount);

    public static void BrowseDocumentViewModelDecrement() => Interlocked.Decrement(ref s_browseDocumentViewModelCount);
}
