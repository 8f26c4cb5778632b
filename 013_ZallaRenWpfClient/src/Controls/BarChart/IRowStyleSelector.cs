/*
 * Picks a background brush and a border pen for a bar-chart row from its index.
 */
using System.Windows.Media;
using System.Windows.Media.Animation;


namespace ZallaRen.WpfClient.Controls.BarChart;

public interface IRowStyleSelector
{
	Brush GetBackgroundBrush(int rowIndex);
	Pen GetBorderPen(int rowIndex);
}
