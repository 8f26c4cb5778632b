// Stand-in for the data server: the data file it serves (data.json) and the XML form of its
// entities that the client's EntityData reads.
using System.Text.Json;
using System.Xml.Linq;

namespace DataServer;

/// <summary>
/// A user: QuanovelLogin users sign in with their password; ThirdParty users have none here and
/// sign in through their Provider.
/// </summary>
public sealed record DataUser(string Name, string? Password, string DisplayName, string LoginType, DataProvider? Provider, List<string>? Packages = null,
    List<string>? Roles = null, DataAccountConfiguration? AccountConfiguration = null);

/// <summary>
/// A user's web publishing limits; a user without one may not publish.
/// </summary>
public sealed record DataAccountConfiguration(int WebPublishMaxCountDynamic, int WebPublishMaxCountStatic, bool IsWebPublishEnabled);

/// <summary>
/// The add-on datasets on offer: classifications holding groups of packages.
/// </summary>
public sealed record DataAddOnClassification(string Id, string Name, string Header, int Position, List<DataAddOnGroup> Items);

public sealed record DataAddOnGroup(string Id, string Name, string Header, int Position, string? Info, List<DataAddOnPackage> Items);

public sealed record DataAddOnPackage(string Id, string Name);

public sealed record DataProvider(string Authority, string ClientId, string[] Scopes);

public sealed record DataCachePolicy(string Name, int MaxAgeMinutes);

public sealed record DataRevision(DateTime Time, Dictionary<string, double> Observations);

public sealed record DataEntity(string Name, string Type, DateTime? LastModified, string? LastModifiedBy,
    Dictionary<string, JsonElement> Meta, Dictionary<string, double>? Observations, List<DataRevision>? Revisions, List<string>? Comments = null)
{
    /// <summary>
    /// The values of a meta attribute: a string, or each string of an array.
    /// </summary>
    public IEnumerable<string> Values(string attribute)
    {
        if (!Meta.TryGetValue(attribute, out var value))
        {
            return [];
        }
        return value.ValueKind == JsonValueKind.Array ? value.EnumerateArray().Select(v => v.ToString()) : [value.ToString()];
    }

    public XElement ToXml(bool includeObservations, bool includeRevisions)
    {
        var result = new XElement("result", new XAttribute("identifier", Name), new XAttribute("type", Type));
        if (LastModified != null)
        {
            result.Add(new XAttribute("lastModified", LastModified.Value.ToUniversalTime()));
        }
        if (LastModifiedBy != null)
        {
            result.Add(new XAttribute("lastModifiedBy", LastModifiedBy));
        }
        // The meta attributes carry the entity's type as EntityType and its name as PrimName, as in
        // search results too.
        result.Add(new XElement("meta", new XElement("attr", new XAttribute("name", "EntityType"), Type),
            new XElement("attr", new XAttribute("name", "PrimName"), Name), Meta.Select(m => m.Value.ValueKind == JsonValueKind.Array
            ? new XElement("attr", new XAttribute("name", m.Key), Values(m.Key).Select(v => new XElement("value", v)))
            : new XElement("attr", new XAttribute("name", m.Key), m.Value.ToString()))));
        if (includeObservations && Observations != null)
        {
            result.Add(ToXml("observations", Observations));
        }
        if (includeRevisions && Revisions != null)
        {
            result.Add(new XElement("revisions", Revisions.Select(r => ToXml("revision", r.Observations).WithAttribute("time", r.Time.ToUniversalTime()))));
        }
        return result;
    }

    private static XElement ToXml(string name, Dictionary<string, double> observations)
    {
        return new XElement(name, observations.OrderBy(o => o.Key, StringComparer.Ordinal)
            .Select(o => new XElement("o", new XAttribute("d", o.Key), o.Value)));
    }
}

/// <summary>
/// The terms under which the series of a source may be used: passed on to other systems
/// (feedable), derived from (derivable).
/// </summary>
public sealed record DataTerms(string Source, bool Feedable, bool Derivable, string Text);

/// <summary>
/// A node of the browse tree: its children, or the entities that it holds.
/// </summary>
public sealed record DataTreeNode(string Id, string Description, List<DataTreeNode>? Children, List<string>? Entities);

public sealed partial record DataFile(List<DataUser> Users, List<DataCachePolicy> CachePolicies, List<DataEntity> Entities, Dictionary<string, string>? Files, List<DataTerms>? Terms, List<DataAddOnClassification>? AddOns = null,
    List<string>? DocumentLabels = null, List<DataTreeNode>? Tree = null)
{
    /// <summary>
    /// Each node of the browse tree with the nodes from its root down to it.
    /// </summary>
    public IEnumerable<List<DataTreeNode>> TreePaths() => Paths(Tree ?? [], []);

    private static IEnumerable<List<DataTreeNode>> Paths(List<DataTreeNode> nodes, List<DataTreeNode> above) =>
        nodes.SelectMany(node => Paths(node.Children ?? [], [.. above, node]).Prepend([.. above, node]));

    public static DataFile Load(string path)
    {
        using var stream = File.OpenRead(path);
        return JsonSerializer.Deserialize<DataFile>(stream, JsonSerializerOptions.Web)
            ?? throw new InvalidDataException("Empty data file " + path);
    }

    public DataUser? FindUser(string? name) => Users.FirstOrDefault(u => u.Name.Equals(name, StringComparison.OrdinalIgnoreCase));

    public DataEntity? Find(string name) => Entities.FirstOrDefault(e => e.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
}

internal static class XElementExtensions
{
    public static XElement WithAttribute(this XElement element, string name, object value)
    {
        element.Add(new XAttribute(name, value));
        return element;
    }
}
