/*
 * Loads a macro module for a store from file storage and compiles it into a function table.
 * TryLoadType finds the macro directory definition whose series prefix equals the store. It reads
 * the XML document at the name path and takes the text of its Document/Macro element. ParseMacro
 * then preprocesses, lexes and parses that text, and runs three visitors over the one tree in a
 * fixed order: declarations, types, then flow checks. All stages share one bail error listener,
 * and the declaration and type passes share one annotations object whose function table becomes
 * the result, wrapped in a ModuleType. A missing directory or file is logged as a warning and
 * yields null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Analytics.Providers.Macro.Types;
using ZallaRen.Analytics.Providers.Macro.Visitors;
using ZallaRen.Common;
using ZallaRen.Common.AntlrHelpers;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.FileStorage;
using ZallaRen.FileStorage.Remote;
using Antlr4.Runtime;
using Antlr4.Runtime.Tree;

namespace ZallaRen.Analytics.Providers.Macro
{
    public sealed class FileStorageMacroTypeProvider : MacroTypeProvider
    {
        readonly ILogger m_logger;
        readonly IResolver m_resolver;
        readonly IMacroTypeLoader m_typeLoader;
        readonly IProviderConfigurationSource m_providerConfigurationSource;
        readonly IMacroFileRepository m_macroFileRepository;
        readonly Func<MacroExecutionContext> m_contextFactory;

        public FileStorageMacroTypeProvider(
            ILogger logger,
            IResolver resolver,
            IMacroTypeLoader macroTypeLoader,
            IProviderConfigurationSource providerConfigurationSource,
            IMacroFileRepository macroFileRepository,
            Func<MacroExecutionContext> contextFactory)
        {
            m_logger = logger;
            m_resolver = resolver;
            m_typeLoader = macroTypeLoader;
            m_providerConfigurationSource = providerConfigurationSource;
            m_macroFileRepository = macroFileRepository;
            m_contextFactory = contextFactory;
        }

        public override async Task<MacroType?> TryLoadType(
            LoaderContext loaderContext,
            string store,
            IReadOnlyList<string> names,
            CachePreference cachePreference)
        {
            var config = await m_providerConfigurationSource.LoadConfiguration().ConfigureAwait(false);
            // Only the first definition in the Macro group with a matching prefix is used; if
            // there is none, the store is not handled here and the method returns null.
            var directoryDefinition = config.ListDefinitions(StorageGroup.Macro).FirstOrDefault(v => v.SeriesPrefix == store);
            if (directoryDefinition is null)
            {
                return null;
            }

            // For names ["a", "b"], path is "a.b" (used in the module and log text) and the file
            // is "a/b.mbndm" under the directory's path.
            var path = string.Join(".", names);
            var file = directoryDefinition.Path.Combine(string.Join("/", names) + ".mbndm");
            try
            {
                var doc = await m_macroFileRepository.LoadContent(file, CancellationToken.None).ConfigureAwait(false);
                // content is null when either the Document or the Macro element is absent.
                var content = (string?)doc.Element(MacroDataModel.XmlNamespace + "Document")?.Element(MacroDataModel.XmlNamespace + "Macro");
                
                var funcTable = await ParseMacro(loaderContext, content, cachePreference).ConfigureAwait(false);
                return new ModuleType(store, path, funcTable);
            }
            catch (System.IO.DirectoryNotFoundException e)
            {
                m_logger.LogWarning(e,$"Directory for macro {store}.{path} not found.");
                return null;
            }
            catch (System.IO.FileNotFoundException e)
            {
                m_logger.LogWarning(e,$"File for macro {store}.{path} not found.");
                return null;
            }
        }

        async Task<Dictionary<FunctionSignature, MacroFunction>> ParseMacro(LoaderContext loaderContext, string macroExpression, CachePreference cachePreference)
        {
            // The same listener instance goes to the preprocessor, lexer, parser and every
            // visitor, so errors from any stage are reported the same way.
            var bailErrorListener = new BailErrorListener<ErrorData>(new ErrorListener<ErrorData>(ErrorData.Create));

            // The preprocessor gets VERSION and NAMESPACE defined from the data model before
            // lexing sees the text.
            var preprocessor = new Preprocessor(new Dictionary<string, string>
            {
                ["VERSION"] = MacroDataModel.MacroVersion.ToString(),
                ["NAMESPACE"] = MacroDataModel.XmlNamespace.NamespaceName,
            })
            {
                ErrorListener = bailErrorListener
            };

            var preparsed = preprocessor.Parse(macroExpression);

            var lexer = new MacroLanguageLexer(new StringStream(preparsed));
            // The default listeners are removed so that lexer errors reach only the bail listener.
            lexer.RemoveErrorListeners();
            lexer.AddErrorListener(bailErrorListener);

            var parser = new MacroLanguageParser(new CommonTokenStream(lexer));
            parser.RemoveErrorListeners();
            parser.AddErrorListener(bailErrorListener);

            var tree = parser.macro();

            var annotations = new ModuleAnnotations();
            var declVisitor = new DeclarationsVisitor(loaderContext, m_typeLoader, bailErrorListener, annotations, cachePreference);
            // The declaration pass runs first; the type pass receives the same annotations after
            // it.
            await tree.Accept(declVisitor).ConfigureAwait(false);

            var context = m_contextFactory();
            // A new execution context comes from the factory for each parse and must be
            // initialized before the type visitor uses it.
            await context.Initialize(null, cachePreference, null).ConfigureAwait(false);

            var typeVisitor = new TypeVisitor(context, bailErrorListener, annotations);
            await tree.Accept(typeVisitor).ConfigureAwait(false);

            var flowVisitor = new FlowCheckVisitor(bailErrorListener);
            tree.Accept(flowVisitor);

            return annotations.FunctionTable;
        }
    }
}
