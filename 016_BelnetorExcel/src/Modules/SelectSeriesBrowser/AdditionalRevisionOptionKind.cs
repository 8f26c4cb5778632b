namespace Belnetor.Excel.Modules.SelectSeriesBrowser
{
    /// <summary>
    /// Which revision an <see cref="AdditionalRevisionOption"/> stands for: the vintage setting, if
    /// available, or always the head revision.
    /// </summary>
    public enum AdditionalRevisionOptionKind
    {
        IndicatesVintageRevision,
        IndicatesHeadRevision,
    }
}
