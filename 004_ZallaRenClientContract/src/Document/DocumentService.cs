/*
 * Reads a document at an Mri path: one calculation result by analysis id, or presentations that
 * each name an analysis id.
 */
namespace ZallaRen.ClientContract.Document;

using System;
using System.Threading.Tasks;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common;

public interface IDocumentService
{
    Task<ReadOnlyCalculationResult> GetResult(Mri path, Guid analysisId);
    Task<Presentation[]> GetPresentations(Mri path);
}

public record Presentation(string Name, Guid AnalysisId, bool IsPrimaryPresentation);
