/*
 * View model for editing a macro document. It mirrors the document's data model fields (macro
 * text, version range, group, comment, region filter, MetaMatcher, entity availability) into
 * bindable properties and writes each edit back. A nested language service re-lexes and re-parses
 * the editor text on every change. After a 300 ms quiet period it runs declaration, type and flow
 * checks on the thread pool, then publishes errors and a function table. That table drives the
 * candidate and selected entry points, and parse errors combine with per-property IDataErrorInfo
 * results into the model's IsValid flag. Colorizing, bracket matching, references and tooltips all
 * read the tokens and parse tree cached by the latest parse.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using ZallaRen;
using ZallaRen.Analytics.Providers.Macro;
using ZallaRen.Analytics.Providers.Macro.Types;
using ZallaRen.Analytics.Providers.Macro.Visitors;
using ZallaRen.Browse.Actions;
using ZallaRen.Communication;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Utilities;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.ViewModels;
using Antlr4.Runtime;
using Antlr4.Runtime.Tree;
using Antlr4.Runtime.Misc;
using ICSharpCode.AvalonEdit.Rendering;
using ICSharpCode.AvalonEdit.Document;
using System.Windows;
using ZallaRen.AnalyticsProperties;
using ICSharpCode.AvalonEdit;
using System.Windows.Media;
using ZallaRen.Common.AntlrHelpers;

namespace Belnetor.MainApp.Modules.MacroActivity.ViewModels
{
    /// <summary>
    /// Implements IDataErrorInfo so bound controls query per-property errors through the indexer.
    /// Those results and the macro parse result share m_validationErrors, and
    /// MacroDataModel.IsValid is true only while that set is empty.
    /// </summary>
    public sealed class MacroDocumentViewModel : ViewModel<IView<MacroDocumentViewModel>>, IDocumentViewModel,
        IHeaderInfoProvider<DocumentHeaderInfo>, IDataErrorInfo
    {
        /// <summary>
        /// Lazy, so ListGroups is first called when ExistingGroups is read; the same task is reused
        /// on every later read.
        /// </summary>
        private readonly Lazy<Task<IReadOnlyList<string>>> m_existingGroups;
        private readonly MacroLanguage m_codeEditorLanguage;
        /// <summary>
        /// Names of properties currently in error. It starts with "MetaMatcher", so the model
        /// counts as invalid until the indexer is asked about MetaMatcher and finds no error.
        /// FunctionTableChanged adds or removes "Macro".
        /// </summary>
        private readonly HashSet<string> m_validationErrors = new() { "MetaMatcher" };
        private string m_macro;
        private IReadOnlyList<EntryPointViewModel> m_existingEntryPoints = Array.Empty<EntryPointViewModel>();
        /// <summary>
        /// The range starts as 1 to int.MaxValue; VersionEnd labels int.MaxValue as "Always".
        /// </summary>
        private int m_selectedVersionStart = 1;
        private int m_selectedVersionEnd = int.MaxValue;
        /// <summary>
        /// Latest function table published by the language service, keyed by signature; replaced on
        /// each FunctionTableChanged.
        /// </summary>
        private Dictionary<FunctionSignature, MacroFunction> m_functionTable;
        private string m_group;
        private string m_comment;
        private string m_regionFilter;
        private string m_metaMatcher;
        private bool m_isAvailableForEntities;

        public MacroDocumentViewModel(IView<MacroDocumentViewModel> view, IFileDocument document,
            IMacroDocumentViewState state, IMacroProvider macroProvider, IForeground foreground,
            IMacroTypeLoader macroTypeLoader, IErrorSink errorSink, Func<MacroExecutionContext> contextFactory)
            : base(view)
        {
            State = state;

            // The cast requires the supplied document to be a MacroDocument; any other
            // IFileDocument throws InvalidCastException here.
            MacroDocument = (MacroDocument)document;
            // Subscribing before the State check means a later switch to Ready is still seen by
            // HandleDocumentChanged.
            MacroDocument.PropertyChanged += HandleDocumentChanged;
            // An already loaded document is initialized now; otherwise HandleDocumentChanged calls
            // Initialize once State becomes Ready.
            if (MacroDocument.State == DocumentState.Ready)
            {
                Initialize();
            }

            m_existingGroups = new Lazy<Task<IReadOnlyList<string>>>(macroProvider.ListGroups);

            // The language service builds its type context through contextFactory each time it
            // validates, and reports unexpected validation failures to errorSink.
            m_codeEditorLanguage = new MacroLanguage(document.Resolver, foreground, macroTypeLoader, errorSink, contextFactory);
            m_codeEditorLanguage.FunctionTableChanged += FunctionTableChanged;
            // Either end of the version range writes the pair back to the model and re-raises the
            // other end's option list. VersionEnd begins at the selected start and VersionStart
            // stops at the selected end, so each list depends on the other choice.
            Observe(nameof(SelectedVersionStart), () =>
            {
                MacroDocument.MacroDataModel.Version = (SelectedVersionStart, SelectedVersionEnd);
                OnPropertyChanged(nameof(VersionEnd));
            });
            Observe(nameof(SelectedVersionEnd), () =>
            {
                MacroDocument.MacroDataModel.Version = (SelectedVersionStart, SelectedVersionEnd);
                OnPropertyChanged(nameof(VersionStart));
            });
            // Re-raising ExistingEntryPoints makes the view re-query the indexer, whose "no entry
            // point chosen" rule applies only while entity availability is on.
            Observe(nameof(IsAvailableForEntities), ForceEntryPointValidation);

            // The view is given its model last, after every field and observer is in place.
            view.Model = this;
        }

        /// <summary>
        /// Runs after each completed parse or validation. It records the table, sets or clears the
        /// Macro error, recomputes IsValid, rebuilds the selected entry points and then rebuilds
        /// the candidate list.
        /// </summary>
        private void FunctionTableChanged(object sender, MacroLanguage.FunctionTableEventArgs e)
        {
            m_functionTable = e.FunctionTable;
            // Errors is null when no error list has been published; null > 0 is false, so Macro
            // then counts as valid.
            if (m_codeEditorLanguage.Errors?.Count > 0)
            {
                m_validationErrors.Add(nameof(Macro));
            }
            else
            {
                m_validationErrors.Remove(nameof(Macro));
            }

            MacroDocument.MacroDataModel.IsValid = m_validationErrors.None();

            // Entry points are matched as the ToString form of each function.
            var functionParameters = m_functionTable.Values.Select(f => f.ToString()).ToHashSet();
            // Keeps only functions that still exist and were either in the snapshot or already
            // selected. Example: snapshot {f(a)}, selected {g()}, table {f(a), h()} gives {f(a)}.
            // Here g() is dropped because it is gone, and h() is not added because nobody selected
            // it.
            MacroDocument.MacroDataModel.EntryPoints = functionParameters.Where(ep => EntryPointSnapshot.Contains(ep) || MacroDocument.MacroDataModel.EntryPoints
                .Contains(ep)).ToReadOnlySet();

            // Candidates are functions returning the "System" store's "Document+Result" type whose
            // parameters are all entity or double types, sorted by entry point. A null ReturnType
            // fails the first comparison and is excluded.
            ExistingEntryPoints = m_functionTable.Values.Where(v => (v.ReturnType?.Store == "System") && (v.ReturnType.Name == "Document+Result") &&
                                                                    v.ParameterList.All(t => t is EntityType || t is DoubleType))
                .Select(f => new EntryPointViewModel(this, f.ToDisplayString(), f.ToString()))
                .OrderBy(vm => vm.EntryPoint)
                .ToList();
        }

        /// <summary>
        /// Explicit implementation exposes the typed view as a plain object for the document host.
        /// </summary>
        object IDocumentViewModel.View { get { return View; } }

        public IDocument Document => MacroDocument;

        public IReadOnlyList<EntryPointViewModel> ExistingEntryPoints
        {
            get => m_existingEntryPoints;
            set => UpdateProperty(ref m_existingEntryPoints, value);
        }
        
        public string Macro
        {
            get => m_macro;
            set
            {
                // The model is written only when UpdateProperty reports a change, so re-setting
                // the same text leaves MacroDataModel.Macro untouched.
                if (UpdateProperty(ref m_macro, value) == false)
                {
                    return;
                }
                MacroDocument.MacroDataModel.Macro = Macro;
            }
        }

        public int SelectedVersionStart
        {
            get => m_selectedVersionStart;
            set => UpdateProperty(ref m_selectedVersionStart, value);
        }

        public int SelectedVersionEnd
        {
            get => m_selectedVersionEnd;
            set => UpdateProperty(ref m_selectedVersionEnd, value);
        }

        /// <summary>
        /// Offers 1 up to min(MacroVersion, selected end). Example: MacroVersion 5 with end
        /// "Always" gives 1..5; with end 3 it gives 1..3.
        /// </summary>
        public IEnumerable VersionStart => Enumerable.Range(1, VersionStartCount())
            .Select(i => new ValueDescription<int>(i, i.ToString()));

        /// <summary>
        /// Starts at min(selected start, MacroVersion) and takes MacroVersion minus that many
        /// values, then appends "Always". Example: MacroVersion 5 and start 2 give 2, 3, 4, Always.
        /// </summary>
        public IEnumerable VersionEnd => Enumerable.Range(MinEnd(), MacroDataModel.MacroVersion - MinEnd())
            .Append(int.MaxValue)
            .Select(i => new ValueDescription<int>(i, i == int.MaxValue ? "Always" : i.ToString()));

        public ICodeEditorLanguage CodeEditorLanguage => m_codeEditorLanguage;

        /// <summary>
        /// Reading Result blocks the caller until the ListGroups task finishes; an exception from
        /// that task surfaces on this read.
        /// </summary>
        public IReadOnlyList<string> ExistingGroups => m_existingGroups.Value.Result;

        public MacroDocument MacroDocument { get; }

        public IMacroDocumentViewState State { get; }

        /// <summary>
        /// A fresh header object is resolved on each read; HandleDocumentChanged re-raises this
        /// property when the document name changes.
        /// </summary>
        public DocumentHeaderInfo HeaderInfo =>
            MacroDocument.Resolver.Resolve<DocumentHeaderInfo>().Initialize(
                MacroDocument.Name, MacroDocument.Path, MacroDocument.State);

        /// <summary>
        /// Raising the change makes the bound view re-run the indexer for ExistingEntryPoints
        /// without altering the list.
        /// </summary>
        public void ForceEntryPointValidation()
        {
            OnPropertyChanged(nameof(ExistingEntryPoints));
        }

        /// <summary>
        /// Whatever is selected now stays re-selectable. If a later parse drops a function from
        /// EntryPoints while the text is broken, it is selected again once the function reappears
        /// in the table.
        /// </summary>
        public void UpdateSnapshot()
        {
            EntryPointSnapshot = MacroDocument.MacroDataModel.EntryPoints;
        }

        /// <summary>
        /// Each query recomputes one column's error, records or clears it in m_validationErrors,
        /// and recomputes IsValid. Validity therefore reflects the last query of every column.
        /// Column names without a rule always return null and clear any entry under that name.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                var result = GetError();

                if (result == null)
                {
                    m_validationErrors.Remove(columnName);
                }
                else
                {
                    m_validationErrors.Add(columnName);
                }
                MacroDocument.MacroDataModel.IsValid = m_validationErrors.None();

                return result;

                string GetError()
                {
                    switch (columnName)
                    {
                        // The when guard means that, with entity availability off,
                        // ExistingEntryPoints matches no case and has no error.
                        case nameof(ExistingEntryPoints) when IsAvailableForEntities:
                            if (ExistingEntryPoints.Any(e => e.Include) == false)
                            {
                                return "No entry point chosen.";
                            }
                            break;
                        // Both names share the check so the message shows on both controls. The
                        // IsAvailableForEntities setter re-raises MetaMatcher so the check reruns
                        // when the flag flips.
                        case nameof(IsAvailableForEntities):
                        case nameof(MetaMatcher):
                            if (IsAvailableForEntities && IsValidMetaMatcher(MetaMatcher) == false)
                            {
                                return "Invalid MetaMatcher.";
                            }
                            break;
                    }

                    return null;
                }
            }
        }

        /// <summary>
        /// The object-level error is always empty; errors are only reported per property.
        /// </summary>
        public string Error => string.Empty;

        public string Group
        {
            get => m_group;
            set
            {
                // Unlike Macro, the model is written even when the value did not change.
                UpdateProperty(ref m_group, value);
                MacroDocument.MacroDataModel.Group = m_group;
            }
        }

        public string Comment
        {
            get => m_comment;
            set
            {
                UpdateProperty(ref m_comment, value);
                MacroDocument.MacroDataModel.Comment = m_comment;
            }
        }

        public string RegionFilter
        {
            get => m_regionFilter;
            set
            {
                UpdateProperty(ref m_regionFilter, value);
                MacroDocument.MacroDataModel.RegionFilter = m_regionFilter;
            }
        }

        public bool IsAvailableForEntities
        {
            get => m_isAvailableForEntities;
            set
            {
                UpdateProperty(ref m_isAvailableForEntities, value);
                MacroDocument.MacroDataModel.IsAvailableForEntities = m_isAvailableForEntities;
                // MetaMatcher validity depends on this flag, so its binding is told to re-query
                // the indexer.
                OnPropertyChanged(nameof(MetaMatcher));
            }
        }

        public string MetaMatcher
        {
            get => m_metaMatcher;
            set
            {
                UpdateProperty(ref m_metaMatcher, value);
                MacroDocument.MacroDataModel.MetaMatcher = m_metaMatcher;
            }
        }

        /// <summary>
        /// Set by Initialize and UpdateSnapshot; FunctionTableChanged reads it to decide which
        /// entry points stay selected.
        /// </summary>
        public IReadOnlySet<string> EntryPointSnapshot { get; private set; }

        /// <summary>
        /// A MetaMatcher is valid only if the non-empty text, taken as UTF-8, deserializes with
        /// DataContractSerializer into a MetaMatcher. Any exception during reading counts as
        /// invalid.
        /// </summary>
        private static bool IsValidMetaMatcher(string metaMatcher)
        {
            if (string.IsNullOrEmpty(metaMatcher))
            {
                return false;
            }

            try
            {
                var serializer = new DataContractSerializer(typeof(MetaMatcher));
                using var memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(metaMatcher));
                var result = serializer.ReadObject(memoryStream);
                return result is MetaMatcher _;
                // ReSharper disable once EmptyGeneralCatchClause
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// A Name change only refreshes the header; a State change re-initializes, but only when
        /// the new state is Ready.
        /// </summary>
        private void HandleDocumentChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(MacroDocument.Name))
            {
                OnPropertyChanged(nameof(HeaderInfo));
            }
            else if (e.PropertyName == nameof(MacroDocument.State) &&
                     MacroDocument.State == DocumentState.Ready)
            {
                Initialize();
            }
        }

        /// <summary>
        /// Copies every model field into the bound properties. Each setter writes the same value
        /// back to the model, and the entry point snapshot is taken from the loaded model.
        /// </summary>
        private void Initialize()
        {
            Macro = MacroDocument.MacroDataModel.Macro;
            SelectedVersionStart = MacroDocument.MacroDataModel.Version.Start;
            SelectedVersionEnd = MacroDocument.MacroDataModel.Version.End;
            Group = MacroDocument.MacroDataModel.Group;
            RegionFilter = MacroDocument.MacroDataModel.RegionFilter;
            Comment = MacroDocument.MacroDataModel.Comment;
            MetaMatcher = MacroDocument.MacroDataModel.MetaMatcher;
            IsAvailableForEntities = MacroDocument.MacroDataModel.IsAvailableForEntities;
            EntryPointSnapshot = MacroDocument.MacroDataModel.EntryPoints;
        }

        /// <summary>
        /// Caps the start choices at the lower of MacroVersion and the selected end.
        /// </summary>
        private int VersionStartCount() => Math.Min(MacroDataModel.MacroVersion, SelectedVersionEnd);

        /// <summary>
        /// The end list begins at the selected start, capped at MacroVersion.
        /// </summary>
        private int MinEnd() => Math.Min(SelectedVersionStart, MacroDataModel.MacroVersion);

        /// <summary>
        /// Editor language service, used from the UI thread, where both DocumentChanged and
        /// ValidateAsync call VerifyAccess. Lexing and parsing run synchronously on every text
        /// change. Semantic checks are debounced and run as work items, and only the newest work
        /// item's result is published.
        /// </summary>
        private sealed class MacroLanguage : ICodeEditorLanguage, IWeakEventListener
        {
            private readonly IResolver m_resolver;
            private readonly IForeground m_foreground;
            private readonly IMacroTypeLoader m_typeLoader;
            private readonly IErrorSink m_errorSink;
            private readonly Func<MacroExecutionContext> m_contextFactory;

            private CodeEditor m_editor;
            private List<CodeError> m_errors;
            /// <summary>
            /// Latest parse awaiting or undergoing validation; null when idle. It is compared by
            /// reference to spot results that a newer edit has made stale.
            /// </summary>
            private WorkItem m_currentWorkItem;
            /// <summary>
            /// Non-null while a 300 ms debounce delay is pending; replaced by each new delay.
            /// </summary>
            private CancellationTokenSource m_delayCancellationTokenSource;
            /// <summary>
            /// Tokens, tree and annotations from the most recent parse or validation; the colorizer
            /// and the bracket and reference searches read them.
            /// </summary>
            private IList<IToken> m_tokens;
            private MacroLanguageParser.MacroContext m_macroContext;
            private EditorAnnotations m_editorAnnotations;

            public MacroLanguage(IResolver resolver, IForeground foreground, IMacroTypeLoader typeLoader,
                IErrorSink errorSink, Func<MacroExecutionContext> contextFactory)
            {
                m_resolver = resolver;
                m_foreground = foreground;
                m_typeLoader = typeLoader;
                m_errorSink = errorSink;
                m_contextFactory = contextFactory;
            }

            /// <summary>
            /// Null whenever the last parse has not produced an error list.
            /// </summary>
            public IList<CodeError> Errors => m_errors?.AsReadOnly();

            public event EventHandler<EventArgs> ErrorsChanged;

            public event EventHandler<FunctionTableEventArgs> FunctionTableChanged;

            /// <summary>
            /// Stops listening to the editor and its current document so the service no longer
            /// reparses on edits.
            /// </summary>
            public void Detach()
            {
                if (m_editor != null)
                {
                    if(m_editor.Document != null)
                    {
                        TextDocumentWeakEventManager.TextChanged.RemoveListener(m_editor.Document, this);
                    }

                    TextEditorWeakEventManager.DocumentChanged.RemoveListener(m_editor, this);
                }

                m_editor = null;
            }

            /// <summary>
            /// Listens for the editor swapping documents and for text changes in the current one.
            /// The first parse is queued on the foreground dispatcher rather than run inline.
            /// </summary>
            public void Attach(CodeEditor editor)
            {
                m_editor = editor;
                TextEditorWeakEventManager.DocumentChanged.AddListener(m_editor, this);
                if(m_editor.Document != null)
                {
                    TextDocumentWeakEventManager.TextChanged.AddListener(m_editor.Document, this);
                    m_foreground.BeginInvoke(DocumentChanged);
                }
            }

            /// <summary>
            /// On a document swap, listens to the new document and reparses it; on a text change,
            /// reparses. Returning false tells the weak event manager the event was not handled.
            /// </summary>
            bool IWeakEventListener.ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
            {
                if (managerType == typeof(TextEditorWeakEventManager.DocumentChanged))
                {
                    if (m_editor.Document != null)
                    {
                        TextDocumentWeakEventManager.TextChanged.AddListener(m_editor.Document, this);
                        DocumentChanged();
                    }
                    return true;
                }
                if (managerType == typeof(TextDocumentWeakEventManager.TextChanged))
                {
                    DocumentChanged();
                    return true;
                }

                return false;
            }

            private void OnErrorsChanged(EventArgs e) => ErrorsChanged?.Invoke(this, e);

            private void OnFunctionTableChanged(FunctionTableEventArgs e) => FunctionTableChanged?.Invoke(this, e);

            public ColorizingTransformer CreateColorizer() => new FormulaColorizingTransformer(this);

            /// <summary>
            /// Clears cached tokens, tree and errors first, so colorizing and searches never use
            /// results from older text.
            /// </summary>
            private async void DocumentChanged()
            {
                TaskUtilities.VerifyAccess();
                m_tokens = null;
                m_macroContext = null;
                m_errors = null;
                if (m_editor is null)
                {
                    return;
                }

                var source = m_editor.Document.Text;
                // Empty text cancels any pending delay and drops the work item. It then publishes
                // cleared errors and an empty function table.
                if (string.IsNullOrEmpty(source))
                {
                    m_delayCancellationTokenSource?.Cancel();
                    m_delayCancellationTokenSource = null;
                    m_currentWorkItem = null;
                    OnErrorsChanged(EventArgs.Empty);
                    OnFunctionTableChanged(new FunctionTableEventArgs(new Dictionary<FunctionSignature, MacroFunction>()));
                    return;
                }

                // One listener collects both lexer and parser errors; the default listeners are
                // removed so errors go only there.
                var lexerErrorListener = new ErrorListener<ErrorData>(ErrorData.Create);
                var lexer = new MacroLanguageLexer(new StringStream(source));
                lexer.RemoveErrorListeners();
                lexer.AddErrorListener(lexerErrorListener);
                var tokenStream = new CommonTokenStream(lexer);
                var parser = new MacroLanguageParser(tokenStream);
                parser.RemoveErrorListeners();
                parser.AddErrorListener(lexerErrorListener);

                var macroContext = parser.macro();
                // Reset and Fill buffer every token up to end of input, including any after where
                // parsing stopped, so the cached list covers the whole text.
                tokenStream.Reset();
                tokenStream.Fill();

                m_macroContext = macroContext;
                m_tokens = tokenStream.GetTokens();
                if (lexerErrorListener.Errors.Count != 0)
                {
                    m_errors = new();
                    foreach (var error in lexerErrorListener.Errors)
                    {
                        int offset = m_editor.Document.GetOffset(error.Line, error.Column + 1);
                        m_errors.Add(new CodeError(offset, 1, error.Message));
                    }

                    // Syntax errors are published at once. Because m_errors is then non-null,
                    // ValidateAsync keeps them instead of its own list, but still publishes
                    // annotations and the function table.
                    m_currentWorkItem = null;
                    OnErrorsChanged(EventArgs.Empty);
                }

                // A pending delay is cancelled and restarted, and with no delay and no work item a
                // new delay starts. While validation runs, only the work item is replaced, and the
                // finished run notices it and validates again. Example: keystrokes 100 ms apart
                // keep restarting the wait, so validation starts 300 ms after the last one.
                bool createWorkItem = false;
                if (m_delayCancellationTokenSource != null)
                {
                    m_delayCancellationTokenSource.Cancel();
                    createWorkItem = true;
                }
                else if (m_currentWorkItem is null)
                {
                    createWorkItem = true;
                }

                m_currentWorkItem = new WorkItem(m_macroContext);
                if (createWorkItem)
                {
                    m_delayCancellationTokenSource = new CancellationTokenSource();
                    var cancellationTokenSource = m_delayCancellationTokenSource;
                    try
                    {
                        await Task.Delay(TimeSpan.FromMilliseconds(300), cancellationTokenSource.Token).ConfigureAwait(true);
                        // A newer change may have replaced the token source during the wait; only
                        // the latest delay proceeds.
                        if (m_delayCancellationTokenSource != cancellationTokenSource ||
                            cancellationTokenSource.IsCancellationRequested)
                        {
                            return;
                        }

                        m_delayCancellationTokenSource = null;
                        ValidateAsync();
                    }
                    catch (OperationCanceledException)
                    {
                    }
                }
            }

            /// <summary>
            /// Validates the current work item, then publishes errors, annotations and function
            /// table if no newer edit arrived. Otherwise it starts again with the newer item.
            /// Errors already set by the syntax pass take priority over the semantic list.
            /// </summary>
            private async void ValidateAsync()
            {
                TaskUtilities.VerifyAccess();
                if(m_currentWorkItem is null)
                {
                    return;
                }
                var workItem = m_currentWorkItem;

                try
                {
                    var errors = await ValidateAsync(workItem).ConfigureAwait(true);
                    if (workItem == m_currentWorkItem)
                    {
                        if (m_errors is null)
                        {
                            m_errors = errors;
                            OnErrorsChanged(EventArgs.Empty);
                        }
                        m_editorAnnotations = workItem.EditorAnnotations;
                        OnFunctionTableChanged(new FunctionTableEventArgs(workItem.Annotations.FunctionTable));
                        m_editor?.TextArea.TextView.Redraw();
                        m_currentWorkItem = null;
                    }
                    else
                    {
                        ValidateAsync();
                    }
                }
                catch (Exception ex)
                {
                    m_errorSink.ReportError(ex, "Failed to parse macro");
                    m_currentWorkItem = null;
                    m_errors = null;
                    OnErrorsChanged(EventArgs.Empty);
                    OnFunctionTableChanged(new FunctionTableEventArgs(new()));
                }
            }

            /// <summary>
            /// Runs the checks off the UI thread in a fixed order. Declarations fill the module
            /// annotations, which the type visitor needs, and the type visitor also records member
            /// types for colorizing; flow checks run last. Errors with no start token are skipped.
            /// Example: start token at 10 and stop token ending at 14 give CodeError(10, 5).
            /// </summary>
            private async Task<List<CodeError>> ValidateAsync(WorkItem workItem)
            {
                // Awaiting the default scheduler continues on the thread pool, so the visitors
                // below do not block the UI.
                await TaskScheduler.Default;

                ErrorListener<ErrorData> errorListener = new(ErrorData.Create);

                var macro = workItem.Macro;

                var declarationsVisitor = new DeclarationsVisitor(null, m_typeLoader, errorListener,
                    workItem.Annotations, CachePreference.DownloadIfExpired);
                await macro.Accept(declarationsVisitor).ConfigureAwait(false);

                var context = m_contextFactory();
                await context.Initialize(null, CachePreference.DownloadIfExpired).ConfigureAwait(false);

                var typeAnnotationsVisitor = new EditorTypeVisitor(
                    context, errorListener, workItem.Annotations, workItem.EditorAnnotations);
                await macro.Accept(typeAnnotationsVisitor).ConfigureAwait(false);

                var flowVisitor = new FlowCheckVisitor(errorListener);
                macro.Accept(flowVisitor);

                List<CodeError> errors = new();
                foreach (var error in errorListener.Errors)
                {
                    var startToken = error.StartToken;
                    if (startToken is null)
                    {
                        continue;
                    }
                    var stopToken = error.StopToken ?? startToken;
                    errors.Add(new CodeError(startToken.StartIndex, stopToken.StopIndex - startToken.StartIndex + 1,
                        error.Message));
                }
                return errors;
            }

            /// <summary>
            /// Colors each line in two passes: first by lexical token type, then by syntax via
            /// ColorizerVisitor. The second pass runs later, so its brushes override the first for
            /// the same characters.
            /// </summary>
            private sealed class FormulaColorizingTransformer : DocumentColorizingTransformer
            {
                private readonly MacroLanguage m_language;

                public FormulaColorizingTransformer(MacroLanguage language)
                {
                    m_language = language;
                }

                protected override void ColorizeLine(DocumentLine line)
                {
                    var tokenStream = m_language.m_tokens;
                    if (tokenStream is null)
                    {
                        return;
                    }

                    int lineNumber = line.LineNumber;
                    int lineStopIndex = line.Offset + line.Length;

                    // Takes tokens that overlap the line, assuming the list is ordered by
                    // position. Only tokens starting on this line are colored, and each range is
                    // clipped to the line.
                    var tokens = tokenStream.SkipWhile(t => t.StopIndex < line.Offset)
                        .TakeWhile(t => t.StartIndex < lineStopIndex);
                    foreach (var token in tokens)
                    {
                        if(token.Line == lineNumber)
                        {
                            int start = Math.Max(token.StartIndex, line.Offset);
                            int end = Math.Min(token.StopIndex + 1, line.EndOffset);
                            Brush brush = null;
                            switch(token.Type)
                            {
                                case 23:
                                case 24:
                                    brush = Brushes.Purple;
                                    break;
                                case 25:
                                    brush = Brushes.IndianRed;
                                    break;
                                case 2 when token.Text?.StartsWithOrdinalIgnoreCase(
                                    "// TODO") == true:
                                    brush = Brushes.Blue;
                                    break;
                                case 1:
                                case 2:
                                    brush = Brushes.Green;
                                    break;
                                case 3:
                                    brush = Brushes.Gray;
                                    break;
                                case 5:
                                case 6:
                                case 7:
                                case 8:
                                case 9:
                                case 10:
                                case 11:
                                case 12:
                                case 13:
                                case 14:
                                case 15:
                                case 16:
                                case 17:
                                case 18:
                                case 19:
                                case 20:
                                    brush = Brushes.RoyalBlue;
                                    break;
                            }

                            if(start < end && brush is not null)
                            {
                                ChangeLinePart(start, end, e =>
                                {
                                    e.TextRunProperties.SetForegroundBrush(brush);
                                });
                            }
                        }
                    }

                    // A new visitor per line walks the tree from the start, so declarations and
                    // imports above the line are known. The callback colors only tokens that start
                    // on this line, clipped to its bounds.
                    var visitor = new ColorizerVisitor(m_language.m_editorAnnotations, lineStopIndex,
                        (t, b) =>
                    {
                        if(t is null)
                        {
                            return;
                        }
                        int start = Math.Max(t.StartIndex, line.Offset);
                        int end = Math.Min(t.StopIndex + 1, line.EndOffset);
                        if (start < end && t.Line == lineNumber)
                        {
                            ChangeLinePart(start, end, e =>
                            {
                                e.TextRunProperties.SetForegroundBrush(b);
                            });
                        }
                    });
                    m_language.m_macroContext.Accept(visitor);
                }
            }

            /// <summary>
            /// Checks the character before the caret for ')' first, then the character at the caret
            /// for '('. It returns a pair only when a partner is found after the opening. An offset
            /// at or past the text length returns null.
            /// </summary>
            public BracketSearchResult FindBrackets(int offset)
            {
                if(m_editor is null || offset < 0)
                {
                    return null;
                }

                int opening = -1;
                int closing = -1;
                var document = m_editor.Document;
                if(offset >= document.TextLength)
                {
                    return null;
                }
                // ReSharper disable once ReplaceSubstringWithRangeIndexer
                if (offset > 0 && document.GetCharAt(offset - 1) == ')')
                {
                    opening = SearchBackward(offset - 1);
                    closing = offset - 1;
                }
                // ReSharper disable once ReplaceSubstringWithRangeIndexer
                else if (offset < document.TextLength && document.GetCharAt(offset) == '(')
                {
                    opening = offset;
                    closing = SearchForward(offset);
                }

                if (opening >= 0 && closing > opening)
                {
                    return new(opening, closing);
                }

                return null;
            }

            /// <summary>
            /// Finds the token containing or ending right at the caret; the StopIndex + 1 bound
            /// lets a caret just after a token still hit it. For type 22 tokens it returns every
            /// token with the same type and text.
            /// </summary>
            public IList<CodeReference> FindReferences(int offset)
            {
                if (m_editor is null || offset < 0 || m_tokens is null)
                {
                    return null;
                }
                int tokenIndex = m_tokens.IndexOf(t => t.StartIndex <= offset && t.StopIndex + 1 >= offset);
                if (tokenIndex >= 0)
                {
                    var token = m_tokens[tokenIndex];
                    if (token.Type == 22)
                    {
                        var text = token.Text;
                        return m_tokens.Where(t => t.Type == token.Type && text == t.Text)
                            .Select(t => new CodeReference(t.StartIndex, t.StopIndex - t.StartIndex + 1)).ToList();
                    }
                }

                return null;
            }

            /// <summary>
            /// Returns the message of the first error whose range covers the offset, or null if
            /// none does or its message is empty.
            /// </summary>
            public object GetToolTipFromOffset(int offset)
            {
                if(offset < 0)
                {
                    return null;
                }

                var error = m_errors?.FirstOrDefault(e => e.Offset <= offset && (e.Offset + e.Length) > offset);
                // The comparison is true both when no error was found (null) and when the message
                // is empty.
                if (error?.Message.IsNullOrEmpty() != false)
                {
                    return null;
                }

                return error.Message;
            }

            public void ReplaceSelection(string newContent, int selectionInNewContentStart, int selectionInNewContentLength)
            {
                // Needs an attached editor; it is not null-checked here.
                m_editor.ReplaceSelection(newContent, selectionInNewContentStart, selectionInNewContentLength);
            }

            public void FocusEditor()
            {
                // Focus moves on the foreground dispatcher after pending work; the editor is
                // re-checked for null when the action runs.
                m_foreground.BeginInvoke(new Action(() =>
                {
                    m_editor?.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
                }));
            }

            /// <summary>
            /// Returns the position in the document of the closing bracket corresponding to the opening bracket at '<paramref name="offset"/>'.
            /// The method assumes that there exists an opening bracket at '<paramref name="offset"/>'.
            /// </summary>
            private int SearchForward(int offset)
            {
                // Without tokens from a parse, no partner can be found.
                if (m_tokens == null)
                {
                    return -1;
                }
                // Counts depth from the token after the one at the offset: type 31 raises it and
                // type 32 lowers it. Example: from depth 1, tokens 31, 32, 32 go 2, 1, 0, and the
                // last token's stop index is returned.
                int current = m_tokens.IndexOf(t => t.StartIndex <= offset && t.StopIndex >= offset);
                int bracketCount = 1;
                for (int index = current + 1; index < m_tokens.Count; index++)
                {
                    var token = m_tokens[index];
                    if (token.Type == 32)
                    {
                        bracketCount--;
                    }
                    else if (token.Type == 31)
                    {
                        bracketCount++;
                    }

                    if (bracketCount == 0)
                    {
                        return token.StopIndex;
                    }
                }

                return -1;
            }

            /// <summary>
            /// Mirror of SearchForward, walking backward from the token at the offset. Type 32
            /// raises the depth and type 31 lowers it, and the start index of the token that
            /// reaches zero is returned.
            /// </summary>
            private int SearchBackward(int offset)
            {
                if (m_tokens == null)
                {
                    return -1;
                }
                int current = m_tokens.IndexOf(t => t.StartIndex <= offset && t.StopIndex >= offset);
                int bracketCount = 1;
                for (int index = current - 1; index >= 0; index--)
                {
                    var token = m_tokens[index];
                    if (token.Type == 32)
                    {
                        bracketCount++;
                    }
                    else if (token.Type == 31)
                    {
                        bracketCount--;
                    }

                    if (bracketCount == 0)
                    {
                        return token.StartIndex;
                    }
                }

                return -1;
            }

            /// <summary>
            /// Walks the parse tree for one line, tracking nested variable scopes and imported type
            /// names to choose identifier brushes. Child visiting stops after a true result or at
            /// rule nodes beyond the line.
            /// </summary>
            private sealed class ColorizerVisitor : MacroLanguageBaseVisitor<bool>
            {
                /// <summary>
                /// Imported names or aliases seen so far in the walk; VisitAccess colors matches
                /// blue.
                /// </summary>
                private readonly HashSet<string> m_typeNames = new();
                private readonly Action<IToken, Brush> m_changeLinePart;
                private readonly EditorAnnotations m_annotations;
                private readonly int m_lineStop;
                /// <summary>
                /// Innermost scope; functions and blocks push a new one and pop it when their visit
                /// ends.
                /// </summary>
                private Scope m_currentScope;

                public ColorizerVisitor(EditorAnnotations annotations, int lineStop, Action<IToken, Brush> changeLinePart)
                {
                    m_annotations = annotations;
                    m_lineStop = lineStop;
                    m_changeLinePart = changeLinePart;
                }

                public override bool VisitCall(MacroLanguageParser.CallContext context)
                {
                    IToken token = context.IDENTIFIER()?.Symbol;
                    m_changeLinePart(token, Brushes.LightSeaGreen);
                    return base.VisitCall(context);
                }

                public override bool VisitMemberCall(MacroLanguageParser.MemberCallContext context)
                {
                    IToken token = context.IDENTIFIER()?.Symbol;
                    m_changeLinePart(token, Brushes.LightSeaGreen);
                    return base.VisitMemberCall(context);
                }

                /// <summary>
                /// Uses the member types recorded by the last published validation. A member typed
                /// as a type is blue, others purple, and either an identifier or a string literal
                /// token is colored.
                /// </summary>
                public override bool VisitMemberAccess(MacroLanguageParser.MemberAccessContext context)
                {
                    if (m_annotations is not null && m_annotations.MemberTypes.TryGetValue(context, out var memberType) &&
                        memberType is MacroTypeType)
                    {
                        IToken token = context.IDENTIFIER()?.Symbol ?? context.STRING_LITERAL()?.Symbol;
                        m_changeLinePart(token, Brushes.Blue);
                    }
                    else
                    {
                        IToken token = context.IDENTIFIER()?.Symbol ?? context.STRING_LITERAL()?.Symbol;
                        m_changeLinePart(token, Brushes.Purple);
                    }

                    return base.VisitMemberAccess(context);
                }

                public override bool VisitPropertyAssignment(MacroLanguageParser.PropertyAssignmentContext context)
                {
                    IToken token = context.IDENTIFIER()?.Symbol;
                    m_changeLinePart(token, Brushes.Purple);
                    return base.VisitPropertyAssignment(context);
                }

                /// <summary>
                /// The scope opened here holds the parameters, and finally restores the outer scope
                /// even if visiting throws.
                /// </summary>
                public override bool VisitFunctionDeclaration(MacroLanguageParser.FunctionDeclarationContext context)
                {
                    CreateScope();
                    try
                    {
                        IToken token = context.name;
                        m_changeLinePart(token, Brushes.LightSeaGreen);
                        return base.VisitFunctionDeclaration(context);
                    }
                    finally
                    {
                        PopScope();
                    }
                }

                public override bool VisitBlock(MacroLanguageParser.BlockContext context)
                {
                    CreateScope();
                    try
                    {
                        return base.VisitBlock(context);
                    }
                    finally
                    {
                        PopScope();
                    }
                }

                public override bool VisitParameter(MacroLanguageParser.ParameterContext context)
                {
                    var identifier = context.IDENTIFIER()?.GetText();
                    if (identifier is not null)
                    {
                        m_currentScope.DefineVariable(identifier);
                        m_changeLinePart(context.IDENTIFIER()?.Symbol, Brushes.Purple);
                    }
                    return base.VisitParameter(context);
                }

                /// <summary>
                /// A name defined in this or any enclosing scope is purple, else an imported type
                /// name is blue; anything else keeps its lexical color.
                /// </summary>
                public override bool VisitAccess(MacroLanguageParser.AccessContext context)
                {
                    var identifier = context.IDENTIFIER();
                    if (identifier is not null)
                    {
                        string name = identifier.GetText();
                        if (m_currentScope.IsVariableDefined(name))
                        {
                            m_changeLinePart(identifier.Symbol, Brushes.Purple);
                        }
                        else if (m_typeNames.Contains(name))
                        {
                            m_changeLinePart(identifier.Symbol, Brushes.Blue);
                        }
                    }

                    return base.VisitAccess(context);
                }

                public override bool VisitDeclaration(MacroLanguageParser.DeclarationContext context)
                {
                    var identifier = context.IDENTIFIER();
                    if (identifier is not null)
                    {
                        string name = identifier.GetText();
                        m_currentScope.DefineVariable(name);
                        m_changeLinePart(identifier.Symbol, Brushes.Purple);
                    }
                    return base.VisitDeclaration(context);
                }

                public override bool VisitVariableAssignment(MacroLanguageParser.VariableAssignmentContext context)
                {
                    m_changeLinePart(context.IDENTIFIER()?.Symbol, Brushes.Purple);
                    return base.VisitVariableAssignment(context);
                }

                public override bool VisitDefinedType(MacroLanguageParser.DefinedTypeContext context)
                {
                    foreach (var symbol in context.IDENTIFIER())
                    {
                        m_changeLinePart(symbol.Symbol, Brushes.Blue);
                    }

                    foreach (var symbol in context.DOT())
                    {
                        m_changeLinePart(symbol.Symbol, Brushes.Blue);
                    }

                    return base.VisitDefinedType(context);
                }

                public override bool VisitImportDeclaration(MacroLanguageParser.ImportDeclarationContext context)
                {
                    foreach (var symbol in context.DOT())
                    {
                        m_changeLinePart(symbol.Symbol, Brushes.DodgerBlue);
                    }

                    foreach (var symbol in context.IDENTIFIER())
                    {
                        m_changeLinePart(symbol.Symbol, Brushes.DodgerBlue);
                    }

                    return base.VisitImportDeclaration(context);
                }

                public override bool VisitStore(MacroLanguageParser.StoreContext context)
                {
                    m_changeLinePart(context.IDENTIFIER()?.Symbol, Brushes.DodgerBlue);
                    return base.VisitStore(context);
                }

                /// <summary>
                /// Records the alias identifier when present, otherwise the last identifier of the
                /// item, as a type name for later accesses. Example: identifiers a, b, C with no
                /// alias record "C".
                /// </summary>
                public override bool VisitImportItem(MacroLanguageParser.ImportItemContext context)
                {
                    foreach (var symbol in context.DOT())
                    {
                        m_changeLinePart(symbol.Symbol, Brushes.DodgerBlue);
                    }

                    foreach (var symbol in context.IDENTIFIER())
                    {
                        m_changeLinePart(symbol.Symbol, Brushes.DodgerBlue);
                    }

                    var identifiers = context.IDENTIFIER().Select(i => i.GetText()).ToList();
                    var alias = context.alias()?.IDENTIFIER();
                    string name;
                    if (alias is not null)
                    {
                        m_changeLinePart(alias.Symbol, Brushes.DodgerBlue);
                        name = alias.GetText();
                    }
                    else
                    {
                        name = identifiers.LastOrDefault();
                    }

                    if (name is not null)
                    {
                        m_typeNames.Add(name);
                    }

                    return base.VisitImportItem(context);
                }

                /// <summary>
                /// Stops after a true child result. A rule node that starts at or after the end of
                /// the line has its children skipped, which keeps each per-line walk out of later
                /// code.
                /// </summary>
                protected override bool ShouldVisitNextChild(IRuleNode node, bool currentResult)
                {
                    if (currentResult)
                    {
                        return false;
                    }

                    if (node is ParserRuleContext context)
                    {
                        if (context.Start.StartIndex >= m_lineStop)
                        {
                            return false;
                        }
                    }
                    return true;
                }

                /// <summary>
                /// A true result from any child makes the whole node's result true.
                /// </summary>
                protected override bool AggregateResult(bool aggregate, bool nextResult)
                {
                    return aggregate || nextResult;
                }

                private void CreateScope() => m_currentScope = new(m_currentScope);

                private void PopScope() => m_currentScope = m_currentScope.EnclosingScope;
            }

            /// <summary>
            /// Variable scope whose lookups walk outward through EnclosingScope, so inner blocks
            /// see outer declarations.
            /// </summary>
            private sealed class Scope : Scope<Scope>
            {
                private readonly HashSet<string> m_variables = new();

                public Scope(Scope enclosingScope) : base(enclosingScope)
                {
                }

                public bool IsVariableDefined(string name)
                {
                    for (var scope = this; scope is not null; scope = scope.EnclosingScope)
                    {
                        if (scope.m_variables.Contains(name))
                        {
                            return true;
                        }
                    }

                    return false;
                }

                public void DefineVariable(string name)
                {
                    m_variables.Add(name);
                }
            }

            public sealed class FunctionTableEventArgs : EventArgs
            {
                public FunctionTableEventArgs(Dictionary<FunctionSignature, MacroFunction> functions)
                {
                    // A null table is rejected so handlers can enumerate FunctionTable without
                    // checks.
                    FunctionTable = functions ?? throw new ArgumentNullException(nameof(functions));
                }

                public Dictionary<FunctionSignature, MacroFunction> FunctionTable { get; }
            }
        }

        /// <summary>
        /// One per parse: the tree plus empty annotation containers that validation fills. Its
        /// reference identity tells whether a finished validation is still current.
        /// </summary>
        private sealed class WorkItem
        {
            public WorkItem(MacroLanguageParser.MacroContext macro)
            {
                Macro = macro;
            }

            public MacroLanguageParser.MacroContext Macro { get; }

            public ModuleAnnotations Annotations { get; } = new();

            public EditorAnnotations EditorAnnotations { get; } = new();
        }

        /// <summary>
        /// Maps access and member-access parse nodes, by reference, to their resolved types for the
        /// colorizer.
        /// </summary>
        private sealed class EditorAnnotations
        {
            public IDictionary<IRuleNode, MacroType> MemberTypes { get; } = new Dictionary<IRuleNode, MacroType>();
        }

        /// <summary>
        /// Extends the type check by storing each access and member-access result type into the
        /// editor annotations under its parse node.
        /// </summary>
        private sealed class EditorTypeVisitor : TypeVisitor
        {
            private readonly EditorAnnotations m_editorAnnotations;

            public EditorTypeVisitor(IMacroExecutionContext context, IErrorListener<ErrorData> errorListener,
                ModuleAnnotations annotations, EditorAnnotations editorAnnotations) :
                base(context, errorListener, annotations)
            {
                m_editorAnnotations = editorAnnotations;
            }

            public override async Task<MacroType> VisitAccess(MacroLanguageParser.AccessContext context)
            {
                var type = await base.VisitAccess(context).ConfigureAwait(false);
                m_editorAnnotations.MemberTypes[context] = type;
                return type;
            }

            public override async Task<MacroType> VisitMemberAccess(MacroLanguageParser.MemberAccessContext context)
            {
                var type = await base.VisitMemberAccess(context).ConfigureAwait(false);
                m_editorAnnotations.MemberTypes[context] = type;
                return type;
            }
        }
    }
}
