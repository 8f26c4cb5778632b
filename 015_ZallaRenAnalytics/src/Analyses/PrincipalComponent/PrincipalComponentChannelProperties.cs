/*
 * Declares per-channel principal component properties, adding no members to those inherited from
 * ListChannelBase.
 */
using ZallaRen.Utilities;
using ZallaRen.Analytics.Document;

namespace ZallaRen.Analytics.Analyses.PrincipalComponent
{
    public class PrincipalComponentChannelProperties : ListChannelBase
    {
    }
}
