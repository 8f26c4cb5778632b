/*
 * Stores the international row and column letters as strings.
 */
namespace ZallaRen.WpfClient.Modules.ExcelProvider {
	public interface IInternationalExcelLetterSettings {
		string InternationalRowLetter { get; set; }
		string InternationalColumnLetter { get; set; }
	}
}
