/*
 * Acts as a value-equality key made of a function name plus its parameter types, used as the
 * dictionary key of a module's function table. The name is compared ordinally and the parameters
 * element by element in order.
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

        public override bool Equals(object obj) => obj is FunctionSignature v && Equals(v);

        /// <summary>
        /// SequenceEqual compares each parameter pair with MacroType's own Equals, so the order and
        /// count of parameters must match.
        /// </summary>
        protected bool Equals(FunctionSignature other) => string.Equals(Name, other.Name, StringComparison.Ordinal) && Parameters.SequenceEqual(other.Parameters);

        public override int GetHashCode()
        {
            int hashCode = Name?.GetHashCode() ?? 0;
            // Null parameters are skipped, which still agrees with Equals because equal sequences
            // skip the same nulls. With a name hash h and one parameter hash p, the result is
            // (h*397)^p.
            foreach (var parameter in Parameters.Where(t => t != null))
            {
                hashCode = (hashCode * 397) ^ parameter.GetHashCode();
            }

            return hashCode;
        }

        public override string ToString()
        {
            // For example, the name f with parameter types A and B prints as "f(A, B)".
            return $"{Name}({string.Join(", ", Parameters)})";
        }
    }
}
