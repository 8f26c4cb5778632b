/*
 * Turns a macro call written as a series name into a function signature and locates the macro file
 * whose entry point matches it. ParseName builds an ANTLR parse tree. GetFunctionSignature
 * converts each argument into an instance, loading entities and their types for names and wrapping
 * numbers as doubles. FindMacro searches the macro storage folders for that signature, and
 * GetRegionFilter chains all three steps and returns the found file's region filter.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Analytics.Providers.Macro.Instances;
using Antlr4.Runtime;
using ZallaRen.Common;
using ZallaRen.Common.AntlrHelpers;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Entities.Macro;
using ZallaRen.Common.Extensions;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.DataSeries;
using ZallaRen.DataSeries.FormulaLanguage;
using ZallaRen.FileStorage;
using FunctionSignature = ZallaRen.Analytics.Providers.Macro.FunctionSignature;

namespace ZallaRen.Analytics.Providers.Macro
{
    public sealed class MacroUtilities : IMacroRegionFilterProvider
    {
        private readonly IEntityCatalog m_entityCatalog;
        private readonly IMacroTypeLoader m_macroTypeLoader;
        private readonly Common.Logging.ILogger m_logger;
        private readonly IStorageRepository m_storageRepository;

        public MacroUtilities(
            IEntityCatalog entityCatalog,
            IMacroTypeLoader macroTypeLoader,
            Common.Logging.ILogger logger,
            IStorageRepository storageRepository)
        {
            m_entityCatalog = entityCatalog;
            m_macroTypeLoader = macroTypeLoader;
            m_logger = logger;
            m_storageRepository = storageRepository;
        }

        public async Task<string> GetRegionFilter(string macroExpression)
        {
            // Any failure, from a syntax error to a missing or duplicated macro, is logged at
            // debug level and turns into a null result.
            try
            {
                MacroCallParser.SingleMacroContext callContext = ParseName(macroExpression);

                var signatureAndArguments = await GetFunctionSignature(callContext, null, CancellationToken.None)
                    .ConfigureAwait(false);

                var (macroStore, macroName, macroPath, macroMeta) = await FindMacro(signatureAndArguments.signature,
                        CachePreference.DownloadIfExpired)
                    .ConfigureAwait(false);

                return macroMeta.RegionFilter;
            }
            catch (Exception e)
            {
                m_logger.LogDebug(e, $"Macro expression {macroExpression} not found.");
            }

            return null;
        }

        /// <summary>
        /// Parses a series name that is a single macro call, e.g. #pergdp(uscpi, 4); a syntax error
        /// throws.
        /// </summary>
        public static MacroCallParser.SingleMacroContext ParseName(string name)
        {
            var errorListener = new BailErrorListener<ErrorData>(new ErrorListener<ErrorData>(ErrorData.Create));
            var lexer = new MacroCallLexer(new StringStream(name));
            // The default listeners are removed so errors reach only the bail listener, which the
            // lexer and the parser share.
            lexer.RemoveErrorListeners();
            lexer.AddErrorListener(errorListener);
            var parser = new MacroCallParser(new CommonTokenStream(lexer));
            parser.RemoveErrorListeners();
            parser.AddErrorListener(errorListener);
            return parser.singleMacro();
        }

        public static string GetMacroName(MacroCallParser.SingleMacroContext context)
        {
            // Returns the token text with its leading character, e.g. #pergdp;
            // GetFunctionSignature strips that first character.
            return context.MACRONAME().GetText();
        }

        public async Task<(FunctionSignature signature, IReadOnlyList<MacroInstance> arguments)> GetFunctionSignature(
            MacroCallParser.SingleMacroContext context,
            CalculationContext calculationContext,
            CancellationToken cancellationToken)
        {
            var arguments = await context.value()
                .Select(value =>
                {
                    // Nested macros, quoted identifiers and plain identifiers all become strings
                    // and are then treated as entity names. Numbers are parsed with the invariant
                    // culture, so a dot is always the decimal separator, as in 4.5.
                    return value switch
                    {
                        MacroCallParser.MacroContext g => (object) g.GetText(),
                        MacroCallParser.QuotedIdentifierContext g => (object) Identifier.Unquote(g.STRING().GetText()),
                        MacroCallParser.IdentifierContext g => (object) g.ID().GetText(),
                        MacroCallParser.NumberContext g => (object) double.Parse(g.NUMBER().GetText(),
                            CultureInfo.InvariantCulture),
                        _ => throw new ArgumentException("Unknown context", nameof(value))
                    };
                })
                .SliceAndSplice<object, bool, MacroInstance>(e => e is string,
                    async (key, group) =>
                    {
                        // The grouping predicate puts strings under the true key, and this
                        // delegate maps each group to instances.
                        if (key)
                        {
                            var loadResults = await Task.WhenAll(
                                    m_entityCatalog.LoadEntitiesAsync(group.Cast<string>(), calculationContext,
                                        cancellationToken))
                                .ConfigureAwait(false);

                            // Each load result is unwrapped with Result, which receives a factory
                            // that wraps a failure in a DownloadException with the same message.
                            var entities = loadResults.Select(e =>
                                    e.Result(ex => new DownloadException(ex.Message, ex)))
                                .ToArray();

                            // Each entity's macro type is looked up in the System store under
                            // EntityTypes and the entity's EntityType, with no loader context, so
                            // entities of the same kind share one cache key.
                            var tasks = entities.Select(e =>
                                    m_macroTypeLoader.TryLoadType(null, "System",
                                        new[] {"EntityTypes", e.EntityType},
                                        calculationContext.CachePreferenceOrDownloadIfExpired()))
                                .ToArray();

                            await Task.WhenAll(tasks).ConfigureAwait(false);

                            // Zip pairs each type task with the entity at the same position; all
                            // tasks have already completed, so Result does not block.
                            return tasks.Zip(entities, (t, e) => new DotNetInstance<IEntity>(t.Result, e));
                        }
                        else
                        {
                            // Numeric arguments are wrapped as instances of the built-in Double
                            // type.
                            return group.Select(o => new DotNetInstance<double>(MacroType.Double, (double) o));
                        }
                    })
                .ConfigureAwait(false);

            // Example: #pergdp(uscpi, 4) yields the name pergdp, plus the parameter types of the
            // entity instance for uscpi and of the Double instance for 4.
            var signature = new FunctionSignature(GetMacroName(context).Substring(1),
                arguments.Select(a => a.InstanceType).ToList());

            return (signature, arguments);
        }

        public async Task<(string seriesPrefix, string name, string moniker, MacroFileMeta)>
            FindMacro(FunctionSignature signature, CachePreference cachePreference)
        {
            string stringSignature = signature.ToString();

            // Folders are searched in listing order and the first folder with a match wins, so a
            // macro in an earlier folder hides one with the same signature in a later folder.
            foreach (var folder in await m_storageRepository.ListDirectories(StorageGroup.Macro, cachePreference)
                         .ConfigureAwait(false))
            {
                var files = await folder.ListFiles(cachePreference).ConfigureAwait(false);

                var parsedFiles = files
                    .Select(f => (f.Metadata.MacroFileMeta, path: f.Path))
                    .SelectMany(v =>
                    {
                        // Files whose metadata fails MacroProvider.IsValid contribute nothing;
                        // each entry point of a valid file becomes one candidate.
                        if (!MacroProvider.IsValid(v.MacroFileMeta))
                            return Array.Empty<(MacroFileMeta, Mri, string)>();

                        return v.MacroFileMeta.EntryPoints.Select(e => (v.MacroFileMeta, v.path, e));
                    });

                // Entry points are compared with the signature text ignoring case.
                var file = parsedFiles
                    .Where(v => v.Item3.Equals(stringSignature, StringComparison.OrdinalIgnoreCase))
                    .SingleIfOnlyOneOrDefault(out bool multiple);

                if (file.Item1 != null)
                {
                    // The moniker is null for the System prefix and the folder Id otherwise; the
                    // name is the file name without its extension.
                    return (folder.SeriesPrefix, file.Item2.FileNameWithoutExtension,
                        folder.SeriesPrefix == "System" ? null : folder.Id, file.Item1);
                }

                // Several matches in one folder throw rather than picking one.
                if (multiple)
                    throw new InvalidOperationException("Duplicate macros in the same store found!");
            }

            // Reached only when no folder had a match.
            throw new FileNotFoundException($"Macro not found {stringSignature}");
        }
    }
}
