/*
 * Gives every new model a fresh channel id and an empty nested Series list, which the generated
 * code loads and applies.
 */
using ZallaRen.AnalyticsProperties;

namespace ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent;

public sealed partial class PrincipalComponentModel : ChannelIdPropertiesBase
{
    public PrincipalComponentModel()
    {
        ChannelId = Manuscript.CreateChannelId();
    }

    [ManuscriptNestedProperty]
    public PrincipalComponentInputSeriesDefinitions Series { get; set; } = new PrincipalComponentInputSeriesDefinitions();
}
