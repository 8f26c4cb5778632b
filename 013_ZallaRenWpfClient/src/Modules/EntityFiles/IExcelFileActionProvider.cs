/*
 * Supplies which ExcelFileAction to take for a file.
 */
namespace ZallaRen.WpfClient.Modules.EntityFiles {
	public interface IExcelFileActionProvider {
		ExcelFileAction GetAction();
	}
}
