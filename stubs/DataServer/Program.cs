// Stand-in for the data server, which can't be had: it answers the requests that the client's
// communication layer (part 007, ZallaRen.Communication) sends, from the small data file data.json
// beside it (users, cache policies, and entities: series with observations, metadata and
// revisions, regions, concepts, lists). Start it with
//   dotnet run --project stubs/DataServer -- --urls http://127.0.0.1:5080
//
//   POST Login (user, password)  signs in a user of the data file; the session id comes back in
//                                the SessionId header and goes with every later request
//   GET  AccountLoginStatus?user=name  how the user signs in (QuanovelLogin: with the password of
//                                the data file; ThirdParty: through an account provider), as JSON
//   GET  AccountProvider?user=name     that provider, as JSON; not found for a password user
//   POST PasswordReset (user)    asks for a temporary password for a user of the data file (the
//                                mail that would carry it is only logged); not found for an
//                                unknown user, bad request for a user of an account provider
//   POST Logout                  ends the session
//   GET  CachePolicies           the cache policies, as JSON
//   GET  AccountRoles            the names of the user's roles (of the shared file
//                                /client/config/UserRoles.xml), as JSON
//   GET  UserAccountConfiguration  the user's web publishing limits, as JSON (none: nothing enabled)
//   GET  AddOnDatabases          the add-on datasets, as JSON; a package is active when the user owns it
//   GET  Entities?ids=a;b[&rev=1]  the entities, as XML; an unknown name gets an error result that
//                                says "Not found"
//   ClientsFile?a=get|put|del&path=/client/...  the user's files (put stores the request body, del
//                                removes the path and what lies under it); get falls back on the
//                                data file's shared files; an unknown path is not found.
//                                put&version=V stores a new version of an XML file that revises
//                                version V (empty: a new file), stamping its own tag into the
//                                root's Version attribute; another V is a conflict;
//                                list gives every file under the path, as XML, with the id that
//                                the file store gives each file; put as a form (file, title,
//                                comment, keywords, thumbnail, file_meta, resources,
//                                resource_references) keeps the metadata and a published asset's
//                                parts with the file, which list gives with each file (the
//                                thumbnail not with skip_thumbnails=1)
//   ClientsFile?a=get&id=I&get_resource_references=1  a published asset by its file's id: a JSON
//                                array of the asset and its resource references
//   ClientsFile?a=get_asset_resources&id=I&resource_ids=a,b  the asset's resources asked for, as
//                                a JSON array of one object by resource id (empty: none kept)
//   ClientsFile?a=get_metadata&ids=a,b  per id the file's path, title, comment, keywords,
//                                thumbnail (base64), file_meta, an asset's resources (as put) and
//                                resource references, and time of change, as XML
//   GET  EntityComments?ids=a;b  the comments on the entities, as XML; an unknown name gets an error
//   GET  GetEntityRestrictions?ids=a;b  the terms of use of the series (by their Source), as XML
//   GET  EntityLocations?ids=a;b  where the entities stand in the data file's browse tree: per
//                                entity its paths from a root to the nodes holding it, as XML; an
//                                unknown name gets an error
//   GET  TreeNodeLocations?ids=a;b  the path from a root to each node of the tree, as XML
//   GET  Tree?name=N             the database's navigation tree named N (the names the data file
//                                lists: browse, selectseries), as XML: the browse tree's nodes with
//                                their titles, each holding its series; another name is not found
//   GET  DocumentLabels[?path=P]  the labels that the data file suggests for documents, as JSON
//   POST PerformanceReport (JSON item and data)  records a measurement of the client (logged)
//   GET  GetRegionsForRegionKey?avi=C   the series of concept C with their regions, as JSON
//   GET  Search?q=words[&type=T][&freq=F][&disc=1][&attr=Name:v1,v2][&hasattr=Name][&noattr=Name][&notattr=Name:v1,v2][&max=N]  the entities that
//                                match, as XML, at most N (100); truncated="1" when there were more
//   POST PublishDocument (publishdocument XML)  publishes a document of the user's files (its
//                                path): the publication comes back with its id and web addresses;
//                                an unknown path gets an error element
//   GET  PublishedDocuments      the user's publications, as XML
//   GET  PublishedDocument?id=I  one publication, as XML; an unknown id gets an error element
//   POST DeletePublishedDocuments (delete XML of ids)  removes the user's publications
//   POST SupportRequest (JSON message, email)  records the user's message to support (logged)
//   GET  SupportRequests         the user's recorded messages to support, as JSON
//   InHouse?a=...                the in-house (central) database, each user's series kept in
//                                memory (InHouse.cs): getDatabases, getIHCategories,
//                                getTree&path=selectseries|database, getListOfEntities&path=
//                                database[/category] or &text=words, getEntities&ids=a;b[&ts=t1;t2],
//                                updateEntities&ids=a;b (POST, the series), delEntities&ids=a;b,
//                                move|copy&to=database[&overwrite=1]&from=a;b; as XML
//   GET  legal_consent?consent=C  whether the user has signed the consent (eula), from the data
//                                file's legalConsents, as JSON
//   POST utilities/getsearchcodesamples, POST Contribute  two other servers' requests, without a
//                                session: search code samples and Excel contributions (Utilities.cs)
using System.Collections.Concurrent;
using System.Text.Json;
using System.Xml.Linq;
using DataServer;

var builder = WebApplication.CreateBuilder(args);
var app = builder.Build();
var data = DataFile.Load(Path.Combine(AppContext.BaseDirectory, "data.json"));
var sessions = new ConcurrentDictionary<string, DataUser>();
var files = new ConcurrentDictionary<(string User, string Path), (byte[] Content, string ContentType, DateTimeOffset LastModified)>();
var fileParts = new ConcurrentDictionary<(string User, string Path), FileParts>();
var publications = new ConcurrentDictionary<(string User, string Id), XElement>();
var supportRequests = new ConcurrentQueue<(string User, SupportRequest Request)>();

// Every request but those that come before sign-in and those of the other servers goes under a
// live session.
string[] beforeSignIn = ["/Login", "/AccountLoginStatus", "/AccountProvider", "/PasswordReset", .. Utilities.WithoutSession];
app.Use(async (context, next) =>
{
    if (beforeSignIn.Any(path => context.Request.Path.Equals(path, StringComparison.OrdinalIgnoreCase)))
    {
        await next(context);
        return;
    }
    string? sessionId = context.Request.Headers["SessionId"];
    if (sessionId == null || !sessions.TryGetValue(sessionId, out var user))
    {
        context.Response.StatusCode = StatusCodes.Status401Unauthorized;
        await context.Response.WriteAsync("Not signed in, or the session has ended.");
        return;
    }
    context.Items["user"] = user;
    await next(context);
});

app.MapPost("/Login", async (HttpContext context) =>
{
    var form = await context.Request.ReadFormAsync();
    var user = data.FindUser(form["user"]);
    if (user == null || user.Password == null || user.Password != form["password"])
    {
        return Results.Text("Unknown user or wrong password.", statusCode: StatusCodes.Status401Unauthorized);
    }
    var sessionId = Guid.NewGuid().ToString("N");
    sessions[sessionId] = user;
    context.Response.Headers["SessionId"] = sessionId;
    return Results.Text("Signed in as " + user.DisplayName);
});

app.MapPost("/PasswordReset", async (HttpContext context) =>
{
    string name = (await new StreamReader(context.Request.Body).ReadToEndAsync()).Trim();
    var user = data.FindUser(name);
    if (user == null)
    {
        return Results.Text("Unknown user " + name, statusCode: StatusCodes.Status404NotFound);
    }
    if (user.Password == null)
    {
        return Results.Text(user.Name + " signs in through an account provider and has no password.", statusCode: StatusCodes.Status400BadRequest);
    }
    app.Logger.LogInformation("A temporary password for {User} would be mailed now.", user.Name);
    return Results.Text("A temporary password has been sent to " + user.DisplayName);
});

app.MapPost("/Logout", (HttpContext context) =>
{
    sessions.TryRemove(context.Request.Headers["SessionId"].ToString(), out _);
    return Results.Text("Signed out");
});

app.MapGet("/CachePolicies", () => Results.Json(data.CachePolicies));

app.MapGet("/AccountRoles", (HttpContext context) => Results.Json(((DataUser)context.Items["user"]!).Roles ?? []));

app.MapGet("/UserAccountConfiguration", (HttpContext context) =>
    Results.Json(((DataUser)context.Items["user"]!).AccountConfiguration ?? new DataAccountConfiguration(0, 0, false)));

// The add-on datasets, each package Active when the signed-in user owns it.
app.MapGet("/AddOnDatabases", (HttpContext context) =>
{
    var user = (DataUser)context.Items["user"]!;
    return Results.Json(new
    {
        Classifications = (data.AddOns ?? []).Select(c => new
        {
            c.Id, c.Name, c.Header, c.Position,
            Items = c.Items.Select(g => new
            {
                g.Id, g.Name, g.Header, g.Position, g.Info,
                Items = g.Items.Select(p => new { p.Id, p.Name, Active = user.Packages?.Contains(p.Id) == true })
            })
        })
    });
});

app.MapGet("/AccountLoginStatus", (string? user) =>
{
    var found = data.FindUser(user);
    return found == null
        ? Results.Text("Unknown user " + user, statusCode: StatusCodes.Status404NotFound)
        : Results.Json(new { info = found.LoginType, description = found.DisplayName });
});

app.MapGet("/AccountProvider", (string? user) =>
{
    var provider = data.FindUser(user)?.Provider;
    return provider == null
        ? Results.Text("No account provider for " + user, statusCode: StatusCodes.Status404NotFound)
        : Results.Json(provider);
});

app.MapGet("/Entities", (string? ids, string? rev) =>
{
    if (string.IsNullOrEmpty(ids))
    {
        return Results.Text("No ids asked for.", statusCode: StatusCodes.Status400BadRequest);
    }
    var results = new XElement("results");
    foreach (var id in ids.Split(';').Select(Uri.UnescapeDataString))
    {
        results.Add(data.Find(id) is { } entity
            ? entity.ToXml(includeObservations: true, includeRevisions: rev == "1")
            : new XElement("result", new XAttribute("identifier", id), new XAttribute("type", "Error"), new XElement("entity", "Not found")));
    }
    return Results.Text(results.ToString(SaveOptions.DisableFormatting), "text/xml");
});

app.Map("/ClientsFile", async (HttpContext context, string? a, string? path, string? id, string? ids) =>
{
    var user = ((DataUser)context.Items["user"]!).Name;
    if (a == "get_metadata")
    {
        return FileParts.Metadata(fileParts, user, ids, file => files.TryGetValue(file, out var stored) ? stored.LastModified : null);
    }
    // The published assets' requests name a file by the id that the file store gave it.
    if (id != null && (path = FileParts.PathOf(fileParts, user, id)) == null)
    {
        return Results.Text("No file with id " + id, statusCode: StatusCodes.Status404NotFound);
    }
    if (string.IsNullOrEmpty(path))
    {
        return Results.Text("No path given.", statusCode: StatusCodes.Status400BadRequest);
    }
    // The client names a file with or without the leading '/'.
    path = "/" + path.TrimStart('/');
    switch (a)
    {
        case "get" when context.Request.Query["get_resource_references"] == "1" && files.TryGetValue((user, path), out var asset):
            return FileParts.Of(fileParts, user, path).AssetWithReferences(asset.Content);
        case "get_asset_resources":
            return files.ContainsKey((user, path))
                ? FileParts.Of(fileParts, user, path).Resources(context.Request.Query["resource_ids"])
                : Results.Text("No file " + path, statusCode: StatusCodes.Status404NotFound);
        case "get":
            if (files.TryGetValue((user, path), out var file))
            {
                context.Response.Headers.LastModified = file.LastModified.ToString("R");
                return Results.Bytes(file.Content, file.ContentType);
            }
            return data.Files != null && data.Files.TryGetValue(path, out var shared)
                ? Results.Text(shared, path.EndsWith(".xml", StringComparison.OrdinalIgnoreCase) ? "text/xml" : "application/json")
                : Results.Text("No file " + path, statusCode: StatusCodes.Status404NotFound);
        case "put" when context.Request.Query.ContainsKey("version"):
            // A new version of an XML file: refused unless it revises the one stored (an empty
            // version: none is stored yet); the server stamps the new version into its root.
            string? stored = files.TryGetValue((user, path), out var current)
                ? XDocument.Load(new MemoryStream(current.Content)).Root?.Attribute("Version")?.Value ?? string.Empty
                : string.Empty;
            if (stored != context.Request.Query["version"])
            {
                return Results.Text("The file " + path + " was changed meanwhile.", statusCode: StatusCodes.Status409Conflict);
            }
            var document = await XDocument.LoadAsync(context.Request.Body, LoadOptions.None, context.RequestAborted);
            var version = Guid.NewGuid().ToString("N");
            document.Root!.SetAttributeValue("Version", version);
            files[(user, path)] = (System.Text.Encoding.UTF8.GetBytes(document.ToString(SaveOptions.DisableFormatting)), "text/xml", DateTimeOffset.UtcNow);
            return Results.Text(new XElement("result", new XAttribute("version", version)).ToString(), "text/xml");
        case "put" when context.Request.HasFormContentType:
            // The content with its metadata and, for a published asset, its resources and
            // resource references.
            var form = await context.Request.ReadFormAsync(context.RequestAborted);
            using (var body = new MemoryStream())
            {
                await form.Files["file"]!.CopyToAsync(body, context.RequestAborted);
                files[(user, path)] = (body.ToArray(), form.Files["file"]!.ContentType ?? "application/octet-stream", DateTimeOffset.UtcNow);
            }
            FileParts.Of(fileParts, user, path).Take(form);
            return Results.Text("Stored " + path);
        case "put":
            using (var body = new MemoryStream())
            {
                await context.Request.Body.CopyToAsync(body);
                files[(user, path)] = (body.ToArray(), context.Request.ContentType ?? "application/octet-stream", DateTimeOffset.UtcNow);
            }
            return Results.Text("Stored " + path);
        case "del":
            var removed = files.Keys.Where(k => k.User == user && (k.Path == path || k.Path.StartsWith(path.TrimEnd('/') + "/", StringComparison.Ordinal))).ToList();
            removed.ForEach(k => files.TryRemove(k, out _));
            removed.ForEach(k => fileParts.TryRemove(k, out _));
            return removed.Count > 0 ? Results.Text("Removed " + path) : Results.Text("No file " + path, statusCode: StatusCodes.Status404NotFound);
        case "list":
            // Every file under the path (a directory ends in '/'; put of such a path makes an
            // empty directory), the user's own and the data file's shared ones.
            var prefix = path.TrimEnd('/') + "/";
            var listed = files.Where(f => f.Key.User == user && f.Key.Path.StartsWith(prefix, StringComparison.Ordinal))
                .Select(f => new XElement("item", new XAttribute("path", f.Key.Path), new XAttribute("modified", f.Value.LastModified.ToString("o")), new XAttribute("size", f.Value.Content.Length),
                    new XAttribute("id", FileParts.Of(fileParts, user, f.Key.Path).Id), FileParts.Of(fileParts, user, f.Key.Path).Metadata(context.Request.Query["skip_thumbnails"] != "1")))
                .Concat((data.Files ?? []).Where(f => f.Key.StartsWith(prefix, StringComparison.Ordinal) && !files.ContainsKey((user, f.Key)))
                    .Select(f => new XElement("item", new XAttribute("path", f.Key), new XAttribute("size", f.Value.Length), new XAttribute("id", FileParts.Of(fileParts, user, f.Key).Id))));
            return Results.Text(new XElement("items", listed).ToString(SaveOptions.DisableFormatting), "text/xml");
        default:
            return Results.Text("Unknown action " + a, statusCode: StatusCodes.Status400BadRequest);
    }
});

app.MapGet("/EntityComments", (string? ids) =>
{
    var comments = new XElement("comments");
    foreach (var id in (ids ?? string.Empty).Split(';', StringSplitOptions.RemoveEmptyEntries).Select(Uri.UnescapeDataString))
    {
        comments.Add(data.Find(id) is { } entity
            ? new XElement("entity", new XAttribute("name", id), (entity.Comments ?? []).Select(c => new XElement("comment", c)))
            : new XElement("entity", new XAttribute("name", id), new XAttribute("error", "Not found: " + id)));
    }
    return Results.Text(comments.ToString(SaveOptions.DisableFormatting), "text/xml");
});

app.MapGet("/GetEntityRestrictions", (string? ids) =>
{
    // Per series the terms of its source; the summary allows what every series allows. The data
    // file has no rules that hold for every entity, so universal=1 changes nothing here.
    var entities = new XElement("entities");
    var terms = new List<DataTerms?>();
    foreach (var id in (ids ?? string.Empty).Split(';', StringSplitOptions.RemoveEmptyEntries).Select(Uri.UnescapeDataString))
    {
        var entity = data.Find(id);
        var term = entity?.Values("Source").Select(source => data.Terms?.FirstOrDefault(t => t.Source == source)).FirstOrDefault(t => t != null);
        terms.Add(term);
        var element = new XElement("entity", new XAttribute("requested_name", id), new XAttribute("accessible", entity != null));
        if (entity != null)
        {
            element.Add(new XAttribute("actual_primname", entity.Name));
        }
        if (term != null)
        {
            element.Add(new XAttribute("feedable", term.Feedable), new XAttribute("derivable", term.Derivable), new XAttribute("terms_conditions", term.Text));
        }
        entities.Add(element);
    }
    var summary = new XElement("summary",
        new XAttribute("feedable", terms.Count > 0 && terms.All(t => t?.Feedable == true)),
        new XAttribute("derivable", terms.Count > 0 && terms.All(t => t?.Derivable == true)),
        new XElement("terms_conditions_list", terms.OfType<DataTerms>().Select(t => t.Text).Distinct().Select(text => new XElement("terms_conditions", text))));
    return Results.Text(new XElement("restrictions", summary, entities).ToString(SaveOptions.DisableFormatting), "text/xml");
});

// Per name a location with its paths down the browse tree, each the descriptions of its nodes.
XElement Locations(string? ids, Func<string, List<List<DataTreeNode>>, (List<List<DataTreeNode>> Paths, string? Error)> find)
{
    var paths = data.TreePaths().ToList();
    var locations = new XElement("locations");
    foreach (var id in (ids ?? string.Empty).Split(';', StringSplitOptions.RemoveEmptyEntries).Select(Uri.UnescapeDataString))
    {
        var (found, error) = find(id, paths);
        locations.Add(new XElement("location", new XAttribute("name", id), error == null ? null : new XAttribute("error", error),
            found.Select(path => new XElement("path", path.Select(node => new XElement("node", node.Description))))));
    }
    return locations;
}

app.MapGet("/EntityLocations", (string? ids) => Results.Text(Locations(ids, (id, paths) => data.Find(id) == null
    ? ([], "Not found: " + id)
    : (paths.Where(path => path[^1].Entities?.Contains(id, StringComparer.OrdinalIgnoreCase) == true).ToList(), null)).ToString(SaveOptions.DisableFormatting), "text/xml"));

app.MapGet("/TreeNodeLocations", (string? ids) => Results.Text(Locations(ids, (id, paths) =>
    paths.Where(path => path[^1].Id == id).ToList() is { Count: > 0 } found ? (found, null) : ([], "No tree node " + id)).ToString(SaveOptions.DisableFormatting), "text/xml"));

app.MapGet("/DocumentLabels", () => Results.Json(data.DocumentLabels ?? []));

app.MapPost("/PerformanceReport", async (HttpContext context) =>
{
    var report = await JsonSerializer.DeserializeAsync<PerformanceReport>(context.Request.Body, JsonSerializerOptions.Web, context.RequestAborted);
    if (string.IsNullOrEmpty(report?.Item))
    {
        return Results.BadRequest("A performance report needs the item measured.");
    }
    app.Logger.LogInformation("Performance of {User}: {Item} {Data}", ((DataUser)context.Items["user"]!).Name, report.Item, JsonSerializer.Serialize(report.Data));
    return Results.NoContent();
});

app.MapGet("/GetRegionsForRegionKey", (string? avi) =>
{
    // The region key is the concept that series of several regions share.
    var series = data.Entities.Where(e => e.Type == "TimeSeries" && e.Values("Concept").Contains(avi, StringComparer.OrdinalIgnoreCase));
    return Results.Json(series.Select(e => new { region = e.Values("Region").ToList(), series_code = e.Name }));
});

app.MapGet("/Search", (HttpRequest request) =>
{
    var query = SearchQuery.Parse(request.Query);
    if (query.IsEmpty)
    {
        return Results.Text("The search has no words and no conditions.", statusCode: StatusCodes.Status400BadRequest);
    }
    // At most max (100 unless asked) entities; the answer says when there were more.
    int max = int.TryParse(request.Query["max"], out var asked) && asked > 0 ? asked : 100;
    var found = query.Run(data.Entities).Take(max + 1).ToList();
    var results = new XElement("results", found.Take(max).Select(e => e.ToXml(includeObservations: false, includeRevisions: false)));
    if (found.Count > max)
    {
        results.Add(new XAttribute("truncated", "1"));
    }
    return Results.Text(results.ToString(SaveOptions.DisableFormatting), "text/xml");
});

// Publications: the document is one of the user's files (or a shared one); the server gives it an
// id and the addresses where it is seen.
app.MapPost("/PublishDocument", async (HttpContext context) =>
{
    var user = ((DataUser)context.Items["user"]!).Name;
    var publication = (await XDocument.LoadAsync(context.Request.Body, LoadOptions.None, context.RequestAborted)).Root!;
    var path = "/" + ((string?)publication.Element("path") ?? string.Empty).TrimStart('/');
    if (!files.ContainsKey((user, path)) && !(data.Files?.ContainsKey(path) ?? false))
    {
        return Results.Text(new XElement("publisheddocument", new XElement("error", "No file " + path)).ToString(), "text/xml");
    }
    var id = string.IsNullOrEmpty((string?)publication.Element("id")) ? Guid.NewGuid().ToString("N") : (string)publication.Element("id")!;
    var address = $"{context.Request.Scheme}://{context.Request.Host}/published/{id}";
    publication.Name = "publisheddocument";
    publication.SetElementValue("id", id);
    publication.SetElementValue("path", path);
    publication.SetElementValue("publishinguri", address);
    publication.SetElementValue("presentationuri", address + "." + ((string?)publication.Element("imageformat") ?? "png").ToLowerInvariant());
    publication.Elements("image").Remove();
    publication.Elements("svgimage").Remove();
    publications[(user, id)] = publication;
    return Results.Text(publication.ToString(SaveOptions.DisableFormatting), "text/xml");
});

app.MapGet("/PublishedDocuments", (HttpContext context) =>
{
    var user = ((DataUser)context.Items["user"]!).Name;
    var list = new XElement("publisheddocuments", publications.Where(p => p.Key.User == user).Select(p => p.Value));
    return Results.Text(list.ToString(SaveOptions.DisableFormatting), "text/xml");
});

app.MapGet("/PublishedDocument", (HttpContext context, string? id) =>
{
    var user = ((DataUser)context.Items["user"]!).Name;
    var found = publications.TryGetValue((user, id ?? string.Empty), out var publication)
        ? publication
        : new XElement("publisheddocument", new XElement("error", "No publication " + id));
    return Results.Text(found.ToString(SaveOptions.DisableFormatting), "text/xml");
});

app.MapPost("/DeletePublishedDocuments", async (HttpContext context) =>
{
    var user = ((DataUser)context.Items["user"]!).Name;
    var request = (await XDocument.LoadAsync(context.Request.Body, LoadOptions.None, context.RequestAborted)).Root!;
    var unknown = request.Elements("id").Select(e => e.Value).Where(id => !publications.TryRemove((user, id), out _)).ToList();
    var result = new XElement("result");
    if (unknown.Count > 0)
    {
        result.Add(new XElement("error", "No publication " + string.Join(", ", unknown)));
    }
    return Results.Text(result.ToString(), "text/xml");
});

// Messages to support: recorded with the user who sent them; support reads them from the log.
app.MapPost("/SupportRequest", async (HttpContext context) =>
{
    var user = ((DataUser)context.Items["user"]!).Name;
    var request = await JsonSerializer.DeserializeAsync<SupportRequest>(context.Request.Body, JsonSerializerOptions.Web, context.RequestAborted);
    if (request == null || string.IsNullOrWhiteSpace(request.Message))
    {
        return Results.BadRequest("A message to support needs a message.");
    }
    supportRequests.Enqueue((user, request));
    app.Logger.LogInformation("Support request from {User} ({Email}): {Message}", user, request.Email, request.Message);
    return Results.NoContent();
});

app.MapGet("/SupportRequests", (HttpContext context) =>
{
    var user = ((DataUser)context.Items["user"]!).Name;
    return Results.Json(supportRequests.Where(r => r.User == user).Select(r => r.Request).ToList());
});

app.MapGet("/Tree", (string? name) => Trees.Tree(data, name));

// The in-house database: each user's series in a store of their own (InHouse.cs).
var inHouseStores = new ConcurrentDictionary<string, InHouse.Store>(StringComparer.OrdinalIgnoreCase);
app.Map("/InHouse", async (HttpContext context, string? a) =>
{
    var user = (DataUser)context.Items["user"]!;
    var store = inHouseStores.GetOrAdd(user.Name, _ => new InHouse.Store(data.InHouse));
    var request = context.Request;
    // An update posts the series as the client's SeriesSerializer writes them, one for
    // each name.
    var updates = a == "updateEntities"
        ? (await XDocument.LoadAsync(request.Body, LoadOptions.None, context.RequestAborted)).Root!.Elements("series").ToList()
        : [];
    XElement answer;
    lock (store)
    {
        switch (a)
        {
            case "getDatabases":
                answer = new XElement("databases", store.Databases.Select(d => new XElement("database",
                    new XAttribute("id", d.Id), new XAttribute("name", d.Name), new XAttribute("description", d.Description), new XAttribute("read_only", d.ReadOnly))));
                break;
            case "getIHCategories":
                answer = new XElement("ihcategories", store.Categories().Select(c => new XElement("ihcategory", c)));
                break;
            case "getTree":
                var tree = store.Tree(request.Query["path"].ToString());
                if (tree == null)
                {
                    return Results.Text("No tree " + request.Query["path"], statusCode: StatusCodes.Status404NotFound);
                }
                answer = tree;
                break;
            case "getListOfEntities" when request.Query.ContainsKey("path"):
                var folder = store.Folder(request.Query["path"].ToString());
                if (folder == null)
                {
                    return Results.Text("No folder " + request.Query["path"], statusCode: StatusCodes.Status404NotFound);
                }
                answer = InHouse.Listing(folder);
                break;
            case "getListOfEntities":
                answer = InHouse.Listing(store.Search(request.Query["text"].ToString()));
                break;
            case "getEntities":
                answer = store.Entities(InHouse.RawList(request, "ids"), InHouse.RawList(request, "ts"));
                break;
            case "updateEntities":
                answer = new XElement("results", InHouse.RawList(request, "ids").Select((id, i) => new XElement("entity", new XAttribute("primname", id),
                    i < updates.Count ? store.Update(id, updates[i], user.Name) : "No series sent for " + id)));
                break;
            case "delEntities":
                answer = new XElement("results", InHouse.RawList(request, "ids").Select(id => new XElement("entity", new XAttribute("primname", id), store.Delete(id))));
                break;
            case "move":
            case "copy":
                answer = new XElement("results", InHouse.RawList(request, "from").Select(from =>
                    store.MoveOrCopy(from, request.Query["to"].ToString(), a == "copy", request.Query["overwrite"] == "1", user.Name)));
                break;
            default:
                return Results.Text("Unknown action " + a, statusCode: StatusCodes.Status400BadRequest);
        }
    }
    return Results.Text(answer.ToString(SaveOptions.DisableFormatting), "text/xml");
});

app.MapGet("/legal_consent", (HttpContext context, string? consent) => PublishedAssets.LegalConsent(data, (DataUser)context.Items["user"]!, consent));

app.MapUtilities(data);
app.Run();

record SupportRequest(string Message, string? Email);

record PerformanceReport(string Item, Dictionary<string, JsonElement>? Data);
