// Stand-in for the data server: the in-house (central) database that part 015's
// Providers/CentralDatabase talks to, InHouse?a=... (the list is in Program.cs's header). Each
// user's in-house series are kept in memory, as the user's files are, starting from the data
// file's "inHouse" key: its databases (writable or read only), its in-house categories and its
// series (a name "database:series", meta attributes, observations by date). A series is sent in
// the form that the client's SeriesSerializer reads; a folder of a database's tree is an
// in-house category (IHCategory) of its series; the tree, the listings and the search come from
// what is stored.
using System.Collections.Concurrent;
using System.Globalization;
using System.Text.Json;
using System.Xml.Linq;

namespace DataServer;

public sealed partial record DataFile
{
    /// <summary>
    /// The in-house databases and the series that each user's store starts with.
    /// </summary>
    public DataInHouse? InHouse { get; init; }
}

public sealed record DataInHouse(List<DataInHouseDatabase> Databases, List<string> Categories, List<DataInHouseSeries> Series);

public sealed record DataInHouseDatabase(string Id, string Name, string Description, bool ReadOnly);

/// <summary>
/// An in-house series: its name is "database:series"; its meta attribute Frequency (Annual,
/// SemiAnnual, Quarterly or Monthly) gives its calendar, which starts at its first observation.
/// </summary>
public sealed record DataInHouseSeries(string Name, DateTime LastModified, string? LastModifiedBy, Dictionary<string, JsonElement> Meta, Dictionary<string, double> Observations);

public static class InHouse
{
    // Each reader takes its own namespace: NavigationTreeNestedNode the tree's Node,
    // NavigationTreeRefNode its NodeRef, CentralDatabaseSearchResultCollection a listing's meta;
    // SeriesCalendar reads the calendar of a series.
    private static readonly XNamespace NodeNamespace = "http://schemas.vendor.example/2009/navigation/tree";
    private static readonly XNamespace NodeRefNamespace = "http://schemas.garderen.eu/2009/navigation/tree";
    private static readonly XNamespace ListingNamespace = "http://schemas.vendor.example/2010/series";
    private static readonly XNamespace CalendarNamespace = "http://schemas.example/2010/seriescalendar";

    /// <summary>
    /// The name of the tree whose nodes are the databases.
    /// </summary>
    private const string RootTree = "selectseries";

    private const string Ok = "OK";

    /// <summary>
    /// The values of a query parameter that holds a list separated by ';', each unescaped on its
    /// own, so that an escaped ';' stays inside its name.
    /// </summary>
    public static string[] RawList(HttpRequest request, string key)
    {
        var raw = (request.QueryString.Value ?? string.Empty).TrimStart('?').Split('&')
            .FirstOrDefault(p => p.StartsWith(key + "=", StringComparison.Ordinal));
        return raw == null ? [] : raw[(key.Length + 1)..].Split(';').Select(Uri.UnescapeDataString).ToArray();
    }

    /// <summary>
    /// The series as entities of a search result, their meta attributes as the client's
    /// MetaAttributeSerializer reads them.
    /// </summary>
    public static XElement Listing(IEnumerable<Stored> series) =>
        new("query_result", series.Select(s => new XElement("entity", new XAttribute("primname", s.Name),
            new XElement(ListingNamespace + "MetaProperties", new XElement(ListingNamespace + "meta",
                (s.Series.Element("meta")?.Elements("attr") ?? []).Select(attr => new XElement(ListingNamespace + "attr",
                    new XAttribute(ListingNamespace + "name", (string)attr.Attribute("name")!),
                    attr.Elements("value").Select(v => new XElement(ListingNamespace + "value", v.Value)))))))));

    /// <summary>
    /// A stored series: the series element and when and by whom it was last written.
    /// </summary>
    public sealed record Stored(string Name, XElement Series, DateTime LastModified, string? LastModifiedBy)
    {
        public string Database => Name[..Name.IndexOf(':')];

        public string? Value(string attribute) =>
            Series.Element("meta")?.Elements("attr").FirstOrDefault(a => (string?)a.Attribute("name") == attribute)?.Element("value")?.Value;

        public string Title => Value("Description") ?? Name[(Name.IndexOf(':') + 1)..];
    }

    /// <summary>
    /// One user's in-house series, by name (case does not count). The caller locks it.
    /// </summary>
    public sealed class Store
    {
        private readonly Dictionary<string, Stored> m_series = new(StringComparer.OrdinalIgnoreCase);
        private readonly List<string> m_categories;

        public Store(DataInHouse? seed)
        {
            Databases = seed?.Databases ?? [];
            m_categories = seed?.Categories ?? [];
            foreach (var series in seed?.Series ?? [])
            {
                m_series[series.Name] = new Stored(series.Name, ToXml(series), series.LastModified, series.LastModifiedBy);
            }
        }

        public List<DataInHouseDatabase> Databases { get; }

        /// <summary>
        /// The data file's categories and those that the series carry.
        /// </summary>
        public IEnumerable<string> Categories() =>
            m_categories.Concat(m_series.Values.Select(s => s.Value("IHCategory")).OfType<string>()).Distinct(StringComparer.OrdinalIgnoreCase).Order(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The root tree holds a NodeRef for each database; a database's tree holds a Node for
        /// each of its categories, with that category's series, and its series without one.
        /// </summary>
        public XElement? Tree(string path)
        {
            if (path == RootTree)
            {
                return new XElement("Tree", Databases.Select(d => new XElement(NodeRefNamespace + "NodeRef",
                    new XAttribute("File", d.Name), new XAttribute("Title", d.Description), new XAttribute("Id", d.Name), new XAttribute("HasEntities", true))));
            }
            var database = Databases.FirstOrDefault(d => d.Name.Equals(path, StringComparison.OrdinalIgnoreCase));
            if (database == null)
            {
                return null;
            }
            var series = m_series.Values.Where(s => s.Database.Equals(database.Name, StringComparison.OrdinalIgnoreCase)).ToList();
            return new XElement("Tree",
                series.Where(s => s.Value("IHCategory") != null).GroupBy(s => s.Value("IHCategory")!, StringComparer.OrdinalIgnoreCase)
                    .Select(g => new XElement(NodeNamespace + "Node", new XAttribute("Title", g.Key), new XAttribute("Id", database.Name + "/" + g.Key),
                        new XAttribute("HasEntities", true), g.Select(Leaf))),
                series.Where(s => s.Value("IHCategory") == null).Select(Leaf));
        }

        private static XElement Leaf(Stored series) => new(NodeNamespace + "Node", new XAttribute("Title", series.Title), new XAttribute("Id", series.Name),
            new XAttribute("EntityName", "ih:mb:" + series.Name), new XAttribute("EntityType", "TimeSeries"));

        /// <summary>
        /// The series under a path: "database" or "database/category"; null for an unknown
        /// database.
        /// </summary>
        public IEnumerable<Stored>? Folder(string path)
        {
            var parts = path.Split('/', 2);
            if (!Databases.Any(d => d.Name.Equals(parts[0], StringComparison.OrdinalIgnoreCase)))
            {
                return null;
            }
            return m_series.Values.Where(s => s.Database.Equals(parts[0], StringComparison.OrdinalIgnoreCase)
                && (parts.Length == 1 || parts[1].Equals(s.Value("IHCategory"), StringComparison.OrdinalIgnoreCase))).OrderBy(s => s.Name).ToList();
        }

        /// <summary>
        /// The series whose name or title holds every word of the text.
        /// </summary>
        public IEnumerable<Stored> Search(string text)
        {
            var words = text.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            return m_series.Values.Where(s => words.Length > 0 && words.All(w => s.Name.Contains(w, StringComparison.OrdinalIgnoreCase) || s.Title.Contains(w, StringComparison.OrdinalIgnoreCase)))
                .OrderBy(s => s.Name).ToList();
        }

        /// <summary>
        /// A result for each name asked for (with or without "ih:mb:"): the series, or unchanged
        /// when it was not written after the time given for it (seconds since 1970), or an error.
        /// </summary>
        public XElement Entities(string[] ids, string[] times)
        {
            var results = new XElement("results");
            for (int i = 0; i < ids.Length; i++)
            {
                var result = new XElement("result", new XAttribute("identifier", ids[i]));
                if (!m_series.TryGetValue(Unprefixed(ids[i]), out var series))
                {
                    result.Add(new XAttribute("type", "Error"), new XElement("entity", "Not found"));
                }
                else if (i < times.Length && long.TryParse(times[i], out var since) && new DateTimeOffset(series.LastModified).ToUnixTimeSeconds() <= since)
                {
                    result.Add(new XAttribute("unchanged", "1"));
                }
                else
                {
                    result.Add(new XAttribute("type", "TimeSeries"), new XAttribute("lastModified", series.LastModified.ToUniversalTime()));
                    if (series.LastModifiedBy != null)
                    {
                        result.Add(new XAttribute("lastModifiedBy", series.LastModifiedBy));
                    }
                    result.Add(new XElement(series.Series));
                }
                results.Add(result);
            }
            return results;
        }

        /// <summary>
        /// Stores the series under the name, in a writable database; the answer is OK or why not.
        /// </summary>
        public string Update(string id, XElement series, string user)
        {
            var (database, name, error) = Writable(Unprefixed(id));
            if (error != null)
            {
                return error;
            }
            Put(database!.Name + ":" + name, new XElement(series), user);
            return Ok;
        }

        public string Delete(string id)
        {
            if (!m_series.TryGetValue(Unprefixed(id), out var series))
            {
                return "Not found: " + id;
            }
            var error = Writable(series.Name).Error;
            if (error != null)
            {
                return error;
            }
            m_series.Remove(series.Name);
            return Ok;
        }

        /// <summary>
        /// Copies or moves the series into the database named; a series of the same name there
        /// is kept (skipped) unless overwriting is asked for.
        /// </summary>
        public XElement MoveOrCopy(string from, string to, bool copy, bool overwrite, string user)
        {
            var answer = new XElement("series", new XAttribute("primname", from));
            if (!m_series.TryGetValue(Unprefixed(from), out var source))
            {
                answer.Add("NOT FOUND");
                return answer;
            }
            var name = source.Name[(source.Name.IndexOf(':') + 1)..];
            var (target, _, error) = Writable(to + ":" + name);
            error ??= copy ? null : Writable(source.Name).Error;
            if (error != null)
            {
                answer.Add(error);
                return answer;
            }
            var targetName = target!.Name + ":" + name;
            if (m_series.ContainsKey(targetName) && (!overwrite || targetName.Equals(source.Name, StringComparison.OrdinalIgnoreCase)))
            {
                answer.Add(new XAttribute("skipped", true), "A series " + targetName + " exists already");
                return answer;
            }
            if (!copy)
            {
                m_series.Remove(source.Name);
            }
            var series = new XElement(source.Series);
            var primName = series.Element("meta")?.Elements("attr").FirstOrDefault(a => (string?)a.Attribute("name") == "PrimName")?.Element("value");
            primName?.SetValue("ih:mb:" + targetName);
            Put(targetName, series, user);
            answer.Add(Ok);
            return answer;
        }

        private void Put(string name, XElement series, string user)
        {
            series.SetAttributeValue("name", name);
            series.SetAttributeValue("primaryName", name);
            m_series[name] = new Stored(name, series, DateTime.UtcNow, user);
        }

        /// <summary>
        /// The database of a name "database:series" and the series' name in it, or why a series
        /// can't be written there.
        /// </summary>
        private (DataInHouseDatabase? Database, string? Name, string? Error) Writable(string name)
        {
            var parts = name.Split(':');
            if (parts.Length != 2 || parts[1].Length == 0)
            {
                return (null, null, "An in-house series is named database:series, not " + name);
            }
            var database = Databases.FirstOrDefault(d => d.Name.Equals(parts[0], StringComparison.OrdinalIgnoreCase));
            if (database == null)
            {
                return (null, null, "No database " + parts[0]);
            }
            return database.ReadOnly ? (database, parts[1], "The database " + database.Name + " is read only") : (database, parts[1], null);
        }

        private static string Unprefixed(string id) => id.StartsWith("ih:mb:", StringComparison.OrdinalIgnoreCase) ? id[6..] : id;
    }

    /// <summary>
    /// A series of the data file as the client's SeriesSerializer writes it: its calendar, its
    /// observations from the first to the last (a date without one is missing) and its meta
    /// attributes with their types.
    /// </summary>
    private static XElement ToXml(DataInHouseSeries series)
    {
        var frequency = series.Meta["Frequency"].GetString()!;
        var observations = series.Observations.Select(o => (Date: DateTime.Parse(o.Key, CultureInfo.InvariantCulture), o.Value)).OrderBy(o => o.Date).ToList();
        var start = Period(observations[0].Date, frequency);
        var values = new string[Period(observations[^1].Date, frequency) - start + 1];
        Array.Fill(values, string.Empty);
        observations.ForEach(o => values[Period(o.Date, frequency) - start] = o.Value.ToString("R", CultureInfo.InvariantCulture));
        return new XElement("series", new XAttribute("name", series.Name), new XAttribute("primaryName", series.Name),
            new XElement(CalendarNamespace + "SeriesCalendar", new XAttribute(XNamespace.Xmlns + "cal", CalendarNamespace),
                new XAttribute(CalendarNamespace + "StartDate", observations[0].Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)),
                new XAttribute(CalendarNamespace + "Count", values.Length), new XAttribute(CalendarNamespace + "StartIndex", 0),
                new XAttribute(CalendarNamespace + "Frequency", frequency), new XAttribute(CalendarNamespace + "DayMask", "FullWeek")),
            new XElement("observations", new XAttribute("startIndex", 0), string.Concat(values.Select(v => v + ";"))),
            new XElement("meta", series.Meta.Select(m => new XElement("attr", new XAttribute("name", m.Key),
                (m.Value.ValueKind == JsonValueKind.Array ? m.Value.EnumerateArray() : Enumerable.Repeat(m.Value, 1)).Select(v =>
                    new XElement("value", new XAttribute("type", v.ValueKind == JsonValueKind.Number ? "number" : "string"), v.ToString()))))));
    }

    /// <summary>
    /// The number of the period that holds the date, counted from year 0.
    /// </summary>
    private static int Period(DateTime date, string frequency) => frequency switch
    {
        "Annual" => date.Year,
        "SemiAnnual" => date.Year * 2 + (date.Month - 1) / 6,
        "Quarterly" => date.Year * 4 + (date.Month - 1) / 3,
        "Monthly" => date.Year * 12 + date.Month - 1,
        _ => throw new InvalidDataException("An in-house series of the data file has the frequency " + frequency + ", which the stand-in does not lay out"),
    };
}
