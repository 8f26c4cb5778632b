/*
 * Choice between square and fixed-column layout; Square is the zero default.
 */
namespace ZallaRen.WpfClient.Controls;

public enum LayoutMode
{
	Square,
	FixedColumns
}
