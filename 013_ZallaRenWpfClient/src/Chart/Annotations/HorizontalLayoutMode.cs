/*
 * Enumerates horizontal layout choices; LeftRight has value zero, so it is the default.
 */
namespace ZallaRen.WpfClient.Chart.Annotations;

public enum HorizontalLayoutMode
{
	LeftRight,
	Left,
	Center,
	Right
}
