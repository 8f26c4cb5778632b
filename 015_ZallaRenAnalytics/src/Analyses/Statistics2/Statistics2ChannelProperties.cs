namespace ZallaRen.Analytics.Analyses.Statistics2
{
    /// <summary>
    /// Channel properties for the statistical analysis element.
    /// </summary>
    public class Statistics2ChannelProperties : ListChannelBase
    {
    }
}
