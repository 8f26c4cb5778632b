using ZallaRen.Utilities;
using ZallaRen.Forecast;
using Belnetor.Data;
using ZallaRen.Analytics.Document;
using ZallaRen.Data;

namespace ZallaRen.Analytics.Analyses.PrincipalComponent
{
    /// <summary>
    /// Adds nothing to ListChannelBase.
    /// </summary>
    public class PrincipalComponentChannelProperties : ListChannelBase
    {
    }
}
