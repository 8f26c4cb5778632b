/*
 * Creates a calculation result from a template at an Mri path and a set of primary names; the call
 * is tagged InvokeAsync.
 */
namespace ZallaRen.ClientContract.Template;

using System.Collections.Generic;
using System.Threading.Tasks;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.ClientContract.Publish;
using ZallaRen.Common;

public interface ITemplateService
{
    [@InvocationType(InvokeUsingType.InvokeAsync)]
    Task<ReadOnlyCalculationResult> CreateFromTemplate(Mri templatePath, IEnumerable<string> primaryNames);
}
