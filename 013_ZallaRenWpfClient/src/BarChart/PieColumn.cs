/*
 * Registers PieColumn as its own default style key, so WPF looks up a style for PieColumn instead
 * of the one for CalendarBarChartColumn.
 */
using System.Windows;
using System.Windows.Controls;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.Analytics.Analyses.CommonProperties;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.BarChart
{
  public class PieColumn : CalendarBarChartColumn
  {
    static PieColumn()
    {
      DefaultStyleKeyProperty.OverrideMetadata(typeof(PieColumn), new FrameworkPropertyMetadata(typeof(PieColumn)));
    }
  }
}
