/*
 * Turns a spreadsheet formula string into a triple of a first argument, a second argument and a
 * list of overrides, filters that triple, and rebuilds it either as a colon-joined string or as a
 * parsed-name object. Parse isolates the quoted arguments and splits them on both commas and
 * semicolons. Process blanks a PX_LAST second argument and drops ignored or default overrides.
 * Assemble and ConvertToParseName both take that same triple, and ParseAndProcess chains Parse and
 * Process. Every member is static, and the only shared data are two fixed lookup lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Utilities;
using System.Runtime.CompilerServices;
using System.Diagnostics;

namespace ZallaRen.Analytics.Providers.Talrotro
{
    public static class TalrotroExcelParser
    {
        /// <summary>
        /// Process drops an override with one of these keys whatever its value, comparing the text
        /// before '=' without regard to case.
        /// </summary>
        private static readonly IEnumerable<string> IgnoredFields = new string[] {
            "DTS", "DTFMT","ORIENTATION","BARSZ","BARTP","SORT","COLS","ROWS","POINTS","DAYS","FILL"};

        /// <summary>
        /// Process drops an override only when the whole key=value text matches one of these,
        /// ignoring case. For example, PER=w is kept while per=CD is dropped.
        /// </summary>
        private static readonly IEnumerable<string> FieldsWithDefaults = new string[]{
            "QTTYP=y","QUOTE=c","CSHADJABNORMAL=y","PER=cd","PER=d"};



        public static Boolean EvaluateExpression(string input)
        {
            if (input.Contains("BDH(") == false)
            {
                return false;
            }
            return true;
        }

        public static ValueTuple<string, string, IEnumerable<string>> ParseAndProcess(string input)
        {
            return Process(Parse(input));
        }

        public static ValueTuple<string, string, IEnumerable<string>> Parse(string input)
        {
            input = input.Trim();

            // Everything before the first double quote is discarded, and input with no quote at
            // all is rejected.
            int i = input.IndexOf('"');
            if (i < 0)
            {
                throw new System.InvalidOperationException("This is not a CVS");
            }
            input = input.Substring(i);

            string[] parts;
            if (input.Last() == ')')
            {
                input = input.Substring(0, input.Length - 2);
            }

            // The text is read once with each delimiter, and the reading that gives more fields
            // wins. Its fields are then split again on the other delimiter, so arguments separated
            // by either character end up in one flat list.
            var partComma = StringUtilities.ReadCsv(input, ',', '"', '\\', false).First();
            var partSemi = StringUtilities.ReadCsv(input, ';', '"', '\\', false).First();
            if (partComma.Length > partSemi.Length)
            {
                parts = IterateSplit(IterateSplit(partComma, ';'), ',');
            }
            else
            {
                parts = IterateSplit(IterateSplit(partSemi, ','), ';');
            }


            // parts[0] and parts[1] become the first two items, and GetOverrides takes the parts
            // from index 4 on. Fewer than two parts throws IndexOutOfRangeException.
            return new ValueTuple<string, string, IEnumerable<string>>(parts[0], parts[1], GetOverrides(parts));
        }

        public static ValueTuple<string, string, IEnumerable<string>> Process(ValueTuple<string, string, IEnumerable<string>> input)
        {

            // The tuple is a value copy, so blanking Item2 changes only this local. That changed
            // copy is still what gets returned below, even when there are no overrides.
            if (String.Compare(input.Item2, "PX_LAST", ignoreCase:true, culture: System.Globalization.CultureInfo.InvariantCulture) == 0)
            {
                input.Item2 = String.Empty;
            }

            if (input.Item3.Any() == false)
            {
                return input;
            }

            var newOverrides = new List<string>();

            foreach (var v in input.Item3)
            {
                bool ignore = false;
                // An override without '=' is never checked against IgnoredFields, only against the
                // exact defaults.
                if (v.Contains('='))
                {
                    var stringWithOutEqual = v.Substring(0, v.IndexOf('='));
                    IgnoredFields.ForEach(x =>
                    {
                        if (String.Compare(stringWithOutEqual, x, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                        {
                            ignore = true;
                        }
                    });
                }
                FieldsWithDefaults.ForEach(x =>
                {
                    if (String.Compare(v, x, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                    {
                        ignore = true;
                    }
                });
                if (ignore == false)
                {
                    newOverrides.Add(v);
                }
            }
            return new ValueTuple<string, string, IEnumerable<string>>(input.Item1, input.Item2, newOverrides);
        }


        public static string Assemble(ValueTuple<string, string, IEnumerable<string>> input)
        {
            var s = new System.Text.StringBuilder("ih:bl:");

            // Colons in the first item are doubled so they can't be mistaken for separators. For
            // example, ("A:B", "", ["X=1"]) gives "ih:bl:A::B:X=1".
            s.Append(input.Item1.Replace(":", "::"));

            // attributes are optional
            if (string.IsNullOrEmpty(input.Item2) == false)
            {
                s.Append(':');
                s.Append(input.Item2);
            }



            // overrides are optional
            if (input.Item3.Any() == false)
            {
                return s.ToString();
            }
            foreach (var o in input.Item3)
            {
                s.Append(':');
                s.Append(o);
            }

            return s.ToString();
        }
        public static TalrotroSeriesProvider.ParsedName ConvertToParseName(ValueTuple<string, string, IEnumerable<string>> input)
        {
            var dict = new Dictionary<string, string>();
            // Each override is split on '=' into a key and a value. "a=b=c" stores only "b", text
            // without '=' throws IndexOutOfRangeException, and a repeated key makes Dictionary.Add
            // throw.
            input.Item3.ForEach(addOverride);

            void addOverride(string x)
            {
                addPair(x); void addPair(string ove)
                {
                    var pair = ove.Split('=');
                    dict.Add(pair[0], pair[1]);
                }
            }

            return new TalrotroSeriesProvider.ParsedName(input.Item1, input.Item2, dict, input.Item1);
        }
        /// <summary>
        /// Removes every double quote from each element, splits it on the given character, trims
        /// the pieces and flattens them. For example, ["a; b", "c"] split on ';' gives ["a", "b",
        /// "c"].
        /// </summary>
        private static string[] IterateSplit(string[] input, char splitter)
        {
            List<string> list = new List<string>();
            foreach (var s in input)
            {
                var parts = StringUtilities.ReadCsv(s.Replace("\"", string.Empty), splitter, '"', '\\', false).First();
                foreach (var i in parts)
                {
                    var item = i.Trim();
                    list.Add(item);
                }

            }

            return list.ToArray();
        }

        /// <summary>
        /// Indices 2 and 3 are skipped. For example, ["A","B","x","y","K=1","L=2"] yields
        /// ["K=1","L=2"], and anything under five parts yields none.
        /// </summary>
        private static IEnumerable<string> GetOverrides(string[] parts)
        {
            if (parts.Length < 5)
            {
                return Enumerable.Empty<string>();
            }
            var overrides = new List<string>();
            for (int i = 4; i < parts.Length; i++)
            {
                overrides.Add(parts[i]);
            }
            return overrides;
        }
    }
}
