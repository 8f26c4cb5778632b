// Stand-in for the data server: the legal consents that a user has signed (legal_consent, from the
// data file's "legalConsents"), and what the file store keeps with a user's file beside its
// content (ClientsFile in Program.cs): the id that it gave the file, the metadata that a put sent
// with it and, for a published asset, its resources and resource references.
using System.Collections.Concurrent;
using System.Text;
using System.Text.Json;
using System.Xml.Linq;

namespace DataServer;

public sealed partial record DataFile
{
    /// <summary>
    /// Per user name the legal consents that the user has signed ("eula": the end user licence
    /// agreement of publishing).
    /// </summary>
    public Dictionary<string, List<string>>? LegalConsents { get; init; }
}

public static class PublishedAssets
{
    /// <summary>
    /// GET legal_consent?consent=C: whether the signed-in user has signed the consent, as JSON.
    /// </summary>
    public static IResult LegalConsent(DataFile data, DataUser user, string? consent)
    {
        var signed = data.LegalConsents?.FirstOrDefault(c => c.Key.Equals(user.Name, StringComparison.OrdinalIgnoreCase)).Value;
        return Results.Json(new { signed = signed?.Contains(consent ?? string.Empty, StringComparer.OrdinalIgnoreCase) == true });
    }
}

/// <summary>
/// What the file store keeps with a user's file beside its content: the id that it gave the file
/// (when the file was first put with metadata or listed; a shared file of the data file gets one
/// per user when listed), the metadata that a put sent
/// as form fields (title, comment, keywords, the thumbnail in base64, and file_meta: the JSON of the
/// template's, list's or macro's own part, kept as sent) and, for a published asset,
/// its resources (each the base64 text that the client's ReadResource takes, by resource id) and
/// the ids of the resources that it refers to.
/// </summary>
public sealed class FileParts(string id)
{
    private readonly ConcurrentDictionary<string, string> m_resources = new();

    public string Id { get; } = id;

    public string? Title { get; private set; }

    public string? Comment { get; private set; }

    public string[] Keywords { get; private set; } = [];

    public string? Thumbnail { get; private set; }

    public string? FileMeta { get; private set; }

    public List<string>? ResourceReferences { get; private set; }

    /// <summary>
    /// The parts of the user's file at the path; a file that has none yet gets a new id.
    /// </summary>
    public static FileParts Of(ConcurrentDictionary<(string User, string Path), FileParts> parts, string user, string path) =>
        parts.GetOrAdd((user, path), _ => new FileParts(Guid.NewGuid().ToString("N")));

    /// <summary>
    /// The path of the user's file that has the id; null when none has.
    /// </summary>
    public static string? PathOf(ConcurrentDictionary<(string User, string Path), FileParts> parts, string user, string id) =>
        parts.FirstOrDefault(p => p.Key.User == user && p.Value.Id == id).Key.Path;

    /// <summary>
    /// get_metadata&amp;ids=a,b: per id the entry of the user's file that has it (an entry with an
    /// error attribute for an unknown id), as XML.
    /// </summary>
    public static IResult Metadata(ConcurrentDictionary<(string User, string Path), FileParts> parts, string user, string? ids, Func<(string User, string Path), DateTimeOffset?> modified)
    {
        var result = new XElement("result");
        foreach (var id in (ids ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries))
        {
            var path = PathOf(parts, user, id);
            result.Add(path == null
                ? new XElement("entry", new XAttribute("error", "No file with id " + id), new XElement("id", id))
                : parts[(user, path)].ToXml(path, modified((user, path))));
        }
        return Results.Text(result.ToString(SaveOptions.DisableFormatting), "text/xml");
    }

    /// <summary>
    /// Takes the metadata of a put's form; its resources (one base64 text of a JSON object of the
    /// resources by id) join those kept, and its resource references replace the list kept: the
    /// resources that it no longer names go.
    /// </summary>
    public void Take(IFormCollection form)
    {
        Title = form["title"];
        Comment = form["comment"];
        Keywords = form["keywords"].Select(k => k!).ToArray();
        Thumbnail = string.IsNullOrEmpty(form["thumbnail"]) ? null : form["thumbnail"].ToString();
        FileMeta = string.IsNullOrEmpty(form["file_meta"]) ? null : form["file_meta"].ToString();
        if (!string.IsNullOrEmpty(form["resources"]))
        {
            var resources = JsonSerializer.Deserialize<Dictionary<string, string>>(Encoding.UTF8.GetString(Convert.FromBase64String(form["resources"]!)))!;
            foreach (var (resourceId, resource) in resources)
            {
                m_resources[resourceId] = resource;
            }
        }
        if (form.ContainsKey("resource_references"))
        {
            ResourceReferences = form["resource_references"].ToString().Split(',', StringSplitOptions.RemoveEmptyEntries).ToList();
            foreach (var unreferenced in m_resources.Keys.Except(ResourceReferences).ToList())
            {
                m_resources.TryRemove(unreferenced, out _);
            }
        }
    }

    /// <summary>
    /// The resources asked for (ids separated by ','), as a JSON array holding one object of them
    /// by id; an empty array when none of them is kept.
    /// </summary>
    public IResult Resources(string? resourceIds)
    {
        var found = (resourceIds ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries)
            .Where(m_resources.ContainsKey).Distinct().ToDictionary(r => r, r => m_resources[r]);
        return Results.Json(found.Count == 0 ? Array.Empty<object>() : new object[] { found });
    }

    /// <summary>
    /// The asset (the file's JSON content) and the ids of the resources that it refers to, as a
    /// JSON array.
    /// </summary>
    public IResult AssetWithReferences(byte[] content) =>
        Results.Text("[" + Encoding.UTF8.GetString(content) + "," + JsonSerializer.Serialize(new { resource_references = ResourceReferences }) + "]", "application/json");

    /// <summary>
    /// The file's entry of get_metadata: its id, path, metadata, an asset's resources (in the form
    /// that a put gives them) and resource references, and time of change.
    /// </summary>
    private XElement ToXml(string path, DateTimeOffset? modified) =>
        new("entry", new XElement("id", Id), new XElement("path", path), Metadata(true),
            m_resources.IsEmpty ? null : new XElement("resources", Convert.ToBase64String(JsonSerializer.SerializeToUtf8Bytes(m_resources))),
            ResourceReferences == null ? null : new XElement("resource_references", string.Join(",", ResourceReferences)),
            modified == null ? null : new XElement("modified", modified.Value.ToString("o")));

    /// <summary>
    /// The metadata as elements of an entry (get_metadata) or of a list item: title, comment,
    /// keywords, the thumbnail (unless left out) and file_meta.
    /// </summary>
    public IEnumerable<XElement?> Metadata(bool withThumbnail) =>
    [
        Title == null ? null : new XElement("title", Title),
        Comment == null ? null : new XElement("comment", Comment),
        new XElement("keywords", Keywords.Select(k => new XElement("keyword", k))),
        Thumbnail == null || !withThumbnail ? null : new XElement("thumbnail", Thumbnail),
        FileMeta == null ? null : new XElement("file_meta", FileMeta),
    ];
}
