/*
 * Where selection state is kept; Static is the zero default.
 */
namespace ZallaRen.WpfClient.Controls.ColumnPicker;

public enum StateSelectionMode
{
	Static,
	LocalState,
	DocumentState
}
