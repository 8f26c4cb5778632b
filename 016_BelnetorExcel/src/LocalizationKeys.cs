namespace Belnetor.Excel
{
    /// <summary>
    /// The add-in's warning texts (the plain form of its localized resources).
    /// </summary>
    internal static class LocalizationKeys
    {
        internal static string WarningLegacyTemplates => "The report uses legacy templates, which are no longer applied.";
    }
}
