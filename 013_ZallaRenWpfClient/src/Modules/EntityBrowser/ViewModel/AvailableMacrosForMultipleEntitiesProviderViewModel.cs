/*
 * Rebuilds AvailableMacros for a selection: the distinct primary names are loaded from the entity
 * catalog. The macro provider then lists the macros that fit the found entities, together with the
 * entities each macro does not fit. Each macro gets the calls, built by
 * AvailableMacrosProvider.MacroCall, for the entities it fits.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Analytics.Providers.Macro;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Translations;
using ZallaRen.Communication;
using ZallaRen.DataSeries;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.Modules.EntityBrowser.ViewModel
{
    /// <summary>
    /// The macros offered for the entities selected together in a browser: each macro that fits
    /// them, with the macro call for every selected entity it fits (<c>#macro(name)</c>).
    /// </summary>
    public sealed class AvailableMacrosForMultipleEntitiesProviderViewModel : ViewModelBase
    {
        private readonly IMacroProvider m_macroProvider;
        private readonly IEntityCatalog m_entityCatalog;
        private readonly IErrorSink m_errorSink;

        public AvailableMacrosForMultipleEntitiesProviderViewModel(IMacroProvider macroProvider, IEntityCatalog entityCatalog, IErrorSink errorSink)
        {
            m_macroProvider = macroProvider;
            m_entityCatalog = entityCatalog;
            m_errorSink = errorSink;
        }

        public ObservableCollection<MultipleMacroDefinitionViewModel> AvailableMacros { get; } = new();

        /// <summary>
        /// Replaces the offered macros by those for the given selection (none for no selection).
        /// </summary>
        public async void LoadAvailableMacrosForMultiple(IEnumerable<IEntityIdentifier>? entities)
        {
            // Cleared before any check, so an empty selection or a failure leaves none of a former
            // selection's macros.
            AvailableMacros.Clear();
            // Null names are dropped and duplicates merged, so a series selected twice is loaded
            // once; a null selection or no names stops here.
            var names = entities?.Select(e => e.PrimaryName).Where(n => n != null).Distinct().ToList();
            if (names is not { Count: > 0 })
                return;

            try
            {
                var loaded = await Task.WhenAll(m_entityCatalog.LoadEntitiesAsync(names, new CalculationContext(CachePreference.DownloadIfExpired), CancellationToken.None)).ConfigureAwait(true);
                // Names the catalog could not resolve give a null Data and are left out; if none
                // resolve, no macros are listed.
                var found = loaded.Select(r => r.Data).Where(e => e != null).ToList();
                if (found.Count == 0)
                    return;

                foreach (var (definition, nonMatching) in await m_macroProvider.ListMacrosMatchingAll(found!).ConfigureAwait(true))
                {
                    // Except removes the entities the macro does not fit; for example, found A, B
                    // and C with B not fitting gives #m(A) and #m(C).
                    var calls = found.Except(nonMatching)
                        .Select(e => AvailableMacrosProvider.MacroCall(definition, e!.PrimaryName))
                        .ToList();
                    AvailableMacros.Add(new MultipleMacroDefinitionViewModel(calls) { Definition = definition });
                }
            }
            catch (System.Exception exception)
            {
                // The method is async void, so failures from loading or listing are reported here
                // instead of reaching the caller.
                m_errorSink.ReportError(exception, "Unable to load the macros for the selected series");
            }
        }
    }
}
