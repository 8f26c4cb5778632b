// Stand-in for the data server: its search. Every word of the query must be found in the name or
// in a meta attribute value of the entity; types, frequency and attribute conditions must match;
// discontinued series count only when asked for; an included attribute (hasattr) must be there, an
// excluded attribute (noattr) or value (notattr) must not. Matches on the name rank first.
namespace DataServer;

public sealed class SearchQuery
{
    private string[] m_words = [];
    private string[] m_types = [];
    private string? m_frequency;
    private bool m_includeDiscontinued;
    private readonly List<(string Attribute, string[] Values)> m_conditions = [];
    private readonly List<(string Attribute, string[] Values)> m_exclusions = [];
    private string[] m_excludedAttributes = [];
    private string[] m_includedAttributes = [];

    public bool IsEmpty => m_words.Length == 0 && m_types.Length == 0 && m_frequency == null && m_conditions.Count == 0;

    public static SearchQuery Parse(IQueryCollection query)
    {
        var result = new SearchQuery
        {
            m_words = query["q"].ToString().Split(' ', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries),
            m_types = query["type"].Where(t => !string.IsNullOrEmpty(t)).Select(t => t!).ToArray(),
            m_frequency = string.IsNullOrEmpty(query["freq"]) ? null : query["freq"].ToString(),
            m_includeDiscontinued = query["disc"] == "1",
            m_excludedAttributes = query["noattr"].Select(a => a!).ToArray(),
            m_includedAttributes = query["hasattr"].Select(a => a!).ToArray(),
        };
        foreach (var (key, conditions) in new[] { ("attr", result.m_conditions), ("notattr", result.m_exclusions) })
        {
            foreach (var condition in query[key])
            {
                var parts = condition!.Split(':', 2);
                if (parts.Length == 2)
                {
                    conditions.Add((parts[0], parts[1].Split(',')));
                }
            }
        }
        return result;
    }

    public IEnumerable<DataEntity> Run(IEnumerable<DataEntity> entities)
    {
        return entities
            .Where(Matches)
            .OrderByDescending(e => m_words.Count(w => e.Name.Contains(w, StringComparison.OrdinalIgnoreCase)))
            .ThenBy(e => e.Name, StringComparer.OrdinalIgnoreCase);
    }

    private bool Matches(DataEntity entity)
    {
        if (m_types.Length > 0 && !m_types.Contains(entity.Type, StringComparer.OrdinalIgnoreCase))
        {
            return false;
        }
        if (m_frequency != null && !entity.Values("Frequency").Contains(m_frequency, StringComparer.OrdinalIgnoreCase))
        {
            return false;
        }
        if (!m_includeDiscontinued && entity.Values("Discontinued").Contains("1"))
        {
            return false;
        }
        if (!m_conditions.All(c => entity.Values(c.Attribute).Any(v => c.Values.Contains(v, StringComparer.OrdinalIgnoreCase))))
        {
            return false;
        }
        if (m_excludedAttributes.Any(a => entity.Values(a).Any()) || !m_includedAttributes.All(a => entity.Values(a).Any())
            || m_exclusions.Any(c => entity.Values(c.Attribute).Any(v => c.Values.Contains(v, StringComparer.OrdinalIgnoreCase))))
        {
            return false;
        }
        var text = entity.Meta.Keys.SelectMany(entity.Values).Append(entity.Name).ToList();
        return m_words.All(w => text.Any(t => t.Contains(w, StringComparison.OrdinalIgnoreCase)));
    }
}
