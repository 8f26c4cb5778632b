namespace ZallaRen.AnalyticsProperties.PublishedAssets
{
    using System.Collections.Generic;
    using System.Text.Json.Serialization;

    /// <summary>
    /// This is the lightweight response object that is returned from a request for chart definitions.
    /// </summary>
    /// <param name="References">The list of resource references.</param>
    public record ResourceReferencesDto([property: JsonPropertyName("resource_references")] List<string> References);
}
