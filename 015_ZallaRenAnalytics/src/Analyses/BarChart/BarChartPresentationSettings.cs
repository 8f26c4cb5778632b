/*
 * Holds a bar chart's property set alongside an IsCalculated flag, both plain auto-properties with
 * no logic of their own.
 */
using System.Windows;
using System.Windows.Markup;
using ZallaRen.Analytics.Analyses.CommonProperties;
using ZallaRen.Analytics.Document;
using ZallaRen.DataSeries;
using ZallaRen.Utilities;
namespace ZallaRen.Analytics.Analyses.BarChart
{
public class BarChartPresentationSettings
		{
		public bool IsCalculated
			{
			get;
			set;
			}
		public BarChartProperties Properties
			{
			get;
			set;
			}
		}
}
