/*
 * View model for a dialog that turns the current search filters and search text into a request,
 * posts it as JSON to a web API, and shows the code samples that come back. Initialize drives the
 * flow: CreateSearchRequest sorts the filter lists into entity types, discontinued state and
 * attribute constraints, and ExtractFilters folds those constraints into must-have and must-exist
 * sets. HandleGenerateCommand then sends the request and stores the reply in CodeSamples or
 * ErrorText. Replacing CodeSamples picks a SelectedCodeSamples entry, whose text is what
 * VisibleCodeSample exposes and CopyCommand places on the clipboard, so copying is enabled only
 * while a sample is selected.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using ZallaRen;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.Communication.Entity;
using ZallaRen.EntityList;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Modules.SearchFiltering.ViewModel;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using Prism.Commands;

namespace Belnetor.MainApp.Modules.SearchActivity.ViewModels
{
    public class SearchCodeSampleViewModel : WindowViewModelBase<IDialogView<SearchCodeSampleViewModel>>
    {
        /// <summary>
        /// Supplies WebApiServerUrl, which is read again on every request.
        /// </summary>
        private readonly ISearchCodeSamplesConfiguration m_searchCodeSamplesConfiguration;

        private readonly IWebConnectorProxySelector m_proxySelector;

        private readonly IClipboardAccessor m_clipboard;

        /// <summary>
        /// Resolves the entity-state and entity-type lists to their attribute values.
        /// </summary>
        private readonly EntityListManager m_entityListManager;
        /// <summary>
        /// Handed to any SearchEntityList built in CreateSearchRequest.
        /// </summary>
        private readonly IResolver m_resolver;

        /// <summary>
        /// Appended by plain string concatenation to WebApiServerUrl to form the POST target.
        /// </summary>
        private const string ApiUri = "/utilities/getsearchcodesamples";

        private IEnumerable<CodeSampleResponse>? m_codeSamples;

        private CodeSampleResponse? m_selectedCodeSamples;

        private string m_errorText = string.Empty;

        public SearchCodeSampleViewModel(IDialogView<SearchCodeSampleViewModel> view, ISearchCodeSamplesConfiguration searchCodeSamplesConfiguration, IWebConnectorProxySelector proxySelector, IClipboardAccessor clipboard, EntityListManager entityListManager, IResolver resolver)
            : base(view, nameof(SearchCodeSampleViewModel), null, null)
        {
            // The CanExecute predicate reads VisibleCodeSample, which stays null until samples
            // arrive, so the command reports disabled until a sample is selected.
            CopyCommand = new DelegateCommand(HandleCopyCommand, CanHandleCopyCommand);
            m_searchCodeSamplesConfiguration = searchCodeSamplesConfiguration;
            m_proxySelector = proxySelector;
            m_clipboard = clipboard;
            m_entityListManager = entityListManager;
            m_resolver = resolver;
            ((IView<SearchCodeSampleViewModel>)view).Model = this;
        }

        public DelegateCommand CopyCommand { get; }

        /// <summary>
        /// Casts the view, so it throws InvalidCastException when the view is not a WPF Window.
        /// </summary>
        public Window Window => (Window)base.View;

        public IEnumerable<CodeSampleResponse>? CodeSamples
        {
            get => m_codeSamples;
            set
            {
                // The old collection decides the selection. With nothing shown yet, the first new
                // sample is selected. Otherwise the current language is kept: a Python selection
                // stays Python when the new list holds C# and Python, and falls back to the first
                // sample when no match exists.
                if (m_codeSamples == null || !m_codeSamples.Any())
                {
                    // An empty new collection gives a null selection, which disables copying.
                    SelectedCodeSamples = value!.FirstOrDefault();
                }
                else
                {
                    SelectedCodeSamples = value!.FirstOrDefault(x => x.ProgrammingLanguage == SelectedCodeSamples?.ProgrammingLanguage)
                        ?? value.FirstOrDefault();
                }

                // The selection is set before the field, so its notifications are raised ahead of
                // the CodeSamples notification.
                m_codeSamples = value;

                OnPropertyChanged(nameof(CodeSamples));
            }
        }

        public CodeSampleResponse? SelectedCodeSamples
        {
            get => m_selectedCodeSamples;
            set
            {
                m_selectedCodeSamples = value;

                // VisibleCodeSample is derived from the selection, so its change is raised here
                // too.
                OnPropertyChanged(nameof(SelectedCodeSamples));
                OnPropertyChanged(nameof(VisibleCodeSample));

                // Re-queries CanHandleCopyCommand so the copy button follows whether a sample is
                // selected.
                CopyCommand.RaiseCanExecuteChanged();
            }
        }

        public string? VisibleCodeSample => SelectedCodeSamples?.CodeSample;

        public string ErrorText
        {
            get => m_errorText;
            // Set by HandleGenerateCommand when the server answers with any status other than 200.
            set => UpdateProperty(ref m_errorText, value);
        }

        public async Task Initialize(SearchFiltersViewModel filtering, SearchSuggestionViewModel searchSuggestion)
        {
            // An InvalidOperationException from conflicting filters is thrown before any HTTP call
            // and propagates to the caller.
            SearchRequest searchRequest = await CreateSearchRequest(filtering, searchSuggestion).ConfigureAwait(false);
            await HandleGenerateCommand(searchRequest).ConfigureAwait(false);
        }

        public async Task HandleGenerateCommand(SearchRequest request)
        {
            // Each call creates and disposes its own client, configured with the selected web
            // proxy; both the request and the response bodies are JSON.
            string serverUrl = m_searchCodeSamplesConfiguration.WebApiServerUrl;
            using HttpClient client = HttpClientFactory.CacheLevelDefault(m_proxySelector.WebProxy);
            client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));

            string jsonAsString = JsonSerializer.Serialize(request);

            // The body is the UTF-8 bytes of the serialized request; ByteArrayContent carries no
            // content type of its own, so one is added explicitly.
            ByteArrayContent httpContent = new ByteArrayContent(Encoding.UTF8.GetBytes(jsonAsString));
            httpContent.Headers.Add("Content-Type", "application/json");

            using var response = await client.PostAsync(serverUrl + ApiUri, httpContent)
                .ConfigureAwait(false);
            // Only 200 counts as success, and any other status goes to ErrorText: for example, 500
            // with reason Internal Server Error gives "500: Internal Server Error".
            if (response.StatusCode == HttpStatusCode.OK)
            {
                var responseBody = await response.Content.ReadAsStreamAsync().ConfigureAwait(false);
                // Case-insensitive matching lets camel-case JSON names fill the PascalCase
                // response properties.
                var codes = await JsonSerializer
                    .DeserializeAsync<CodeSampleResponse[]>(responseBody, new JsonSerializerOptions { PropertyNameCaseInsensitive = true })
                    .ConfigureAwait(false);
                // Assigning through the property rather than the field runs the selection logic
                // and raises change notifications.
                CodeSamples = codes;
            }
            else
            {
                ErrorText = $"{(int)response.StatusCode}: {response.ReasonPhrase}";
            }
        }

        #region Copy To Clipboard

        public void HandleCopyCommand()
        {
            // Checked again so that a direct call with no selection does nothing.
            if (VisibleCodeSample != null)
            {
                m_clipboard.SetClipboardDataObject(VisibleCodeSample);
            }
        }

        public bool CanHandleCopyCommand()
        {
            return VisibleCodeSample != null;
        }

        #endregion

        private async Task<SearchRequest> CreateSearchRequest(SearchFiltersViewModel filtering, SearchSuggestionViewModel searchSuggestion)
        {
            // No cancellation is offered; the token only satisfies the resolver calls.
            CancellationToken token = CancellationToken.None;
            // Attribute-value lists paired with their include flag; they feed both the built
            // SearchEntityList and the extracted filters.
            List<(IEntityList List, bool Included)> filterLists = new List<(IEntityList, bool)>();
            List<string> entityTypes = new List<string>();
            // Set when a plain list of series is chosen instead of building a search list.
            IEntityList? searchEntityList = null;
            bool includeDiscontinued = false;
            // Null until the first entity-type list fixes whether types are included or excluded;
            // every later entity-type list must use the same flag.
            bool? includeEntityTypes = null;

            foreach ((IEntityList list, bool included) in filtering.GetEntityLists())
            {
                if (list.EntityType == "EntityState")
                {
                    // A later entity-state list overwrites the value from an earlier one.
                    includeDiscontinued = await GetDiscontinuedStateValue(list, included, token).ConfigureAwait(false);
                }
                else if (list.EntityType == "EntityType")
                {
                    if (includeEntityTypes != null && included != includeEntityTypes.Value)
                    {
                        throw new InvalidOperationException("You cannot have both included and excluded entity types");
                    }
                    includeEntityTypes = included;
                    entityTypes.AddRange(await GetEntityTypes(list, token).ConfigureAwait(false));
                }
                else if (list is IAttributeValueList)
                {
                    // Attribute filters and a series list exclude each other in either order. This
                    // check covers a series list seen first, and the check in the else branch
                    // covers attribute lists seen first.
                    if (searchEntityList != null)
                    {
                        throw new InvalidOperationException("Lists of series cannot be combined with other filters or search queries");
                    }
                    filterLists.Add((list, included));
                }
                else
                {
                    if (filterLists.Count > 0)
                    {
                        throw new InvalidOperationException("Lists of series cannot be combined with other filters or search queries");
                    }
                    if (!included)
                    {
                        throw new InvalidOperationException("Lists of series cannot be excluded");
                    }
                    // A later included series list replaces an earlier one.
                    searchEntityList = list;
                }
            }
            // Without a series list, the collected types, flags and attribute lists form the
            // search list; the include flag defaults to true when no entity-type list was seen.
            if (searchEntityList == null)
            {
                searchEntityList = new SearchEntityList(entityTypes, includeEntityTypes ?? true, null, null, null, filterLists, includeDiscontinued)
                {
                    Resolver = m_resolver
                };
            }

            Dictionary<string, object> mustHave = new Dictionary<string, object>();
            Dictionary<string, object> mustNotHave = new Dictionary<string, object>();
            HashSet<string> mustExist = new HashSet<string>();
            HashSet<string> mustNotExist = new HashSet<string>();
            // Both extractions write into the same four collections. Value maps keep the first
            // entry per entity type, and the sets absorb repeats, so overlap between the two
            // sources adds nothing twice.
            ExtractFilters(filterLists, mustHave, mustNotHave, mustExist, mustNotExist);
            // Holds both for the list built above and for a chosen series list that is itself a
            // SearchEntityList.
            if (searchEntityList is SearchEntityList searchList)
            {
                ExtractFilters(searchList.Filters, mustHave, mustNotHave, mustExist, mustNotExist);
            }

            // A single SearchFilter carries every constraint, and the search text comes straight
            // from the suggestion view model.
            SearchRequest result = new SearchRequest
            {
                IncludeDiscontinued = includeDiscontinued,
                Filters = new[]
                {
                    new SearchFilter
                    {
                        EntityTypes = entityTypes.ToArray(),
                        MustHaveValues = mustHave,
                        MustNotHaveValues = mustNotHave,
                        MustHaveAttributes = mustExist.ToArray(),
                        MustNotHaveAttributes = mustNotExist.ToArray(),
                        Text = searchSuggestion.SearchText,
                    }
                }
            };
            return result;
        }

        private static void ExtractFilters(IReadOnlyList<(IEntityList List, bool Included)> filters, Dictionary<string, object> mustHave, Dictionary<string, object> mustNotHave, HashSet<string> mustExist, HashSet<string> mustNotExist)
        {
            // Each list becomes a constraint on its entity type. An empty static list means the
            // attribute must or must not exist; a non-empty one lists the required or forbidden
            // values. Lists of unmatched types are ignored.
            foreach ((IEntityList list, bool included) in filters)
            {
                switch (list)
                {
                    case StaticAttributeValueList savl:
                        if (included)
                        {
                            // Dictionary.Add throws on a repeated key, so a type already mapped
                            // keeps its first values, and a second included list for the same type
                            // is dropped.
                            if (!mustHave.ContainsKey(savl.EntityType))
                            {
                                // For example, an included list for Color with no values adds
                                // Color to mustExist, while one holding Red and Blue maps Color to
                                // those values.
                                if (savl.AttributeValues.Count == 0)
                                {
                                    mustExist.Add(savl.EntityType);
                                }
                                else
                                {
                                    mustHave.Add(savl.EntityType, savl.AttributeValues);
                                }
                            }
                        }
                        else
                        {
                            if (!mustNotHave.ContainsKey(savl.EntityType))
                            {
                                if (savl.AttributeValues.Count == 0)
                                {
                                    mustNotExist.Add(savl.EntityType);
                                }
                                else
                                {
                                    mustNotHave.Add(savl.EntityType, savl.AttributeValues);
                                }
                            }
                        }
                        break;
                    // Same rules as above, with the list's entity names serving as the values.
                    case StaticAttributeEntityList saEl:
                        if (included)
                        {
                            if (!mustHave.ContainsKey(saEl.EntityType))
                            {
                                if (saEl.EntityNames.Count == 0)
                                {
                                    mustExist.Add(saEl.EntityType);
                                }
                                else
                                {
                                    mustHave.Add(saEl.EntityType, saEl.EntityNames);
                                }
                            }
                        }
                        else
                        {
                            if (!mustNotHave.ContainsKey(saEl.EntityType))
                            {
                                if (saEl.EntityNames.Count == 0)
                                {
                                    mustNotExist.Add(saEl.EntityType);
                                }
                                else
                                {
                                    mustNotHave.Add(saEl.EntityType, saEl.EntityNames);
                                }
                            }
                        }
                        break;
                    // The list covers every value of the type, so only presence is constrained.
                    case AllAttributeValueList aall:
                        if (included)
                        {
                            mustExist.Add(aall.EntityType);
                        }
                        else
                        {
                            mustNotExist.Add(aall.EntityType);
                        }
                        break;
                }
            }
        }

        private async Task<bool> GetDiscontinuedStateValue(IEntityList list, bool included, CancellationToken cancellationToken)
        {
            var resolved = await m_entityListManager.ResolveAttributeValueList(list, cancellationToken).ConfigureAwait(false);
            // Item1 of the resolved tuple holds the list's values, each cast to an EntityState.
            foreach (DictionaryAttributeValue value in resolved.Item1)
            {
                // Any non-Active state makes the result follow the include flag: {Active,
                // Discontinued} gives true when included and false when excluded. A list holding
                // only Active values, or none, gives false.
                if ((EntityState)value.Value! != EntityState.Active)
                {
                    return included;
                }
            }
            return false;
        }

        private async Task<IEnumerable<string>> GetEntityTypes(IEntityList list, CancellationToken cancellationToken)
        {
            var resolved = await m_entityListManager.ResolveAttributeValueList(list, cancellationToken).ConfigureAwait(false);
            // Each value is cast to string; the Select is lazy, so the casts run when the caller's
            // AddRange enumerates it.
            return resolved.Item1.Select(v => (string)v.Value!);
        }
    }
}
