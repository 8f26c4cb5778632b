using System.Collections.Generic;

namespace ZallaRen.Communication
{
    /// <summary>
    /// A search as the web API takes it (JSON), for which the server writes code samples: whether
    /// discontinued series are included, and the filters, of which an entity matches any.
    /// </summary>
    public sealed class SearchRequest
    {
        public bool IncludeDiscontinued { get; set; }

        public SearchFilter[] Filters { get; set; } = [];
    }

    /// <summary>
    /// One filter of a <see cref="SearchRequest"/>: entities of the types that have the words of
    /// the text, per attribute one of the must-have values and none of the must-not-have values,
    /// every must-have attribute and no must-not-have attribute.
    /// </summary>
    public sealed class SearchFilter
    {
        public string[] EntityTypes { get; set; } = [];

        public Dictionary<string, object> MustHaveValues { get; set; } = new();

        public Dictionary<string, object> MustNotHaveValues { get; set; } = new();

        public string[] MustHaveAttributes { get; set; } = [];

        public string[] MustNotHaveAttributes { get; set; } = [];

        public string? Text { get; set; }
    }

    /// <summary>
    /// The code sample that the web API writes for a search in one programming language.
    /// </summary>
    public sealed class CodeSampleResponse
    {
        public string ProgrammingLanguage { get; set; } = string.Empty;

        public string CodeSample { get; set; } = string.Empty;
    }
}
