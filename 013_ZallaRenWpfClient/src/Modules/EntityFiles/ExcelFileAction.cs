/*
 * Choices for a spreadsheet file: save and open, save only, or cancel.
 */
namespace ZallaRen.WpfClient.Modules.EntityFiles {
	public enum ExcelFileAction {
		SaveAndOpen,
		Save,
		Cancel,
	}
}
