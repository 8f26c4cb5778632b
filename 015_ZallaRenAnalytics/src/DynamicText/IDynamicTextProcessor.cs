/*
 * Evaluates a dynamic text group tree against a root expression context and a calculation context,
 * asynchronously and cancellably, returning lists of title-value pairs keyed by string.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.DynamicText
{
    public interface IDynamicTextProcessor
    {
        Task<IDictionary<string, List<TitleValue>>> Process(IExpressionContext rootContext, 
            IDynamicTextGroup target, CalculationContext calculationContext, CancellationToken cancellationToken);
    }
}
