namespace ZallaRen.Common.Entities
{
    /// <summary>
    /// One attribute of a title: the attribute name and its value (a string, a number, a date or a
    /// <see cref="ZallaRen.Common.Translations.TitleWithMetadata"/>). Two title values are equal when
    /// name and value are equal, so sets of them can be intersected and subtracted.
    /// </summary>
    public readonly record struct TitleValue(string Name, object? Value);
}
