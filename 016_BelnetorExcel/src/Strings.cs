namespace Belnetor.Excel
{
    /// <summary>
    /// The add-in's message texts (the plain form of its string resources).
    /// </summary>
    internal static class Strings
    {
        internal static string Report_CouldNotFindExcelSheetForFormatting => "Could not find the Excel sheet of the report to write it.";

        internal static string Report_NoRows => "The report has no rows.";
    }
}
