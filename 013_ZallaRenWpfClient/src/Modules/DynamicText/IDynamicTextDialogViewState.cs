/*
 * Layout state of the dynamic text dialog's properties panel: its width and whether it is
 * collapsed.
 */
namespace ZallaRen.WpfClient.Modules.DynamicText {
	public interface IDynamicTextDialogViewState {
		double PropertiesWidth { get; set; }
		bool IsPropertiesCollapsed { get; set; }
	}
}
