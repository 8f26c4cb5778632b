/*
 * Extends the comparable double type with formatting, arithmetic and comparisons against integers.
 * TryGetFunction asks the base lookup first and returns its result whenever it finds one. After
 * that, static lookups get nothing. Zero-parameter calls can resolve the two string-formatting
 * functions. One-parameter calls resolve string formatting with a string argument, + and - with an
 * Integer or Double right operand, and the six comparison operators with an Integer right operand.
 * Any other name or operand type leaves result null.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using ZallaRen.Analytics.Providers.Macro.Instances;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Providers.Macro.Types
{
    public class DoubleType : ComparableDotNetType<double>
    {
        public DoubleType()
            : base("System", "Double")
        {
        }

        public override async Task<MacroMember> TryGetFunction(
            IMacroExecutionContext context,
            bool isStatic,
            string name,
            IReadOnlyList<MacroType> parameterTypes)
        {
            // Anything the base lookup resolves takes priority, so a name it handles cannot be
            // given a different meaning below.
            var result = await base.TryGetFunction(context, isStatic, name, parameterTypes).ConfigureAwait(false);
            if (result != null)
            {
                return result;
            }

            if (isStatic)
            {
                // Double exposes no static functions beyond what the base lookup provides.
                return null;
            }

            if (parameterTypes.Count == 0)
            {
                switch (name)
                {
                    // CultureInfo.CurrentCulture is read when the member is resolved, so the
                    // function keeps the culture that was current at lookup, not at a later call.
                    case "ToLocalString":
                        // The lambda passes the double through unchanged, and null is passed in
                        // the second position.
                        result = new FormatFunction<double>(
                            d => d,
                            null,
                            CultureInfo.CurrentCulture,
                            parameterTypes);
                        break;
                    // The invariant culture gives the same text on every machine.
                    case "ToInvariantString":
                        result = new FormatFunction<double>(
                            d => d,
                            null,
                            CultureInfo.InvariantCulture,
                            parameterTypes);
                        break;
                }
            }
            else if (parameterTypes.Count == 1)
            {
                var r = parameterTypes[0];
                switch (name)
                {
                    // The single argument must be the String macro type for this case to match;
                    // any other argument type with this name falls through with result null.
                    case "ToLocalString" when Equals(r, String):
                        result = new FormatFunction<double>(
                            d => d,
                            null,
                            CultureInfo.CurrentCulture,
                            parameterTypes);
                        break;
                    case "ToInvariantString" when Equals(r, String):
                        result = new FormatFunction<double>(
                            d => d,
                            null,
                            CultureInfo.InvariantCulture,
                            parameterTypes);
                        break;
                    // These are two separate if blocks without an else, so if r matches neither
                    // Integer nor Double, result stays null.
                    case "+":
                        if (Equals(r, Integer))
                        {
                            // The int right operand is promoted to double before adding, so for
                            // example 1.5 + 2 yields 3.5 as a Double.
                            result = new DotNetBinaryOperation<double, int, double>(
                                name,
                                Double,
                                parameterTypes,
                                (c, left, right) => left + right);
                        }

                        if (Equals(r, Double))
                        {
                            result = new DotNetBinaryOperation<double, double,  double>(
                                name,
                                Double,
                                parameterTypes,
                                (c, left, right) => left + right);
                        }

                        break;
                    case "-":
                        if (Equals(r, Integer))
                        {
                            result = new DotNetBinaryOperation<double, int,  double>(
                                name,
                                Double,
                                parameterTypes,
                                (c, left, right) => left - right);
                        }

                        if (Equals(r, Double))
                        {
                            // With a Double right operand, both sides are subtracted as doubles,
                            // so 5.5 - 0.25 gives 5.25.
                            result = new DotNetBinaryOperation<double, double,  double>(
                                name,
                                Double,
                                parameterTypes,
                                (c, left, right) => left - right);
                        }

                        break;
                    // Both operands are converted to double? and compared with Nullable.Compare,
                    // which uses the default double comparer. That comparer orders NaN below every
                    // number, so NaN < 5 gives true here.
                    case "<" when Equals(r, Integer):
                        // The comparer returns negative, zero or positive, and the lambda tests
                        // that sign. For example, 2.5 compared with 3 gives a negative value, so <
                        // yields true.
                        result = new CompareFunction<double, int>(name, parameterTypes, (left, right) => Nullable.Compare<double>(left, right) < 0);
                        break;
                    case "<=" when Equals(r, Integer):
                        result = new CompareFunction<double, int>(name, parameterTypes, (left, right) => Nullable.Compare<double>(left, right) <= 0);
                        break;
                    case ">" when Equals(r, Integer):
                        result = new CompareFunction<double, int>(name, parameterTypes, (left, right) => Nullable.Compare<double>(left, right) > 0);
                        break;
                    case ">=" when Equals(r, Integer):
                        result = new CompareFunction<double, int>(name, parameterTypes, (left, right) => Nullable.Compare<double>(left, right) >= 0);
                        break;
                    case "==" when Equals(r, Integer):
                        // This uses the plain double == operator after promoting the int, so 3.0
                        // == 3 is true and NaN == any int is false. That differs from how the
                        // ordered operators above treat NaN.
                        result = new CompareFunction<double, int>(name, parameterTypes, (l, right) => l == right);
                        break;
                    case "!=" when Equals(r, Integer):
                        result = new CompareFunction<double, int>(name, parameterTypes, (l, right) => l != right);
                        break;
                }
            }

            // A null result here tells the caller that no Double function matched this name and
            // parameter list.
            return result;
        }
    }
}
