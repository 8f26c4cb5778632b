using System.Collections.Generic;

namespace Belnetor.Excel.Udf
{
    /// <summary>
    /// The contribution servers, tried in this order.
    /// </summary>
    public interface IContributeConfiguration
    {
        IList<string> ServerList { get; }
    }
}
