/*
 * Defines the macro Integer type, backed by int, and resolves its instance members by name and
 * parameter types. Lookup first defers to the comparable base type. It then matches formatting
 * functions and arithmetic and comparison operators against the argument types. When nothing fits
 * it returns null, so callers can treat the member as absent. Each match returns a new member
 * object whose delegate works on the unwrapped values.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using ZallaRen.Analytics.Providers.Macro.Instances;

namespace ZallaRen.Analytics.Providers.Macro.Types
{
    public class IntegerType : ComparableDotNetType<int>
    {
        #region Public Constructors

        public IntegerType() : base("System", "Integer")
        {
        }

        #endregion

        #region Public Methods

        public override async Task<MacroMember> TryGetFunction(IMacroExecutionContext context, bool isStatic, string name, IReadOnlyList<MacroType> parameterTypes) {
            // Base members win: anything the comparable base resolves is returned before the
            // integer-specific cases are tried.
            MacroMember resultX = await base.TryGetFunction(context, isStatic, name, parameterTypes).ConfigureAwait(false);
            if (resultX != null) {
                return resultX;
            }
            // Static lookups get nothing beyond the base type; every case below is an instance
            // member.
            if (isStatic) {
                return null;
            }
            if (parameterTypes.Count == 0) {
                switch (name) {
                    case "ToLocalString":
                        // No argument means a null format, so the number prints in general form;
                        // the two names differ only in the culture passed.
                        return new FormatFunction<int>(target => target, null, CultureInfo.CurrentCulture, parameterTypes);
                    case "ToInvariantString":
                        return new FormatFunction<int>(target => target, null, CultureInfo.InvariantCulture, parameterTypes);
                }
            }
            else if (parameterTypes.Count == 1) {
                MacroType parameter = parameterTypes[0];
                switch (name) {
                    // A String argument is read at call time as the format text, such as "N0", and
                    // overrides the null format stored here.
                    case "ToLocalString" when Equals(parameter, MacroType.String):
                        return new FormatFunction<int>(target => target, null, CultureInfo.CurrentCulture, parameterTypes);
                    case "ToInvariantString" when Equals(parameter, MacroType.String):
                        return new FormatFunction<int>(target => target, null, CultureInfo.InvariantCulture, parameterTypes);
                    // Mixing Integer with Double widens to double, so 2 + 0.5 yields Double 2.5,
                    // while two integers stay Integer.
                    case "+":
                        if (Equals(parameter, MacroType.Integer)) {
                            return new DotNetBinaryOperation<int, int, int>(name, MacroType.Integer, parameterTypes,
                                (_, left, right) => left + right);
                        }
                        if (Equals(parameter, MacroType.Double)) {
                            return new DotNetBinaryOperation<int, double, double>(name, MacroType.Double, parameterTypes,
                                (_, left, right) => left + right);
                        }
                        // Any other argument type breaks out to the final null, meaning no such
                        // operator.
                        break;
                    case "-":
                        if (Equals(parameter, MacroType.Integer)) {
                            return new DotNetBinaryOperation<int, int, int>(name, MacroType.Integer, parameterTypes,
                                (_, left, right) => left - right);
                        }
                        if (Equals(parameter, MacroType.Double)) {
                            return new DotNetBinaryOperation<int, double, double>(name, MacroType.Double, parameterTypes,
                                (_, left, right) => left - right);
                        }
                        break;
                    // Ordering comparisons here accept only a Double argument; the int is widened
                    // and compared, so 3 < 3.5 gives Compare(3.0, 3.5) = -1 and returns true.
                    case "<" when Equals(parameter, MacroType.Double):
                        return new CompareFunction<int, double>(name, parameterTypes, (left, right) => Nullable.Compare((double?)left, right) < 0);
                    case "<=" when Equals(parameter, MacroType.Double):
                        return new CompareFunction<int, double>(name, parameterTypes, (left, right) => Nullable.Compare((double?)left, right) <= 0);
                    case ">" when Equals(parameter, MacroType.Double):
                        return new CompareFunction<int, double>(name, parameterTypes, (left, right) => Nullable.Compare((double?)left, right) > 0);
                    case ">=" when Equals(parameter, MacroType.Double):
                        return new CompareFunction<int, double>(name, parameterTypes, (left, right) => Nullable.Compare((double?)left, right) >= 0);
                    // Equality also widens the int first, so 2 == 2.0 is true.
                    case "==" when Equals(parameter, MacroType.Double):
                        return new CompareFunction<int, double>(name, parameterTypes, (l, r) => ((double?)l) == r);
                    case "!=" when Equals(parameter, MacroType.Double):
                        return new CompareFunction<int, double>(name, parameterTypes, (l, r) => ((double?)l) != r);
                }
            }
            return null;
        }

        #endregion
    }
}
