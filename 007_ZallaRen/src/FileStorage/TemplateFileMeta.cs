namespace ZallaRen.FileStorage
{
    /// <summary>
    /// The metadata of a template file: the group it is listed under and its name.
    /// </summary>
    public sealed record TemplateFileMeta(string Group, string Name);
}
