/*
 * Formats a macro value of an IFormattable type as text: the unwrapped instance is passed through
 * the adjustment delegate, then formatted with the stored culture, and the result is wrapped as a
 * macro String.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZallaRen.Analytics.Providers.Macro.Instances;

namespace ZallaRen.Analytics.Providers.Macro.Types
{
    public class FormatFunction<T> : MacroMember where T : IFormattable
    {
        public FormatFunction(Func<T,T> adjust, string format, IFormatProvider formatProvider,
            IReadOnlyList<MacroType> parameterList) : base("ToInvariantString", MacroType.String, parameterList)
        {
            Adjust = adjust;
            Format = format;
            FormatProvider = formatProvider;
        }

        private Func<T,T> Adjust { get; }
        
        private string Format { get; }
        
        private IFormatProvider FormatProvider { get; }
        
        protected override Task<MacroInstance> InvokeOverride(IMacroExecutionContext context, MacroInstance instance, IReadOnlyList<MacroInstance> arguments) {
            T target = Adjust(instance.Unwrap<T>());
            string format = Format;
            // One argument supplies the format string at call time; otherwise the stored format is
            // used, and the integer lookups store null, which gives the general format.
            if (arguments.Count == 1) {
                format = arguments[0].Unwrap<string>();
            }
            string result = target.ToString(format, FormatProvider);
            return Task.FromResult((MacroInstance)new DotNetInstance<string>(MacroType.String, result));
        }
    }
}
