using System.Xml.Serialization;
using ZallaRen.Analytics.Analyses.BarChart;
using ZallaRen.Analytics.Analyses.CommonProperties;
using ZallaRen.Analytics.Document;

namespace ZallaRen.WpfClient.BarChart
{
}
