/*
 * Pairs a function name with its ordered parameter types as a value key: two signatures with the
 * same name and the same types in the same order compare equal and hash alike, which lets them key
 * the function table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZallaRen.Analytics.Providers.Macro.Types;

namespace ZallaRen.Analytics.Providers.Macro
{
    public class FunctionSignature
    {
        public FunctionSignature(string name, IReadOnlyList<MacroType> parameters)
        {
            Name = name;
            Parameters = parameters;
        }

        public string Name { get; }

        public IReadOnlyList<MacroType> Parameters { get; }

        public override bool Equals(object? obj)
        {
            return obj is FunctionSignature signature && Equals(signature);
        }

        protected bool Equals(FunctionSignature other)
        {
            // Names compare ordinally, so the match is case-sensitive; parameters compare pairwise
            // in order with each type's Equals.
            return string.Equals(Name, other.Name, StringComparison.Ordinal) && 
                Parameters.SequenceEqual(other.Parameters);
        }

        public override int GetHashCode()
        {
            // Null parameters are skipped. For name hash h and parameters t1, t2 the result is
            // ((h*397)^hash(t1))*397^hash(t2).
            int hashCode = (Name?.GetHashCode() ?? 0);
            int result = hashCode;
            foreach (MacroType t in Parameters.Where(t => t != null)) 
            {
                result = (result*397)^t.GetHashCode();
            }
        
            return result;
        }

        public override string ToString()
        {
            // For name "f" with two parameters the result is "f(A, B)", using each type's
            // ToString.
            return $"{Name}({string.Join(", ", Parameters)})";
        }
    }
}
