using ZallaRen.Settings2;

namespace ZallaRen.WpfClient.Modules.ExcelProvider
{
	/// <summary>
	/// The row and column letters of Excel's R1C1 references in the host's language, as the add-in
	/// last read them from Excel; the English letters until then.
	/// </summary>
	public sealed class InternationalExcelLetterSettings : SettingsBase, IInternationalExcelLetterSettings
	{
		[Setting("R")]
		public string InternationalRowLetter
		{
			get => GetValue<string>();
			set => SetValue(value);
		}

		[Setting("C")]
		public string InternationalColumnLetter
		{
			get => GetValue<string>();
			set => SetValue(value);
		}
	}
}
