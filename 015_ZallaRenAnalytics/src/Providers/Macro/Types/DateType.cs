/*
 * Exposes date-only values to the macro language, stored as DateTime but typed as Date: a
 * year-month-day constructor, Day, Month and Year, conversion to DateTime, and short-date
 * formatting. Each lookup returns a member when name, static flag and argument types match,
 * otherwise null. A value whose Kind is Utc is converted to local time before its parts are read
 * or formatted, so a date built from a UTC timestamp reflects the local calendar day. Comparisons
 * come from the base class, which TryGetFunction checks first.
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
    /// Provides a type representing a date, backed by the .NET DateTime type.
    /// </summary>
    /// <seealso cref="ComparableDotNetType{DateTime}" />
    public class DateType : ComparableDotNetType<DateTime>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DateType" /> class.
        /// </summary>
        public DateType() : base("System", "Date")
        {
        }

        ///<inheritdoc />
        public override Task<MacroMember?> TryGetConstructor(IReadOnlyList<MacroType> parameterTypes)
        {
            // Null unless exactly three integer arguments are given.
            MacroMember? theResult = null;
            if (parameterTypes.Count == 3)
            {
                // Arguments are read as year, month, day; invalid combinations throw from
                // DateTime's constructor only when invoked.
                if (parameterTypes.All(p => p is IntegerType))
                {
                    // The instance is tagged MacroType.Date rather than DateTime, which decides
                    // which member set later lookups use.
                    theResult = new DotNetFunction(null, MacroType.Date, parameterTypes, (IMacroExecutionContext c, MacroInstance? i, IReadOnlyList<MacroInstance> a) => Task.FromResult<MacroInstance>(new DotNetInstance<DateTime>(MacroType.Date, new DateTime(a[0].Unwrap<int>(), a[1].Unwrap<int>(), a[2].Unwrap<int>()))));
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

            // Unknown names, including Hour, Minute and Second, leave both slots null.
            var result = ((MacroMember?)null, (MacroMember?)null);
            switch (name)
            {
                case "Day":
                    // Example: a Utc value of 2021-01-01 02:00 read at UTC-5 becomes 2020-12-31
                    // local, giving Day 31.
                    result = (new DotNetPropertyGetter<DateTime, int>(name, MacroType.Integer, (IMacroExecutionContext c, DateTime i) => (i.Kind != DateTimeKind.Utc) ? i.Day : i.ToLocalTime().Day), null);
                    break;

                case "Month":
                    result = (new DotNetPropertyGetter<DateTime, int>(name, MacroType.Integer, (IMacroExecutionContext c, DateTime i) => (i.Kind != DateTimeKind.Utc) ? i.Month : i.ToLocalTime().Month), null);
                    break;

                case "Year":
                    result = (new DotNetPropertyGetter<DateTime, int>(name, MacroType.Integer, (IMacroExecutionContext c, DateTime i) => (i.Kind != DateTimeKind.Utc) ? i.Year : i.ToLocalTime().Year), null);
                    break;
            }

            return Task.FromResult(result);
        }

        ///<inheritdoc/>
        public override async Task<MacroMember?> TryGetFunction(IMacroExecutionContext context, bool isStatic, string name, IReadOnlyList<MacroType> parameterTypes)
        {
            // Comparison operators from the base class win over the names below.
            MacroMember? theResult = await base.TryGetFunction(context, isStatic, name, parameterTypes).ConfigureAwait(false);
            if (theResult != null)
            {
                return theResult;
            }

            // A static request that the base did not handle returns null.
            if (!isStatic)
            {
                switch (name)
                {
                    case "ToDateTime":
                        // ToDateTime() -> DateTime
                        if (parameterTypes.Count == 0)
                        {
                            // Produces local midnight of the date with Kind Local, so
                            // DateTimeType's properties read it unchanged; e.g. 4 March becomes 4
                            // March 00:00:00.
                            theResult = new DotNetFunction<DateTime, DateTime>(name, MacroType.DateTime, parameterTypes, (IMacroExecutionContext c, DateTime i) => { if (i.Kind == DateTimeKind.Utc) { i = i.ToLocalTime(); } return new DateTime(i.Year, i.Month, i.Day, 0, 0, 0, DateTimeKind.Local); });
                        }

                        break;

                    case "ToLocalString":
                        // (string) ToLocalString()
                        // (string) ToLocalString(format: <string>)
                        if (parameterTypes.Count == 0)
                        {
                            // "d" is the short date pattern of the current culture, so no time is
                            // shown.
                            theResult = new FormatFunction<DateTime>((DateTime d) => (d.Kind == DateTimeKind.Utc) ? d.ToLocalTime() : d, "d", CultureInfo.CurrentCulture, parameterTypes);
                        }
                        else if (parameterTypes.Count == 1 && object.Equals(parameterTypes[0], MacroType.String))
                        {
                            // Built identically to the no-argument form apart from the parameter
                            // list passed to FormatFunction.
                            theResult = new FormatFunction<DateTime>((DateTime d) => (d.Kind == DateTimeKind.Utc) ? d.ToLocalTime() : d, "d", CultureInfo.CurrentCulture, parameterTypes);
                        }
                        break;

                    // Uses a fixed culture so output does not follow the machine's regional
                    // settings.
                    case "ToInvariantString":
                        // (string) ToInvariantString();
                        // (string) ToInvariantString(format: <string>); 
                        if (parameterTypes.Count == 0)
                        {
                            // 1053 is Swedish, which uses YYYY-MM-DD
                            theResult = new FormatFunction<DateTime>((DateTime d) => (d.Kind == DateTimeKind.Utc) ? d.ToLocalTime() : d, "d", CultureInfo.GetCultureInfo(1053), parameterTypes);
                        }
                        else if (parameterTypes.Count == 1 && object.Equals(parameterTypes[0], MacroType.String))
                        {
                            // 1053 is Swedish, which uses YYYY-MM-DD
                            theResult = new FormatFunction<DateTime>((DateTime d) => (d.Kind == DateTimeKind.Utc) ? d.ToLocalTime() : d, "d", CultureInfo.GetCultureInfo(1053), parameterTypes);
                        }

                        break;
                }
            }

            // Null when nothing matched, letting the caller report an unknown member.
            return theResult;
        }
    }
}
