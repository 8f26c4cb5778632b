using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using ZallaRen.Analytics.Analyses.SeriesList;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;

namespace ZallaRen.DataSeries.FormulaLanguage
{
    /// <summary>
    /// The user defined functions that formulas call: the user's own function library, kept as an
    /// XML file in the user's file store on the server (a Function element per definition, its
    /// declaration <c>name(a, b) = expression</c> as text), and the provider of its functions once
    /// parsed. Both are loaded once, and again after Reset.
    /// </summary>
    public sealed class FunctionProviderSource : IFunctionProviderSource
    {
        private const string FileId = "/private/filestore/functions.config";

        private readonly IFileTransactionLoader m_loader;
        private readonly FormulaProvider m_formulaProvider;
        private readonly object m_lock = new object();
        private CachePreference m_cachePreference = CachePreference.DownloadIfExpired;
        private Task<IReadOnlyCollection<IFunctionDefinitionResult>>? m_definitions;
        private Task<IFunctionProvider>? m_functions;

        public FunctionProviderSource(IFileTransactionLoader loader, FormulaProvider formulaProvider)
        {
            m_loader = loader;
            m_formulaProvider = formulaProvider;
        }

        public Task<IReadOnlyCollection<IFunctionDefinitionResult>> LoadDefinitions()
        {
            lock (m_lock)
            {
                m_definitions = m_definitions is { IsFaulted: true } ? null : m_definitions;
                return m_definitions ??= Load(m_cachePreference);
            }
        }

        public Task<IFunctionProvider> FunctionsAsync()
        {
            lock (m_lock)
            {
                // Functions parsed without the library of a failed download are parsed again then.
                m_functions = m_functions is { IsFaulted: true } || m_definitions is { IsFaulted: true } ? null : m_functions;
                return m_functions ??= Parse(LoadDefinitions());
            }
        }

        public void Reset(bool avoidCache)
        {
            lock (m_lock)
            {
                m_cachePreference = avoidCache ? CachePreference.AvoidCache : CachePreference.DownloadIfExpired;
                m_definitions = null;
                m_functions = null;
            }
        }

        private async Task<IReadOnlyCollection<IFunctionDefinitionResult>> Load(CachePreference cachePreference)
        {
            // A user who has stored no functions yet has no file: an empty library. Any other
            // error fails this load only; the next call downloads again.
            if (!(await m_loader.Download(FileId, cachePreference, CancellationToken.None).ConfigureAwait(false)).Result(out var document, out var error)
                && error.InnerException is not WebConnectorException { StatusCode: HttpStatusCode.NotFound })
            {
                throw error;
            }

            return new[] { new UserFunctions(m_loader, document?.Root) };
        }

        private async Task<IFunctionProvider> Parse(Task<IReadOnlyCollection<IFunctionDefinitionResult>> definitions)
        {
            // A definition may call those before it; one that does not parse is left out.
            var provider = new SeriesListFunctionProvider(null!, m_formulaProvider);
            IReadOnlyCollection<IFunctionDefinitionResult> libraries;
            try
            {
                libraries = await definitions.ConfigureAwait(false);
            }
            catch (DownloadException)
            {
                // The documents calculate without the user's functions until the library loads.
                return provider;
            }

            foreach (var library in libraries)
            {
                provider.Initialize(library.Definitions.Select(d => (d.FunctionDefinition, library.Id)), library.Name, null!);
            }

            return provider;
        }

        /// <summary>
        /// The user's library: global (it serves every document) and writable; storing uploads the
        /// file as a new version of the one read.
        /// </summary>
        private sealed class UserFunctions : IFunctionDefinitionResult
        {
            private readonly IFileTransactionLoader m_loader;
            private readonly string m_versionTag;

            public UserFunctions(IFileTransactionLoader loader, XElement? root)
            {
                m_loader = loader;
                m_versionTag = (string?)root?.Attribute("Version") ?? string.Empty;
                Definitions = (root?.Elements("Function") ?? Enumerable.Empty<XElement>())
                    .Select(f => ((string)f.Attribute("Name")!, new FunctionDefinition((string?)f.Attribute("Description") ?? string.Empty, f.Value, (string?)f.Attribute("Group") ?? string.Empty,
                        (int?)f.Attribute("SortOrder") ?? -1, (int?)f.Attribute("Version") ?? -1, (string?)f.Attribute("ObsoleteAndReplacedBy"))))
                    .ToList();
            }

            public string Id => "user";

            public string Name => "My functions";

            public bool IsReadOnly => false;

            public bool IsGlobal => true;

            public IEnumerable<(string Name, FunctionDefinition FunctionDefinition)> Definitions { get; }

            public async Task StoreDefinitions(IReadOnlyCollection<(string Name, FunctionDefinition FunctionDefinition)> definitions)
            {
                var root = new XElement("Functions", definitions.Select(d => new XElement("Function",
                    new XAttribute("Name", d.Name), new XAttribute("Description", d.FunctionDefinition.Description ?? string.Empty), new XAttribute("Group", d.FunctionDefinition.Group ?? string.Empty),
                    new XAttribute("SortOrder", d.FunctionDefinition.SortOrder), new XAttribute("Version", d.FunctionDefinition.Version),
                    d.FunctionDefinition.ObsoleteAndReplacedBy == null ? null : new XAttribute("ObsoleteAndReplacedBy", d.FunctionDefinition.ObsoleteAndReplacedBy),
                    d.FunctionDefinition.Expression)));
                (await m_loader.Upload(FileId, m_versionTag, new XDocument(root)).ConfigureAwait(false)).Result();
                m_loader.ExpireItem(FileId);
            }

            public IDictionary<string, DownloadResult<IEntityContent>> DocumentEntities { get; } = new Dictionary<string, DownloadResult<IEntityContent>>();

            public IDictionary<string, DownloadResult<string>> DocumentLists { get; } = new Dictionary<string, DownloadResult<string>>();

            public Dictionary<string, string> VariableDescriptions { get; } = new Dictionary<string, string>();

            public Dictionary<string, FormulaDocumentVariable> DocumentVariables { get; } = new Dictionary<string, FormulaDocumentVariable>();
        }
    }
}
