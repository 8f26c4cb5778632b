/*
 * Hosts the main client shell window: it forwards routed commands that no element handled to the
 * view model, hides the window instead of closing it while visible, and accepts dropped document
 * files. It also blocks keyboard input while a capture control reports capturing, and builds an
 * internal debug context menu. The constructor wires the visibility, command and capture handlers,
 * so everything later depends on `Model` being set by the base class. Debug actions resolve their
 * services from `Model.Resolver` on demand, and several of them block on task results on the UI
 * thread.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

using ZallaRen.AccountSettings;
using ZallaRen.Analytics;
using ZallaRen.Analytics.Interop.ComTypes;
using ZallaRen.Collections;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;
using ZallaRen.Communication.PerformanceTest;
using ZallaRen.Services.Events;
using ZallaRen.Settings2;
using ZallaRen.UsageStatistics;
using ZallaRen.Utilities;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient.ClientCommon;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Interop;
using ZallaRen.WpfClient.Modules.EventSubscriptions;
using ZallaRen.WpfClient.Modules.ProgressTracker.View;
using ZallaRen.WpfClient.Modules.Sharing;
using ZallaRen.WpfClient.Svg;
using ZallaRen.WpfClient.Utilities;

using Microsoft.Win32;

using Prism.Events;

namespace ZallaRen.WpfClient.Controls;

public class ClientShellWindow<TViewModel, TView> : ShellWindow<TViewModel, TView>
    where TViewModel : ClientShellViewModel<TView>
    where TView : IWindowView
{
    /// <summary>
    /// File extensions accepted for drag and drop. `IsBelnetorDocument` matches them ordinal and
    /// case-insensitive, so ".MBND" matches as well as ".mbnd".
    /// </summary>
    private static readonly string[] DropExtensions = [".mbnd", ".mbndt", ".mbndp"];
    /// <summary>
    /// Protected so derived shells can publish or subscribe. This class only stores it.
    /// </summary>
    protected readonly IEventAgency m_eventAgency;
    /// <summary>
    /// Set by `HandleIsCapturingChanged`. While true, `OnPreviewKeyDown` and `OnPreviewKeyUp` mark
    /// every key event handled before the base runs.
    /// </summary>
    private bool m_blockKeyboardInput;

    /// <summary>
    /// The three command handlers use the two-argument `AddHandler`, so they only see routed
    /// command events that no element below the window marked handled. `Model` is used in the
    /// handlers, not here.
    /// </summary>
    public ClientShellWindow(ILogger logger, IEventAgency eventAgency, IResetManager resetManager)
    {
        Logger = logger;
        ResetManager = resetManager;
        m_eventAgency = eventAgency;
        IsVisibleChanged += HandleIsVisibleChanged;

        AddHandler(CommandManager.PreviewExecutedEvent, new RoutedEventHandler(HandleUnhandledPreviewExecuteRoutedCommand));
        AddHandler(CommandManager.ExecutedEvent, new RoutedEventHandler(HandleUnhandledExecuteRoutedCommand));
        AddHandler(CommandManager.CanExecuteEvent, new RoutedEventHandler(HandleUnhandledCanExecuteRoutedCommand));
        AddHandler(CaptureProgressControl.IsCapturingChangedEvent, new RoutedPropertyChangedEventHandler<bool>(HandleIsCapturingChanged));
    }

    protected ILogger Logger { get; }

    protected IResetManager ResetManager { get; }

    /// <summary>
    /// Pushes the pending value of the element that raised the command into its binding source, so
    /// a command can act on text not yet committed by a focus change. Checks run in a fixed order:
    /// TextBox text, NumericUpDown value, ComboBox text, then PointInTimePicker. The first match
    /// wins, and other elements are left alone.
    /// </summary>
    protected void UpdateSourceText(object sender, ExecutedRoutedEventArgs e)
    {
        if ((e.OriginalSource is FrameworkElement fe) &&
            fe.GetBindingExpression(TextBox.TextProperty) is { } textBoxBinding)
        {
            textBoxBinding.UpdateSource();
            return;
        }

        if ((e.OriginalSource is FrameworkElement feb) &&
            feb.GetBindingExpression(NumericUpDown.ValueProperty) is { } numericUpDownBinding)
        {
            numericUpDownBinding.UpdateSource();
            return;
        }

        if ((e.OriginalSource is FrameworkElement fec) &&
            fec.GetBindingExpression(ComboBox.TextProperty) is { } comboBoxBinding)
        {
            comboBoxBinding.UpdateSource();
            return;
        }

        if ((e.OriginalSource is FrameworkElement fed) &&
            fed is PointInTimePicker pointInTimePicker)
        {
            pointInTimePicker.UpdateSource();
        }
    }

    /// <summary>
    /// Closing goes through `OnClosing`, which turns a close of a visible window into a hide.
    /// </summary>
    protected void HandleClose(object sender, ExecutedRoutedEventArgs e)
    {
        Logger.LogDebug("HandleClose");
        try
        {
            Close();
        }
        catch (InvalidOperationException ex)
        {
            //Seems to happen when trying to close the app multiple times in a row
            Logger.LogError(ex, "Close failed.");
        }
    }

    /// <summary>
    /// Showing notifies the model at once. Hiding notifies it later at Background priority, after
    /// pending layout and input work on the dispatcher has run.
    /// </summary>
    private void HandleIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        Logger.LogDebug($"HandleIsVisibleChanged: {e.OldValue}, {e.NewValue}");

        if ((bool)e.NewValue)
        {
            Model.Shown();
        }
        else
        {
            // Local function so `BeginInvoke` gets a delegate with no arguments.
            void action()
            {
                Model.Hidden();
            }

            Dispatcher.BeginInvoke(DispatcherPriority.Background, action);
        }
    }

    private void HandleUnhandledPreviewExecuteRoutedCommand(object sender, RoutedEventArgs e)
    {
        // The cast holds because this handler is registered only for
        // `CommandManager.PreviewExecutedEvent`.
        ExecutedRoutedEventArgs executedEventArgs = (ExecutedRoutedEventArgs)e;

        // [Ctrl] + z/y is handled in the DataGrids, TextBox and Dataform.

        if (executedEventArgs.Command == ApplicationCommands.Undo ||
            executedEventArgs.Command == ApplicationCommands.Redo)
        {
            // In the middle of an edit session in a DataGrid-control.
            if (DataGrid.CancelEditCommand.CanExecute(null, null))
            {
                // Cancels any open DataGrid cell edit so undo or redo does not act on a
                // half-edited cell.
                DataGrid.CancelEditCommand.Execute(null, null);
            }

            if (DataGrid.CancelEditCommand.CanExecute(null, null))
            {
                DataGrid.CancelEditCommand.Execute(null, null);
            }

            // [Ctrl] + z/y is handled in any other textboxes (e.g. chart title).
            if (Keyboard.FocusedElement is TextBox textBox)
            {
                // When the focused TextBox has nothing to undo, or for Redo nothing to redo, any
                // pending grid edit is committed instead. When it can still undo or redo, the
                // TextBox keeps the command.
                if (executedEventArgs.Command == ApplicationCommands.Undo)
                {
                    if (!textBox.CanUndo && Telerik.Windows.Controls.RadGridViewCommands.CommitEdit.CanExecute(null))
                    {
                        Telerik.Windows.Controls.RadGridViewCommands.CommitEdit.Execute(null);
                    }
                }
                else if (!textBox.CanRedo && Telerik.Windows.Controls.RadGridViewCommands.CommitEdit.CanExecute(null))
                {
                    Telerik.Windows.Controls.RadGridViewCommands.CommitEdit.Execute(null);
                }
            }
            else if (Telerik.Windows.Controls.RadGridViewCommands.CommitEdit.CanExecute(null))
            {
                // No TextBox has focus, so a pending grid edit is committed before the undo or
                // redo reaches the model.
                Telerik.Windows.Controls.RadGridViewCommands.CommitEdit.Execute(null);
            }
        }
        else if (executedEventArgs.Command == CommonCommands.EditExpression)
        {
            if (Telerik.Windows.Controls.RadGridViewCommands.CommitEdit.CanExecute(null))
            {
                // Commits a pending grid edit before expression editing begins.
                Telerik.Windows.Controls.RadGridViewCommands.CommitEdit.Execute(null);
            }
        }
        else if (executedEventArgs.Command == ApplicationCommands.Delete)
        {
            if (Telerik.Windows.Controls.RadGridViewCommands.CommitEdit.CanExecute(null))
            {
                // Commits a pending grid edit before the delete runs.
                Telerik.Windows.Controls.RadGridViewCommands.CommitEdit.Execute(null);
            }
        }

        // Every unhandled preview command reaches the model, whichever branch ran above.
        Model.PreviewExecute(executedEventArgs);
    }

    private void HandleUnhandledExecuteRoutedCommand(object sender, RoutedEventArgs e)
    {
        ExecutedRoutedEventArgs executedEventArgs = (ExecutedRoutedEventArgs)e;
        // Lets the view model run any command that no element in the tree handled.
        Model.Execute(executedEventArgs);
    }

    private void HandleUnhandledCanExecuteRoutedCommand(object sender, RoutedEventArgs e)
    {
        CanExecuteRoutedEventArgs canExecuteEventArgs = (CanExecuteRoutedEventArgs)e;
        // Lets the view model decide whether an unhandled command is enabled.
        Model.CanExecute(canExecuteEventArgs);
    }

    private void HandleIsCapturingChanged(object sender, RoutedPropertyChangedEventArgs<bool> e)
    {
        // `NewValue` is true while capturing and false afterwards, so keyboard blocking follows
        // the capture state.
        m_blockKeyboardInput = e.NewValue;
    }

    protected override void OnPreviewKeyDown(KeyEventArgs e)
    {
        if (m_blockKeyboardInput)
        {
            // Marking the preview handled stops the key from reaching the focused element. The
            // base call still runs.
            e.Handled = true;
        }

        base.OnPreviewKeyDown(e);
    }

    protected override void OnClosing(CancelEventArgs e)
    {
        Logger.LogDebug("OnClosing");
        // The base runs first, so a cancel set by its handlers is respected below.
        base.OnClosing(e);

        if (IsVisible)
        {
            Logger.LogDebug("OnClosing: IsVisible");
            if (!e.Cancel)
            {
                // A close of a visible window that nothing cancelled becomes a hide. The window
                // object survives, and `HandleIsVisibleChanged` reports `Hidden` to the model. A
                // close only goes through when the window is already hidden.
                e.Cancel = true;
                Logger.LogDebug("OnClosing: Hide");
                Hide();
            }
        }

        Logger.LogDebug("OnClosing done");
    }

    protected override void OnPreviewKeyUp(KeyEventArgs e)
    {
        if (m_blockKeyboardInput)
        {
            // Same blocking as in `OnPreviewKeyDown`, so key-up events are suppressed too.
            e.Handled = true;
        }

        base.OnPreviewKeyUp(e);
    }

    protected override void OnDrop(DragEventArgs e)
    {
        // Only file drops are handled. Other drag data falls through to the base.
        if (e.Data.GetDataPresent(DataFormats.FileDrop))
        {
            var itemPaths = e.Data.GetData(DataFormats.FileDrop) as string[];
            if (itemPaths != null)
            {
                Model.Open(itemPaths.Select(f => "file://" + Mri.EscapePath(f)).ToArray());
            }

            // Set even when the data was not a string array, so the drop counts as consumed.
            e.Handled = true;
        }

        base.OnDrop(e);
    }

    protected override void OnDragEnter(DragEventArgs e)
    {
        // Enter and over use the same test, so the cursor shows Copy only for accepted files and
        // None otherwise.
        e.Effects = IsBelnetorDocument(e.Data) ? DragDropEffects.Copy : DragDropEffects.None;
        e.Handled = true;
        base.OnDragEnter(e);
    }

    protected override void OnDragOver(DragEventArgs e)
    {
        e.Effects = IsBelnetorDocument(e.Data) ? DragDropEffects.Copy : DragDropEffects.None;
        e.Handled = true;
        base.OnDragOver(e);
    }

    /// <summary>
    /// Returns true when at least one dropped path has an accepted extension. For example, "a.txt"
    /// plus "b.MBNDT" gives true, and "a.txt" alone gives false. A file drop whose data is not a
    /// string array also returns true. Non-file data returns false.
    /// </summary>
    private static bool IsBelnetorDocument(IDataObject data)
    {
        if (data.GetDataPresent(DataFormats.FileDrop))
        {
            var itemPaths = data.GetData(DataFormats.FileDrop) as string[];
            if (itemPaths != null)
            {
                var extensions = itemPaths.Select(Path.GetExtension);
                // `Path.GetExtension` returns null only for a null path, so null paths are
                // skipped. A path without an extension gives "", which never matches.
                return extensions.Where(extension => extension != null).Any(extension => DropExtensions.Contains(extension, StringComparer.OrdinalIgnoreCase));
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Builds a context menu of internal diagnostic actions and opens it at once. Each action is
    /// filed under a top-level feature item. Users without the "FeatureInternalTools" access right
    /// get nothing.
    /// </summary>
    protected void ShowDebugMenu()
    {
        if (!Model.Resolver.Resolve<IAccountRoleSource>().HasAccess("FeatureInternalTools"))
        {
            return;
        }

        var menu = new ContextMenu();
        // Forces a full garbage collection across all generations.
        addAction("Diagnostics", "GC", (s, a) => GC.Collect(GC.MaxGeneration));
        addAction("Diagnostics", "Counters", (object s, RoutedEventArgs a) =>
        {
            // The message is formatted before the collection below, so it shows the counts as they
            // were when the item was clicked.
            string message = string.Format(
                CultureInfo.CurrentCulture,
                "The number of objects that are either still alive or has not yet been finalized." +
                "\r\n\r\n" +
                "AnalyticsDocumentViewModel: {0}\r\nBrowseDocumentViewModel: {1}\r\nOleDocumentObject: {2}\r\nOleDocumentItem: {3}" +
                "\r\nBinderWindowViewModel: {4}\r\nAnalyticsLinkDocumentViewModel: {5}",
                GlobalCounters.AnalyticsDocumentViewModelCount,
                GlobalCounters.BrowseDocumentViewModelCount,
                GlobalCounters.DocumentOleObjectCount,
                GlobalCounters.DocumentOleItemCount,
                GlobalCounters.BinderWindowViewModelCount,
                GlobalCounters.AnalyticsLinkDocumentViewModelCount);

            GC.Collect(GC.MaxGeneration);
            // The collection and finalizer wait only run after the message text is fixed, so they
            // do not change the numbers shown.
            GC.WaitForPendingFinalizers();

            TaskDialog nfDialog = new TaskDialog
            {
                Title = "Quanovel",
                Header = "Counters",
                Content = message,
                StandardButtons = TaskDialogButton.Ok,
                Owner = this,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            nfDialog.ShowTaskDialog();
        });
        addAction("Diagnostics", "Toggle usage counter log",(object s, RoutedEventArgs a) =>
        {
            CounterLoggerService counterLoggerService = Model.Resolver.Resolve<CounterLoggerService>();
            // Flips logging, then saves the new state to usage statistics settings. Both the load
            // and the save block the UI thread until they finish.
            counterLoggerService.EnableLogging = !counterLoggerService.EnableLogging;

            IUsageStatisticsConfiguration settings =
                Model.Resolver.Resolve<ISettingsRepository>().Load<IUsageStatisticsConfiguration>().Result;
            settings.LogIsActive = counterLoggerService.EnableLogging;
            Model.Resolver.Resolve<ISettingsRepository>().Save(settings).Wait();
        });
        addAction("User interface", "App size 1280x768 (+border)", (s, a) =>
        {
            // Adds the resize-frame thickness for the left and right sides, and below for top and
            // bottom. The nominal size is then measured inside the frame.
            Width = 1280 + (2 * SystemParameters.ResizeFrameVerticalBorderWidth);
            Height = 768 + (2 * SystemParameters.ResizeFrameHorizontalBorderHeight);
            // Restores the window from maximized or minimized so the new size takes effect.
            WindowState = WindowState.Normal;
        });
        addAction("User interface", "App size 1600x900 (+border)", (s, a) =>
        {
            Width = 1600 + (2 * SystemParameters.ResizeFrameVerticalBorderWidth);
            Height = 900 + (2 * SystemParameters.ResizeFrameHorizontalBorderHeight);
            WindowState = WindowState.Normal;
        });
        addAction("Data & series", "Incremental update of dictionary", (s, a) => Model.Resolver.Resolve<IDictionaryAttributeCollectionSource>().DoIncrementalUpdate(true));
        // These items publish the periodic task events by hand, so their subscribers run now
        // instead of on schedule.
        addAction("Background tasks", "Do thirty second event", (s, a) => Model.Resolver.Resolve<IEventAggregator>().GetEvent<ThirtySecondTaskEvent>().Publish());
        addAction("Background tasks", "Do five minute event", (s, a) => Model.Resolver.Resolve<IEventAggregator>().GetEvent<FiveMinuteTaskEvent>().Publish());
        addAction("Background tasks", "Do hourly event", (s, a) => Model.Resolver.Resolve<IEventAggregator>().GetEvent<HourlyTaskEvent>().Publish());
        addAction("Background tasks", "Do daily event", (s, a) => Model.Resolver.Resolve<IEventAggregator>().GetEvent<DailyTaskEvent>().Publish());
        addAction("Background tasks", "Do nightly task event", (s, a) => Model.Resolver.Resolve<IEventAggregator>().GetEvent<NightlyTaskEvent>().Publish());
        addAction("Account & session", "Test server preference", (s, a) => DebugTestServerPerformance());
        addAction("Sharing", "Share Quanovel URL", (s, a) => DebugShare());

        // Derived shells add their own items here, using the same helpers, before the remaining
        // fixed items.
        AddDebugMenuItems(addAction, addGroup);

        addAction("Subscriptions", "Show subscription toast", (s, a) =>
        {
            var mri = new Mri("quanovel://quanovelfilestore/quanovel/filestore/Blog%20and%20social%20media%20charts/2022/August/ECB%20blog/EA%20inflation%20contribution.mbnd");
            // Builds an update payload for a fixed item so the subscription toast can be shown
            // without a real server change.
            var payload = new SubscriptionUpdatedPayload(
                new ItemUpdatedPayload(mri, mri, AnalyticsProperties.Services.EventSubscription.UpdateType.Children, DateTime.Now, null, false), false, false,
                new EventSubscription(mri, true, true, true, new List<string>())
            );

            // Publishing returns a task. Its exceptions are ignored, so a failing subscriber does
            // not surface here.
            Model.Resolver.Resolve<IEventAgency>().GetEvent<EventSubscriptionEvent, SubscriptionUpdatedPayload>().Publish(payload).IgnoreExceptions();
        });

        var charts = new MenuItem
        {
            Header = "Save SVG screenshot...",
            InputGestureText = "Ctrl+Shift+P"
        };
        // The gesture text is only shown on the item. The click handler is `SaveScreenshot`.
        addDebugFeature("Charts & export", charts, SaveScreenshot);

        addAction("Notifications", "Show quanovel out of date!", (s, a) =>
        {
            // The close callback always returns true.
            var notification = new Notification(NotificationType.Update, "It would seem your version of Quanovel is out of date!", isClosePressed => true);
            Model.Resolver.Resolve<INotificationService>().Add(notification);
        });
        // The menu is attached, opened, and detached again when it closes, so each call builds a
        // fresh menu.
        ContextMenu = menu;
        menu.IsOpen = true;
        menu.Closed += (s, a) => ContextMenu = null;

        // Returns the top-level item for a feature, creating it if needed. A new item goes in at
        // the index equal to the number of existing items whose header sorts before it, ignoring
        // case. With "Background tasks" and "Diagnostics" present, "Charts & export" goes in at
        // index 1. Headers are cast to string, so every top-level header must be a string.
        MenuItem getTopMenuItem(string feature)
        {
            var item = menu.Items.OfType<MenuItem>().FirstOrDefault(item => (string)item.Header == feature);
            if (item is not null)
            {
                return item;
            }
            var newItem = new MenuItem { Header = feature };
            // Equals a sorted insertion point as long as the items already in the menu are in
            // order, which holds because every top-level item is added here.
            int index = menu.Items.OfType<MenuItem>().Count(item => StringComparer.OrdinalIgnoreCase.Compare((string)item.Header, feature) < 0);
            menu.Items.Insert(index, newItem);
            return newItem;
        }

        void addDebugFeature(string feature, MenuItem item, RoutedEventHandler action)
        {
            item.Click += action;
            getTopMenuItem(feature).Items.Add(item);
        }

        void addAction(string feature, string header, RoutedEventHandler action)
        {
            addDebugFeature(feature, new MenuItem { Header = header }, action);
        }

        // Adds a submenu of several actions under one feature item. An empty items array adds a
        // group with no children.
        void addGroup(string feature, string groupHeader, params (string header, RoutedEventHandler action)[] items)
        {
            var group = new MenuItem { Header = groupHeader };
            foreach (var (header, action) in items)
            {
                var item = new MenuItem { Header = header };
                item.Click += action;
                group.Items.Add(item);
            }
            getTopMenuItem(feature).Items.Add(group);
        }
    }

    /// <summary>
    /// Hook for derived shells. The base adds nothing.
    /// </summary>
    protected virtual void AddDebugMenuItems(Action<string, string, RoutedEventHandler> addAction, Action<string, string, (string header, RoutedEventHandler action)[]> addGroup)
    {
    }

    /// <summary>
    /// Renders the clicked element (`sender`) to an SVG file. Any failure goes to the error sink,
    /// because an async void method would otherwise let the exception escape onto the dispatcher.
    /// </summary>
    protected async void SaveScreenshot(object sender, RoutedEventArgs e)
    {
        // Must start on the UI thread.
        TaskUtilities.VerifyAccess();

        //to allow the menu to close
        try
        {
            // `ConfigureAwait(true)` resumes on the UI context, which rendering the element
            // requires.
            await Task.Delay(5000).ConfigureAwait(true);
            Model.Resolver.Resolve<IRenderToSvg>().SaveToFile(sender);
        }
        catch (Exception exc)
        {
            Model.Resolver.Resolve<IErrorSink>().ReportError(exc, "There was an error when saving the screenshot");
        }
    }

    /// <summary>
    /// Runs the platform spell checker for "en-US" over `text` and shows one dialog. It is a
    /// warning that lists the issues when any exist, and information otherwise.
    /// </summary>
    private void SpellCheckTest(string text)
    {
        ISpellCheckerFactory factory = new SpellCheckerFactory();

        IMessageBoxFacade messageBoxFacade = Model.Resolver.Resolve<IMessageBoxFacade>();

        string language = "en-US";
        if (factory.IsSupported(language))
        {
            ISpellChecker checker = factory.CreateSpellChecker(language);

            StringBuilder results = new StringBuilder();

            IEnumSpellingError errors = checker.ComprehensiveCheck(text);
            if (errors != null)
            {
                // The enumerator returns null when it has no more errors, which ends the loop.
                while (true)
                {
                    ISpellingError error = errors.Next();

                    if (error == null)
                    {
                        break;
                    }

                    // Offsets are relative to `text`. For "teh cat", an error at StartIndex 0 with
                    // Length 3 gives "teh".
                    string word = text.Substring((int)error.StartIndex, (int)error.Length);

                    CORRECTIVE_ACTION action = error.CorrectiveAction;

                    if (action == CORRECTIVE_ACTION.GET_SUGGESTIONS)
                    {
                        string[] strings = checker.Suggest(word).EnumerateIEnumString().ToArray();
                        results.AppendFormat(CultureInfo.CurrentCulture, "Suggestion: spelling of '{0}' should be (one of) '{1}'\n", word, string.Join(", ", strings));
                    }
                    else if (action == CORRECTIVE_ACTION.REPLACE)
                    {
                        string suggestion = error.Replacement;
                        results.AppendFormat(CultureInfo.CurrentCulture, "Suggestion: replace '{0}' with '{1}'\n", word, suggestion);
                    }
                    else if (action == CORRECTIVE_ACTION.DELETE)
                    {
                        // Corrective actions other than the three handled add no line, so they
                        // count as no issue.
                        results.AppendFormat(CultureInfo.CurrentCulture, "Suggestion: remove '{0}'\n", word);
                    }
                }
            }

            if (results.Length > 0)
            {
                messageBoxFacade.ShowDialog("Spelling issues in '" + text + "':\n" + results, "Spell check", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            else
            {
                messageBoxFacade.ShowDialog("No spelling errors in '" + text + "'", "Spell check", MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }
        else
        {
            messageBoxFacade.ShowDialog("No spell checker for available", "Spell check", MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }

    /// <summary>
    /// Measures each configured server and shows the timings. `Result` calls block the UI thread
    /// until settings load and the test finishes. The token source is handed to the progress
    /// tracker, which can cancel the test.
    /// </summary>
    private void DebugTestServerPerformance()
    {
        ISettingsRepository settings = Model.Resolver.Resolve<ISettingsRepository>();

        var stopwatchFactory = Model.Resolver.Resolve<IStopwatchFactory>();
        IConnectorConfiguration connectorConfiguration = settings.Load<IConnectorConfiguration>().Result;
        ICommunicationState communicationState = settings.Load<ICommunicationState>().Result;

        IProgressTrackerController progressController = Model.Resolver.Resolve<IProgressTrackerController>();

        CancellationTokenSource tokenSource = new CancellationTokenSource();
        var performanceTester = new CommunicationPerformanceTester(communicationState.ServerList.ToList(), connectorConfiguration,
            communicationState.EscapedServiceName, stopwatchFactory, Logger,
            tokenSource.Token);

        try
        {
            // Called before reading `TestResult.Result`, so progress is shown for the task that is
            // then awaited synchronously.
            progressController.ShowProgressTracker(performanceTester.TestResult, tokenSource, "Testing server performance...");
            IList<Pair<string, long>> result = performanceTester.TestResult.Result;
            IMessageBoxFacade messageBoxFacade = Model.Resolver.Resolve<IMessageBoxFacade>();
            var builder = new StringBuilder();
            foreach (Pair<string, long> pair in result)
            {
                // One line per server, formatted as "name : N ms" with invariant culture.
                builder.AppendFormat(CultureInfo.InvariantCulture, "{0} : {1} ms\n", pair.First, pair.Second);
            }
            messageBoxFacade.ShowDialog(builder.ToString(), "Server performance test result", MessageBoxButton.OK, MessageBoxImage.Information);
        }
        catch (Exception exc)
        {
            // Also catches a failed or cancelled test surfacing through `Result`.
            Model.Resolver.Resolve<IErrorSink>().ReportError(exc, "There was an error when checking server performance");
        }
    }

    /// <summary>
    /// Shares a fixed web link through the platform share service when the system supports it.
    /// Otherwise it shows an error dialog. Exceptions go to the error sink.
    /// </summary>
    private void DebugShare()
    {
        var share = Model.Resolver.Resolve<IShareData>();

        try
        {
            if (share.CanShareData)
            {
                share.Share(new DataToShare("Quanovel URL", "A link to the Quanovel web site")
                {
                    WebLink = new Uri("https://www.quanovel.com")
                });
            }
            else
            {
                Model.Resolver.Resolve<IMessageBoxFacade>().ShowDialog("Cannot share data in this version of Windows", "Sharing", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        catch (Exception exc)
        {
            Model.Resolver.Resolve<IErrorSink>().ReportError(exc, "There was an error when testing Twitter");
        }
    }
}
