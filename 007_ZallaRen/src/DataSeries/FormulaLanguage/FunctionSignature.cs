/*
 * Identifies a built-in function by name and parameter count. Names compare case-insensitively and
 * the hash code is consistent with that.
 */
using System;

namespace ZallaRen.DataSeries.FormulaLanguage
{
    /// <summary>
    /// The key of a built-in function: its name, case-insensitive, and its parameter count.
    /// </summary>
    public readonly struct FunctionSignature : IEquatable<FunctionSignature>
    {
        public FunctionSignature(string name, int parameterCount)
        {
            Name = name;
            ParameterCount = parameterCount;
        }

        public string Name { get; }

        public int ParameterCount { get; }

        public bool Equals(FunctionSignature other) =>
            ParameterCount == other.ParameterCount && string.Equals(Name, other.Name, StringComparison.OrdinalIgnoreCase);

        public override bool Equals(object? obj) => obj is FunctionSignature other && Equals(other);

        /// <summary>
        /// A null name hashes like an empty one. Case is ignored in the hash just as in Equals.
        /// </summary>
        public override int GetHashCode() => HashCode.Combine(StringComparer.OrdinalIgnoreCase.GetHashCode(Name ?? string.Empty), ParameterCount);

        /// <summary>
        /// For example, "Sum" with 2 parameters prints as "Sum/2".
        /// </summary>
        public override string ToString() => Name + "/" + ParameterCount;
    }
}
