/*
 * Pairs a check with a reset action for each of two kinds of suppressed series warnings:
 * discontinued and alternative.
 */
using ZallaRen.Common.Entities;
using System.Diagnostics.CodeAnalysis;

namespace Belnetor.MainApp.Modules.AnalyticsActivity;

public interface IEditableDocumentProperties
{
    bool CanResetSuppressedDiscontinuedSeriesWarnings();
    void ResetSuppressedDiscontinuedSeriesWarnings();
    
    bool CanResetSuppressedAlternativeSeriesWarnings();
    void ResetSuppressedAlternativeSeriesWarnings();
}
