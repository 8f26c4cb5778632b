// Stand-in for two other servers that can't be had, as routes of the data server stand-in:
//   POST utilities/getsearchcodesamples (JSON search request)  the web API that writes code samples
//                                for a search (the main application's "Generate search code
//                                samples"): per programming language, code that signs in to this
//                                server and sends its Search request for each filter, as JSON
//   POST Contribute (contribute XML)  the contribution server of the Excel function
//                                QuanoVelContribute: the contribution is kept when its contributor
//                                and password are a user's of the data file, and the answer is "OK";
//                                otherwise the answer says why not
// Neither request carries a session (the client sends them with its own HttpClient and requestor,
// and the contribution carries its own user and password), so both are answered without one.
using System.Collections.Concurrent;
using System.Text.Json;
using System.Xml.Linq;

namespace DataServer;

/// <summary>
/// A search as the web API takes it: whether discontinued series count, and the filters, of which an
/// entity matches any.
/// </summary>
public sealed record CodeSampleRequest(bool IncludeDiscontinued, List<CodeSampleFilter>? Filters);

/// <summary>
/// One filter: the entity types, the words of the text, per attribute the values of which one must
/// (must not) be there, and the attributes that must (must not) be there.
/// </summary>
public sealed record CodeSampleFilter(string[]? EntityTypes, Dictionary<string, JsonElement>? MustHaveValues, Dictionary<string, JsonElement>? MustNotHaveValues,
    string[]? MustHaveAttributes, string[]? MustNotHaveAttributes, string? Text);

public sealed record CodeSampleResponse(string ProgrammingLanguage, string CodeSample);

public static class Utilities
{
    private static readonly XNamespace ContributeNamespace = "http://schemas.garderen.eu/2009/contribute";

    /// <summary>
    /// The paths of the requests that come without a session.
    /// </summary>
    public static readonly string[] WithoutSession = ["/utilities/getsearchcodesamples", "/Contribute"];

    public static void MapUtilities(this WebApplication app, DataFile data)
    {
        var contributions = new ConcurrentQueue<(string User, XElement Items)>();

        app.MapPost("/utilities/getsearchcodesamples", async (HttpContext context) =>
        {
            var request = await JsonSerializer.DeserializeAsync<CodeSampleRequest>(context.Request.Body, JsonSerializerOptions.Web, context.RequestAborted);
            var server = $"{context.Request.Scheme}://{context.Request.Host}/";
            var searches = (request?.Filters ?? []).Select(f => SearchParameters(f, request!.IncludeDiscontinued)).ToList();
            return Results.Json(new[]
            {
                new CodeSampleResponse("HTTP", HttpSample(server, searches)),
                new CodeSampleResponse("curl", CurlSample(server, searches)),
                new CodeSampleResponse("Python", PythonSample(server, searches)),
            });
        });

        // The contribution reporter reads the text of the answer, whatever its status (an error
        // status would keep the text from it), and counts exactly "OK" as accepted.
        app.MapPost("/Contribute", async (HttpContext context) =>
        {
            var contribution = (await XDocument.LoadAsync(context.Request.Body, LoadOptions.None, context.RequestAborted)).Root!;
            var info = contribution.Element(ContributeNamespace + "ContributeInfo");
            var user = data.FindUser((string?)info?.Element(ContributeNamespace + "Contributor"));
            if (user == null || user.Password == null || user.Password != (string?)info!.Element(ContributeNamespace + "Password"))
            {
                return Results.Text("Unknown user or wrong password.");
            }
            var items = contribution.Element(ContributeNamespace + "Items") ?? new XElement(ContributeNamespace + "Items");
            contributions.Enqueue((user.Name, items));
            app.Logger.LogInformation("Contribution from {User}: {Values}", user.Name,
                string.Join(", ", items.Elements(ContributeNamespace + "Data").Select(d => $"{(string?)d.Element(ContributeNamespace + "Identifier")} = {(string?)d.Element(ContributeNamespace + "Value")}")));
            return Results.Text("OK");
        });
    }

    /// <summary>
    /// The parameters of the Search request that a filter makes (see SearchQuery).
    /// </summary>
    private static List<KeyValuePair<string, string?>> SearchParameters(CodeSampleFilter filter, bool includeDiscontinued)
    {
        static string Values(JsonElement value) =>
            string.Join(",", value.ValueKind == JsonValueKind.Array ? value.EnumerateArray().Select(v => v.ToString()) : [value.ToString()]);

        var parameters = new List<KeyValuePair<string, string?>>();
        if (!string.IsNullOrWhiteSpace(filter.Text))
        {
            parameters.Add(new("q", filter.Text.Trim()));
        }
        parameters.AddRange((filter.EntityTypes ?? []).Select(t => new KeyValuePair<string, string?>("type", t)));
        parameters.AddRange((filter.MustHaveValues ?? []).Select(a => new KeyValuePair<string, string?>("attr", a.Key + ":" + Values(a.Value))));
        parameters.AddRange((filter.MustNotHaveValues ?? []).Select(a => new KeyValuePair<string, string?>("notattr", a.Key + ":" + Values(a.Value))));
        parameters.AddRange((filter.MustHaveAttributes ?? []).Select(a => new KeyValuePair<string, string?>("hasattr", a)));
        parameters.AddRange((filter.MustNotHaveAttributes ?? []).Select(a => new KeyValuePair<string, string?>("noattr", a)));
        if (includeDiscontinued)
        {
            parameters.Add(new("disc", "1"));
        }
        return parameters;
    }

    private static string SearchPath(List<KeyValuePair<string, string?>> parameters) => "Search" + QueryString.Create(parameters);

    private static string HttpSample(string server, List<List<KeyValuePair<string, string?>>> searches) =>
        $"POST {server}Login\nContent-Type: application/x-www-form-urlencoded\n\nuser=USER&password=PASSWORD\n"
        + string.Concat(searches.Select(s => $"\nGET {server}{SearchPath(s)}\nSessionId: (the SessionId header of the answer to Login)\n"));

    private static string CurlSample(string server, List<List<KeyValuePair<string, string?>>> searches) =>
        $"SESSION=$(curl -s -D - -o /dev/null --data-urlencode \"user=USER\" --data-urlencode \"password=PASSWORD\" \"{server}Login\" | sed -n 's/^SessionId: *//ip' | tr -d '\\r')\n"
        + string.Concat(searches.Select(s => $"curl -s -H \"SessionId: $SESSION\" \"{server}{SearchPath(s)}\"\n"));

    private static string PythonSample(string server, List<List<KeyValuePair<string, string?>>> searches) =>
        $"import requests\n\nserver = {JsonSerializer.Serialize(server)}\n"
        + "session = requests.post(server + \"Login\", data={\"user\": \"USER\", \"password\": \"PASSWORD\"}).headers[\"SessionId\"]\n"
        + string.Concat(searches.Select(s => "results = requests.get(server + \"Search\", params=["
            + string.Join(", ", s.Select(p => $"({JsonSerializer.Serialize(p.Key)}, {JsonSerializer.Serialize(p.Value)})"))
            + "], headers={\"SessionId\": session}).text\nprint(results)\n"));
}
