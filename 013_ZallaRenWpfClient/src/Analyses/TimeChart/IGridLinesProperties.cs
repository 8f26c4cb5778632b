/*
 * Groups major and minor grid line settings, each marked as a nested manuscript property.
 */
using ZallaRen.Analytics.Document;
using System.Xml.Serialization;

namespace ZallaRen.WpfClient.Analyses.TimeChart
{
    public interface IGridLinesProperties
    {
        [ManuscriptNestedProperty]
        MajorGridLinesProperties MajorGridLines {get;set;}

        [ManuscriptNestedProperty]
        MinorGridLinesProperties MinorGridLines {get;set;}
    }
}
