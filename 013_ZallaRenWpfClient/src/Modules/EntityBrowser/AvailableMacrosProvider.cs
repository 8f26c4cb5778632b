/*
 * Fills the AvailableMacros of each time series row from the macro provider in one request for all
 * rows, then marks each row as finished. Each macro is offered as a call on that row's series
 * built by MacroCall, which the multiple-selection view model also uses.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ZallaRen.Analytics.Providers.Macro;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Translations;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.Modules.EntityBrowser
{
    /// <summary>
    /// Gives each series row the macros whose meta matcher its attributes fit, each as the macro
    /// call for the row's series (<c>#macro(name)</c>).
    /// </summary>
    public sealed class AvailableMacrosProvider : IAvailableMacrosProvider
    {
        private readonly IMacroProvider m_macroProvider;
        private readonly IErrorSink m_errorSink;

        public AvailableMacrosProvider(IMacroProvider macroProvider, IErrorSink errorSink)
        {
            m_macroProvider = macroProvider;
            m_errorSink = errorSink;
        }

        public async void LoadAvailableMacros(IEnumerable<EntityInstanceThatHasAnInstanceViewModel> entities)
        {
            // Rows without an entity or of another type are skipped and keep their current state.
            var rows = entities.Where(e => e.Entity != null && e.EntityType == "TimeSeries").ToList();
            if (rows.Count == 0)
                return;

            try
            {
                // The lists come back in the order of the meta attributes passed, so Zip pairs
                // each row with its own list; any surplus on either side is dropped.
                var macros = await m_macroProvider.ListMacros(rows.Select(e => e.MetaAttributes), CancellationToken.None).ConfigureAwait(true);
                foreach (var (row, definitions) in rows.Zip(macros))
                {
                    // Cleared first so that a reload replaces the macros rather than appending to
                    // them.
                    row.AvailableMacros.Clear();
                    foreach (var definition in definitions)
                    {
                        row.AvailableMacros.Add(new MultipleMacroDefinitionViewModel(new[] { MacroCall(definition, row.PrimaryName) })
                        {
                            Definition = definition
                        });
                    }

                    row.FinishedLoadingMacros = true;
                }
            }
            catch (System.Exception exception)
            {
                // As an async void method its caller cannot observe failures, so they go to the
                // error sink; rows handled before the failure keep their macros.
                m_errorSink.ReportError(exception, "Unable to load the macros of the series");
            }
        }

        /// <summary>
        /// The series that the macro makes of the named series: "#macro(name)".
        /// </summary>
        internal static IEntityIdentifier MacroCall(MacroDefinition definition, string primaryName)
        {
            // For a macro named growth and series ABC, the call is "#growth(ABC)".
            var call = "#" + definition.Name + "(" + primaryName + ")";
            // The call string serves as both the translated title and the primary name of a time
            // series entity.
            return new EntityViewModel(new StringWithTranslation(call), call, "TimeSeries");
        }
    }
}
