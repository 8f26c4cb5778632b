/*
 * Parses delimited text into records of string fields and splits strings into alphanumeric words.
 * The stream and string overloads wrap their input in a reader and hand it to the TextReader
 * overload, which reads lazily in chunks and closes the reader when enumeration ends.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;

namespace ZallaRen.Common.Utilities
{
    public static class StringUtilities
    {
        /// <summary>
        /// It converts a stream into a sequence of string arrays (representing each line), following approximately
        /// https://tools.ietf.org/html/rfc4180
        /// However, it doesn't account for double new lines. 
        /// </summary>
        public static IEnumerable<string[]> ReadCsv(Stream stream, Encoding encoding, char separator, char quote, char escape, bool trimWhiteSpace)
        {
            // These checks run at call time because this overload is not itself an iterator; the
            // TextReader overload does no work until enumerated.
            ArgumentNullExceptionEx.ThrowIfNull(stream, nameof(stream));
            ArgumentNullExceptionEx.ThrowIfNull(encoding, nameof(encoding));

            //BOM aware
            return ReadCsv(new StreamReader(stream, encoding), separator, quote, escape, trimWhiteSpace);
        }

        public static IEnumerable<string[]> ReadCsv(string data, char separator, char quote, char escape, bool trimWhiteSpace)
        {
            return ReadCsv(new StringReader(data), separator, quote, escape, trimWhiteSpace);
        }

        /// <summary>
        /// A character state machine: within tracks an open quote, inEscape a preceding escape. For
        /// a,"b,c" then a newline and d, it yields [a, b,c] and then [d].
        /// </summary>
        public static IEnumerable<string[]> ReadCsv(TextReader reader, char separator, char quote, char? escape, bool trimWhiteSpace)
        {
            try
            {
                char[] buffer = new char[4096];

                int count = reader.Read(buffer, 0, 4096);

                var record = new List<string>();
                var chars = new StringBuilder();

                bool within = false;
                bool inEscape = false;

                while (count > 0)
                {
                    for (int i = 0; i < count; i++)
                    {
                        var c = buffer[i];

                        switch (c)
                        {
                            // Carriage returns are dropped everywhere, even inside quotes, so CRLF
                            // and LF line endings give the same records.
                            case '\r': //ignoring carriage return to support Windows, Unix
                                continue;

                            // The first escape character is swallowed and sets inEscape; a second
                            // one in a row clears it and falls through to be stored literally.
                            case var _ when c == escape && escape != null:
                                inEscape = !inEscape;

                                if (inEscape)
                                {
                                    continue;
                                }

                                break;
                        }

                        // Quote characters are also appended to the field; _trim removes them only
                        // at its ends.
                        if (c == quote && !inEscape)
                        {
                            within = !within;
                        }

                        // A newline inside quotes is kept as field text; outside, it closes the
                        // record, and _trim has already cleared the builder.
                        if (!within && c == '\n')
                        {
                            record.Add(_trim(chars));
                            yield return record.ToArray();
                            record.Clear();
                        }
                        else if (c.Equals(separator) && !within && !inEscape)
                        {
                            record.Add(_trim(chars));
                            chars.Clear();
                        }
                        else
                        {
                            chars.Append(c);
                            inEscape = false;
                        }
                    }

                    count = reader.Read(buffer, 0, 4096);
                }
                // A final record is always yielded, so empty input gives one empty field and a
                // trailing newline adds a record with one empty field.
                record.Add(_trim(chars));
                yield return record.ToArray();
            }
            finally
            {
                // Runs when enumeration finishes or the enumerator is disposed early, but not if
                // enumeration never starts.
                reader.Close();
                reader.Dispose();
            }

            // Returns and clears the builder, trimming any run of quote characters from both ends,
            // and spaces and tabs too when trimWhiteSpace is set, so  "x"  becomes x.
            string _trim(StringBuilder sb)
            {
                var line = sb.ToString();
                sb.Clear();

                return trimWhiteSpace ? line.Trim(' ', '\t', quote) : line.Trim(quote);
            }
        }

        /// <summary>
        /// Collects maximal runs of letters and digits in order, skipping null or empty strings;
        /// "ab-12 c" gives ab, 12 and c.
        /// </summary>
        public static List<string> FindWords(IEnumerable<string> strings)
        {
            var words = new List<string>();
            foreach (string s in strings)
            {
                if (!string.IsNullOrEmpty(s))
                {
                    int i = 0;
                    while (i < s.Length)
                    {
                        //   Skip past 'none word' characters
                        while (i < s.Length && !char.IsLetterOrDigit(s, i)) i++;
                        //   Nothing left so break
                        if (i == s.Length) break;

                        //  At this point we found an alphanumeric character as first character. Find the end of the word.
                        int j = i + 1;
                        while (j < s.Length && char.IsLetterOrDigit(s, j)) j++;

                        //   Add the found word to the list
                        words.Add(s.Substring(i, j - i)); // Add our found word to the list
                        i = j;
                    }
                }
            }

            return words;
        }

        /// <summary>
        /// <see href="https://stackoverflow.com/questions/53256664/c-sharp-8-and-null-checking-using-string-methods"/>
        /// Added for c# 7/8 static analysis support.
        /// </summary>
        public static bool IsNullOrWhiteSpace([NotNullWhen(false)] string? s)
        {
            return string.IsNullOrWhiteSpace(s);
        }

        public static bool IsNullOrEmpty([NotNullWhen(false)] string? s)
        {
            return string.IsNullOrEmpty(s);
        }
    }
}
