/*
 * Lets an element export its style as StyleData, test StyleData with CanApply, and apply it.
 */
using ZallaRen.WpfClient.Metadata.Style.Chart;

namespace ZallaRen.WpfClient.ChartCommon;

public interface IStyledElement
{
	bool CanApply(StyleData data);
	void Apply(StyleData data);
	StyleData CreateStyleData();
}
