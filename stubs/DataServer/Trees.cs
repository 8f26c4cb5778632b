// Stand-in for the data server: the database's named navigation trees (GET Tree?name=N), which the
// client's default series provider shows in its browsers. Each name that the data file lists
// ("treeNames") gives the data file's browse tree, the one that EntityLocations and
// TreeNodeLocations walk, so a located path matches the titles the browser shows.
using System.Xml.Linq;

namespace DataServer;

public sealed partial record DataFile
{
    /// <summary>
    /// The names under which the browse tree is served.
    /// </summary>
    public List<string>? TreeNames { get; init; }
}

public static class Trees
{
    private static readonly XNamespace Namespace = "http://schemas.vendor.example/2009/navigation/tree";

    /// <summary>
    /// GET Tree?name=N: the tree as XML, a Node element per node (Id, Title: its description) with
    /// its child nodes, then a Node per series it holds (Title: the series' Description, EntityName,
    /// EntityType); a name that the data file does not list is not found.
    /// </summary>
    public static IResult Tree(DataFile data, string? name) => (data.TreeNames ?? []).Contains(name ?? string.Empty, StringComparer.OrdinalIgnoreCase)
        ? Results.Text(new XElement(Namespace + "Tree", (data.Tree ?? []).Select(node => ToXml(node, data))).ToString(SaveOptions.DisableFormatting), "text/xml")
        : Results.Text("No tree " + name, statusCode: StatusCodes.Status404NotFound);

    private static XElement ToXml(DataTreeNode node, DataFile data) =>
        new(Namespace + "Node", new XAttribute("Id", node.Id), new XAttribute("Title", node.Description),
            (node.Children ?? []).Select(child => ToXml(child, data)),
            (node.Entities ?? []).Select(data.Find).OfType<DataEntity>().Select(entity => new XElement(Namespace + "Node",
                new XAttribute("Id", node.Id + "/" + entity.Name), new XAttribute("Title", entity.Values("Description").FirstOrDefault() ?? entity.Name),
                new XAttribute("EntityName", entity.Name), new XAttribute("EntityType", entity.Type))));
}
