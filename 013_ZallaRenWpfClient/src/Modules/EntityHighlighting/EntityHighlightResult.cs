namespace ZallaRen.WpfClient.Modules.EntityHighlighting
{
    /// <summary>
    /// One highlight of an entity: the kind of source that gave it and the text it shows.
    /// </summary>
    public sealed record EntityHighlightResult(HighlightProviderType ProviderType, string Description);
}
