/*
 * String macro type that adds an instance + operator joining two strings, e.g. "ab" + "cd" gives
 * "abcd".
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZallaRen.Analytics.Providers.Macro.Types
{
    public class StringType : ComparableDotNetType<string>
    {
        public StringType()
            : base("System", "String")
        {
        }

        public override async Task<MacroMember> TryGetFunction(IMacroExecutionContext context,
            bool isStatic,
            string name,
            IReadOnlyList<MacroType> parameterTypes)
        {
            // Members found by the base type take precedence; only a lookup that comes back empty
            // falls through to the operator below.
            var member = await base.TryGetFunction(context, isStatic, name, parameterTypes).ConfigureAwait(false);
            if (member != null)
            {
                return member;
            }

            if (isStatic)
            {
                return null;
            }

            // Only + with exactly one String right-hand operand is supported; anything else yields
            // null.
            if (parameterTypes.Count == 1 && Equals(parameterTypes[0], String)
                && name == "+")
            {
                member = new DotNetBinaryOperation<string, string, string>(name,
                    String,
                    parameterTypes,
                    (c, left, right) => left + right);
            }
            return member;
        }
    }
}
