/*
 * Exposes a sequence of command bars through a single read-only property.
 */
using ZallaRen.WpfClient.Infrastructure;
using System.Collections.Generic;

namespace ZallaRen.WpfClient.BarChart
{
    public interface ISelectionInformation
    {
        IEnumerable<ICommandBar> CommandBars { get; }
    }
}
