/*
 * Loads user macro modules from file storage. TryLoadType finds the Macro storage definition whose
 * SeriesPrefix equals the store, turns the name parts into a .mbndm path and reads the XML
 * document. It then extracts the Macro element's text and compiles it through ParseMacro into a
 * ModuleType holding the module's function table. ParseMacro runs a preprocessor, an ANTLR lexer
 * and parser, then three visitors in a fixed order, all sharing one error listener and one
 * ModuleAnnotations. A missing directory or file is logged as a warning and yields null, while
 * other exceptions propagate.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ZallaRen.Analytics.Providers.Macro.Visitors;
using ZallaRen.Common;
using ZallaRen.Common.AntlrHelpers;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.FileStorage;
using ZallaRen.FileStorage.Remote;

namespace ZallaRen.Analytics.Providers.Macro
{
    public sealed class FileStorageMacroTypeProvider : MacroTypeProvider
    {
        private readonly ILogger m_logger;
        private readonly IResolver m_resolver;
        private readonly IMacroTypeLoader m_typeLoader;
        private readonly IProviderConfigurationSource m_providerConfigurationSource;
        private readonly IMacroFileRepository m_macroFileRepository;
        /// <summary>
        /// Called once per parse, so each macro is type-checked against a fresh execution context.
        /// </summary>
        private readonly Func<MacroExecutionContext> m_contextFactory;

        public FileStorageMacroTypeProvider(ILogger logger, IResolver resolver, IMacroTypeLoader macroTypeLoader, IProviderConfigurationSource providerConfigurationSource, IMacroFileRepository macroFileRepository, Func<MacroExecutionContext> contextFactory)
        {
            m_logger = logger;
            m_resolver = resolver;
            m_typeLoader = macroTypeLoader;
            m_providerConfigurationSource = providerConfigurationSource;
            m_macroFileRepository = macroFileRepository;
            m_contextFactory = contextFactory;
        }

        private async Task<Dictionary<FunctionSignature, Types.MacroFunction>> ParseMacro(LoaderContext loaderContext, string macroExpression, CachePreference cachePreference)
        {
            // This one listener instance is handed to the preprocessor, lexer, parser and every
            // visitor.
            var errorListener = new BailErrorListener<ErrorData>(ErrorData.Create);
            // Supplies values for the VERSION and NAMESPACE symbols, taken from the macro data
            // model.
            var preprocessor = new Preprocessor(new Dictionary<string, string>
            {
                ["VERSION"] = MacroDataModel.MacroVersion.ToString(),
                ["NAMESPACE"] = MacroDataModel.XmlNamespace.NamespaceName,
            });
            preprocessor.ErrorListener = errorListener;
            var result = preprocessor.Parse(macroExpression);

            var lexer = new MacroLanguageLexer(new StringStream(result));
            // Removing ANTLR's default console listener sends lexer and parser errors only to the
            // shared listener.
            lexer.RemoveErrorListeners();
            lexer.AddErrorListener(errorListener);

            var parser = new MacroLanguageParser(new Antlr4.Runtime.CommonTokenStream(lexer));
            parser.RemoveErrorListeners();
            parser.AddErrorListener(errorListener);

            // Parses from the macro start rule and produces the tree that all three visitors walk.
            var macro = parser.macro();

            var annotations = new ModuleAnnotations();
            // DeclarationsVisitor runs first so that the shared annotations hold the declarations
            // before TypeVisitor, which receives the same annotations, walks the tree.
            var declarationsVisitor = new DeclarationsVisitor(loaderContext, m_typeLoader, errorListener, annotations, cachePreference);
            await macro.Accept(declarationsVisitor).ConfigureAwait(false);

            var context = m_contextFactory();
            // The context is initialised with a null first argument and the caller's cache
            // preference before TypeVisitor uses it.
            await context.Initialize(null, cachePreference).ConfigureAwait(false);
            var typeVisitor = new TypeVisitor(context, errorListener, annotations);

            await macro.Accept(typeVisitor).ConfigureAwait(false);

            var flowCheckVisitor = new FlowCheckVisitor(errorListener);
            // The flow check is not awaited. The returned FunctionTable is whatever the visitors
            // recorded in the shared annotations.
            macro.Accept(flowCheckVisitor);
            return annotations.FunctionTable;
        }

        public override async Task<MacroType> TryLoadType(LoaderContext loaderContext, string store, IReadOnlyList<string> names, CachePreference cachePreference)
        {
            var configuration = await m_providerConfigurationSource.LoadConfiguration().ConfigureAwait(false);
            // The first Macro definition whose SeriesPrefix equals the store wins; null means this
            // provider does not serve the store.
            var definition = configuration.ListDefinitions(StorageGroup.Macro).FirstOrDefault(v => v.SeriesPrefix == store);
            if (definition == null)
                return null;
            var name = string.Join(".", names);
            // For example, names ["Rates","Curve"] give the name "Rates.Curve" and the path
            // "Rates/Curve.mbndm" under the definition's path.
            var macroPath = definition.Path.Combine($"{string.Join("/", names)}.mbndm");
            try
            {
                var document = await m_macroFileRepository.LoadContent(macroPath, System.Threading.CancellationToken.None).ConfigureAwait(false);
                // If either element is missing, ?. produces a null XElement, and the explicit
                // string cast of that yields null.
                var macroExpression = (string) document.Element(MacroDataModel.XmlNamespace + "Document")?.Element(MacroDataModel.XmlNamespace + "Macro");
                var functions = await ParseMacro(loaderContext, macroExpression, cachePreference).ConfigureAwait(false);
                return new Types.ModuleType(store, name, functions);
            }
            catch (DirectoryNotFoundException e)
            {
                // Only these two exceptions are turned into null; parse or other failures escape
                // to the caller.
                m_logger.LogWarning(e, $"Directory for macro {store}.{name} not found.");
                return null;
            }
            catch (FileNotFoundException e)
            {
                m_logger.LogWarning(e, $"File for macro {store}.{name} not found.");
                return null;
            }
        }
    }
}
