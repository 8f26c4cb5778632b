/*
 * Exposes DateTime values to the macro language: integer-part constructors, Day through Second
 * properties, conversion to a date, and local or fixed-culture string formatting. Each lookup
 * returns a member object when name, static flag and argument types match, and null (or a pair of
 * nulls) otherwise, so the caller can try elsewhere. Every member first converts a value whose
 * Kind is Utc to local time, while Local and Unspecified values are used unchanged, so properties,
 * ToDate and the string forms all see the same local clock. Comparison operators come from the
 * base class, which TryGetFunction consults before its own names.
 */
using ZallaRen.Analytics.Providers.Macro.Instances;
using ZallaRen.Communication.Entity;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
namespace ZallaRen.Analytics.Providers.Macro.Types
{
    /// <summary>
    /// Provides a type representing the .NET DateTime type.
    /// </summary>
    /// <seealso cref="ComparableDotNetType{DateTime}" />
    public class DateTimeType : ComparableDotNetType<DateTime>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DateTimeType" /> class.
        /// </summary>
        public DateTimeType() : base("System", "DateTime")
        {
        }

        ///<inheritdoc />
        public override Task<MacroMember?> TryGetConstructor(IReadOnlyList<MacroType> parameterTypes)
        {
            // Stays null unless there are exactly three or six arguments and all are integers;
            // null tells the caller no constructor fits.
            MacroMember? theResult = null;
            if (parameterTypes.Count == 3)
            {
                // Every argument must be an IntegerType; they are read in order as year, month,
                // day, so (2020, 2, 29) yields midnight on that day with Unspecified kind.
                if (parameterTypes.All(p => p is IntegerType))
                {
                    // Out-of-range parts such as month 13 are not checked here; DateTime's
                    // constructor throws ArgumentOutOfRangeException when the member is invoked.
                    theResult = new DotNetFunction(null, MacroType.DateTime, parameterTypes,
                        (IMacroExecutionContext c, MacroInstance? i, IReadOnlyList<MacroInstance> a) => Task.FromResult<MacroInstance>(new DotNetInstance<DateTime>(MacroType.DateTime, new DateTime(a[0].Unwrap<int>(), a[1].Unwrap<int>(), a[2].Unwrap<int>()))));
                }
            }
            else if (parameterTypes.Count == 6)
            {
                // Six integers are read as year, month, day, hour, minute, second, so (2021, 3, 4,
                // 13, 5, 0) yields 13:05:00 on 4 March 2021.
                if (parameterTypes.All(p => p is IntegerType))
                {
                    theResult = new DotNetFunction(null, MacroType.DateTime, parameterTypes,
                        (IMacroExecutionContext c, MacroInstance? i, IReadOnlyList<MacroInstance> a) => Task.FromResult<MacroInstance>(new DotNetInstance<DateTime>(MacroType.DateTime, new DateTime(a[0].Unwrap<int>(), a[1].Unwrap<int>(), a[2].Unwrap<int>(), a[3].Unwrap<int>(), a[4].Unwrap<int>(), a[5].Unwrap<int>()))));
                }
            }

            return Task.FromResult(theResult);
        }

        ///<inheritdoc />
        public override Task<(MacroMember?, MacroMember?)> TryGetProperty(IMacroExecutionContext context, bool isStatic, string name)
        {
            // No property is reachable statically.
            if (isStatic)
            {
                return MacroType.NullPropertyResult;
            }

            // Only the first slot is ever filled here; an unknown name returns both slots null.
            var result = ((MacroMember?)null, (MacroMember?)null);
            switch (name)
            {
                case "Day":
                    // Example: 2021-01-01 02:00 with Kind Utc, read where local time is UTC-5,
                    // becomes 2020-12-31 21:00, so Day is 31 and Year is 2020.
                    result = (new DotNetPropertyGetter<DateTime, int>(name, MacroType.Integer, (IMacroExecutionContext c, DateTime i) => (i.Kind != DateTimeKind.Utc) ? i.Day : i.ToLocalTime().Day), null);
                    break;

                case "Month":
                    result = (new DotNetPropertyGetter<DateTime, int>(name, MacroType.Integer, (IMacroExecutionContext c, DateTime i) => (i.Kind != DateTimeKind.Utc) ? i.Month : i.ToLocalTime().Month), null);
                    break;

                case "Year":
                    result = (new DotNetPropertyGetter<DateTime, int>(name, MacroType.Integer, (IMacroExecutionContext c, DateTime i) => (i.Kind != DateTimeKind.Utc) ? i.Year : i.ToLocalTime().Year), null);
                    break;

                case "Hour":
                    result = (new DotNetPropertyGetter<DateTime, int>(name, MacroType.Integer, (IMacroExecutionContext c, DateTime i) => (i.Kind != DateTimeKind.Utc) ? i.Hour : i.ToLocalTime().Hour), null);
                    break;

                case "Minute":
                    result = (new DotNetPropertyGetter<DateTime, int>(name, MacroType.Integer, (IMacroExecutionContext c, DateTime i) => (i.Kind != DateTimeKind.Utc) ? i.Minute : i.ToLocalTime().Minute), null);
                    break;

                case "Second":
                    result = (new DotNetPropertyGetter<DateTime, int>(name, MacroType.Integer, (IMacroExecutionContext c, DateTime i) => (i.Kind != DateTimeKind.Utc) ? i.Second : i.ToLocalTime().Second), null);
                    break;
            }

            return Task.FromResult(result);
        }

        ///<inheritdoc/>
        public override async Task<MacroMember?> TryGetFunction(IMacroExecutionContext context, bool isStatic, string name, IReadOnlyList<MacroType> parameterTypes)
        {
            // Comparisons from the base class take precedence over the names below.
            MacroMember? theResult = await base.TryGetFunction(context, isStatic, name, parameterTypes).ConfigureAwait(false);
            if (theResult != null)
            {
                return theResult;
            }

            // No static functions of its own; a static call falls through and returns null.
            if (!isStatic)
            {
                switch (name)
                {
                    case "ToDate":
                        // ToDate() -> date
                        if (parameterTypes.Count == 0)
                        {
                            // Drops the time of day after the local conversion, so 14:30 on 4
                            // March becomes 4 March 00:00; the three-part constructor leaves Kind
                            // Unspecified, and the result is typed as Date so DateType's members
                            // apply to it.
                            theResult = new DotNetFunction<DateTime, DateTime>(name, MacroType.Date, parameterTypes, (IMacroExecutionContext c, DateTime i) => { if (i.Kind == DateTimeKind.Utc) { i = i.ToLocalTime(); } return new DateTime(i.Year, i.Month, i.Day); });
                        }

                        break;

                    case "ToLocalString":
                        // (string) ToLocalString()
                        // (string) ToLocalString(format: <string>)
                        if (parameterTypes.Count == 0)
                        {
                            // "g" is the general short date and short time pattern of the current
                            // culture, so output varies with machine settings.
                            theResult = new FormatFunction<DateTime>((DateTime d) => (d.Kind == DateTimeKind.Utc) ? d.ToLocalTime() : d, "g", CultureInfo.CurrentCulture, parameterTypes);
                        }
                        else if (parameterTypes.Count == 1 && object.Equals(parameterTypes[0], MacroType.String))
                        {
                            // Same construction as the no-argument form; only the parameter list
                            // handed to FormatFunction differs.
                            theResult = new FormatFunction<DateTime>((DateTime d) => (d.Kind == DateTimeKind.Utc) ? d.ToLocalTime() : d, "g", CultureInfo.CurrentCulture, parameterTypes);
                        }
                        break;

                    // Uses a fixed culture instead of CurrentCulture, so the text does not depend
                    // on the machine's regional settings.
                    case "ToInvariantString":
                        // (string) ToInvariantString();
                        // (string) ToInvariantString(format: <string>); 
                        if (parameterTypes.Count == 0)
                        {
                            // 1053 is Swedish, which uses YYYY-MM-DD
                            theResult = new FormatFunction<DateTime>((DateTime d) => (d.Kind == DateTimeKind.Utc) ? d.ToLocalTime() : d, "g", CultureInfo.GetCultureInfo(1053), parameterTypes);
                        }
                        else if (parameterTypes.Count == 1 && object.Equals(parameterTypes[0], MacroType.String))
                        {
                            // 1053 is Swedish, which uses YYYY-MM-DD
                            theResult = new FormatFunction<DateTime>((DateTime d) => (d.Kind == DateTimeKind.Utc) ? d.ToLocalTime() : d, "g", CultureInfo.GetCultureInfo(1053), parameterTypes);
                        }

                        break;
                }
            }

            // Null when the name, static flag or parameter list matched nothing.
            return theResult;
        }
    }
}
