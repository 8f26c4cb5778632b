/*
 * Builds a path followed by a query string from key/value pairs, kept in the order they were
 * added, with duplicates kept. Keys and values are escaped with Uri.EscapeDataString, and spaces
 * optionally appear as "+". The path itself is appended unescaped. Build can be called more than
 * once and gives the same text each time.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace ZallaRen.Common.Utilities
{
    public sealed class QueryBuilder
    {
        /// <summary>
        /// useSpaceAddition makes encoded spaces come out as "+" instead of "%20".
        /// </summary>
        public QueryBuilder(string path, bool useSpaceAddition = false)
        {
            Path = path;
            UseSpaceAddition = useSpaceAddition;
            Parameters = new List<KeyValuePair<string, string>>();
        }

        public QueryBuilder AddParameter(string key, string value)
        {
            Parameters.Add(new KeyValuePair<string, string>(key, value));
            return this;
        }

        public QueryBuilder AddParameter(string key)
        {
            // A null value makes Build emit the key with no "=".
            Parameters.Add(new KeyValuePair<string, string>(key, null));
            return this;
        }

        public string Build()
        {
            var stringBuilder = new StringBuilder();
            stringBuilder.Append(Path);

            if (Parameters.Count > 0)
            {
                // If the path already contains '?', the first parameter is joined with '&'. For
                // example, "/a?x=1" with ("b", "c d") gives "/a?x=1&b=c%20d", or "/a?x=1&b=c+d"
                // with space addition.
                var first = !PathContainsQuery;

                foreach (var parameter in Parameters)
                {
                    if (first)
                    {
                        stringBuilder.Append('?');
                        first = false;
                    }
                    else
                    {
                        stringBuilder.Append('&');
                    }

                    stringBuilder.Append(Encode(parameter.Key));
                    if (parameter.Value != null)
                    {
                        stringBuilder.Append('=');
                        stringBuilder.Append(Encode(parameter.Value));
                    }
                }
            }

            return stringBuilder.ToString();
        }

        private string Encode(string value)
        {
            if (!UseSpaceAddition)
            {
                return Uri.EscapeDataString(value);
            }

            // EscapeDataString has already turned any literal '+' into "%2B", so after this
            // replacement a '+' can only mean a space.
            return Uri.EscapeDataString(value).Replace("%20", "+");
        }

        private string Path { get; }

        private bool UseSpaceAddition { get; }

        private List<KeyValuePair<string, string>> Parameters { get; }

        private bool PathContainsQuery => StringPoly.Contains(Path, '?');
    }
}
