/*
 * Key for caching function results: the function name, compared case-insensitively, plus the
 * argument list compared in order using each argument's own Equals, with a matching hash code.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZallaRen.DataSeries.FormulaLanguage
{
    /// <summary>
    /// The key of a cached function result: the function and the arguments it was called with,
    /// compared element by element.
    /// </summary>
    public sealed class FunctionResultKey : IEquatable<FunctionResultKey>
    {
        public FunctionResultKey(string functionName, IReadOnlyList<object> arguments)
        {
            FunctionName = functionName;
            Arguments = arguments;
        }

        public string FunctionName { get; }

        public IReadOnlyList<object> Arguments { get; }

        /// <summary>
        /// Arguments count only when they are equal in the same order. For example, (1, 2) and (2,
        /// 1) give different keys.
        /// </summary>
        public bool Equals(FunctionResultKey other) =>
            other != null
            && string.Equals(FunctionName, other.FunctionName, StringComparison.OrdinalIgnoreCase)
            && Arguments.SequenceEqual(other.Arguments);

        public override bool Equals(object obj) => Equals(obj as FunctionResultKey);

        public override int GetHashCode()
        {
            var hash = new HashCode();
            // The name is hashed with the same case-insensitive comparer that Equals uses, so
            // "Sum" and "SUM" land in the same bucket. Each argument adds its own hash.
            hash.Add(FunctionName, StringComparer.OrdinalIgnoreCase);
            foreach (var argument in Arguments)
            {
                hash.Add(argument);
            }

            return hash.ToHashCode();
        }
    }
}
