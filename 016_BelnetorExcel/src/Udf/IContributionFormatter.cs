using System.Xml.Linq;

namespace Belnetor.Excel.Udf
{
    /// <summary>
    /// Builds the request that carries one contribution and the user's credentials.
    /// </summary>
    public interface IContributionFormatter
    {
        XElement Format(ContributeData contributeData, string userName, string password);
    }
}
