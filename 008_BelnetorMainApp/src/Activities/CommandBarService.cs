/*
 * Keeps the command bars region in step with the current activity. On an activity change or a
 * refresh request, it removes every view after the first, adds the current activity's command bars
 * and activates one of them. Refreshes run later through a Render-priority foreground call, and a
 * dirty flag folds repeated requests into one refresh. While a refresh runs, an updating flag
 * makes the service ignore its own region changes. Outside refreshes, the active view is recorded
 * per activity so that the choice can be restored later.
 */
using System.Collections.Specialized;

using ZallaRen;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Infrastructure;

using Prism.Events;
using Prism.Regions;


namespace Belnetor.MainApp.Activities;

public sealed class CommandBarService : ICommandBarService
{
	public CommandBarService(IActivityManager activityManager, IEventAggregator eventAggregator, IForeground foreground, IRegionManager regionManager)
	{
		m_activityManager = activityManager;
		m_foreground = foreground;
		m_regionManager = regionManager;

		var activeCommandBarViews = CommandBarsRegion.ActiveViews;
		((INotifyCollectionChanged)activeCommandBarViews).CollectionChanged += HandleActiveCommandBarChanged;
		eventAggregator.GetEvent<ActivityChangedEvent>().Subscribe(HandleActivityChanged, ThreadOption.UIThread);
	}

	private void HandleActivityChanged(ActivityChangedEventPayload obj)
	{
		NotifyRefresh(restoreSelection: true);
	}

	public void NotifyRefresh(bool restoreSelection = false)
	{
		// NOTE: We defer execution to handle situations in which refresh is requested many times rapidly.

		TaskUtilities.VerifyAccess();

		// Requests made while a refresh is running are dropped, since that refresh already
		// rebuilds the bars.
		if (m_updatingCommandBars)
		{
			return;
		}

		m_commandBarsDirty = true;
		// Every call queues its own callback, but only the first to run finds the dirty flag set
		// and does the work, using its own restoreSelection. For example, three calls before
		// rendering queue three callbacks, and the second and third return at once.
		m_foreground.BeginInvoke(MaybeRefreshCommandBars, ForegroundPriority.Render, restoreSelection);
	}

	public void ActivateCommandBarGroup(string name)
	{
		ArgumentNullExceptionEx.ThrowIfNull(name, nameof(name));
		var region = CommandBarsRegion;
		// Matches CommandGroup by ordinal comparison and takes the first matching view; a name
		// with no match changes nothing.
		var cb = region?.Views.OfType<ICommandBar>().FirstOrDefault(cb => string.Equals(cb.CommandGroup, name, StringComparison.Ordinal));
		if (cb is not null)
		{
			region!.Activate(cb);
		}
	}

	private IRegion CommandBarsRegion => m_regionManager.Regions["CommandBarsRegion"];

	private void MaybeRefreshCommandBars(bool restoreSelection)
	{
		if (!m_commandBarsDirty)
		{
			return;
		}

		m_updatingCommandBars = true;
		try
		{
			var source = m_activityManager.Current as ICommandBarSource;

			var region = CommandBarsRegion;
			// The first view is kept across refreshes; it is the view that a remembered Actions
			// choice activates.
			foreach (var item in region.Views.Skip(1).ToArray())
			{
				region.Remove(item);
			}

			// With no source only the first view remains, and the finally block still clears both
			// flags.
			if (source is null)
			{
				return;
			}

			foreach (var commandBar in source.CommandBars)
			{
				region.Add(commandBar);
			}

			ActivatePreferredCommandBarGroup(restoreSelection);
		}
		finally
		{
			m_updatingCommandBars = false;
			m_commandBarsDirty = false;
		}
	}

	private void ActivatePreferredCommandBarGroup(bool restoreSelection)
	{
		var activity = m_activityManager.Current;
		if (activity is not null)
		{
			var region = CommandBarsRegion;
			// A remembered Actions choice is honoured even when restoreSelection is false. Any
			// other remembered bar is restored only when restoreSelection is true and the bar is
			// still in the region. Otherwise the memory is dropped and the priority list decides.
			if (m_activeCommandBar.TryGetValue(activity, out var selectedCommandBarIdentifier))
			{
				if (selectedCommandBarIdentifier == ActionsIdentifier)
				{
					var cb = region.Views.First();
					region.Activate(cb);
					return;
				}
				else if (restoreSelection)
				{
					var cb = region.Views.OfType<ICommandBar>()
						.FirstOrDefault(cb => cb.Identifier == selectedCommandBarIdentifier);
					if (cb is not null)
					{
						region.Activate(cb);
						return;
					}
				}
				m_activeCommandBar.Remove(activity);
			}

			foreach (var commandBarGroup in activity.CommandBarPriority)
			{
				var group = commandBarGroup; // Necessary to capture the group in the lambda below because it is modified on each iteration of the foreach statement.
				// Within a group the last matching view wins, unlike ActivateCommandBarGroup,
				// which takes the first.
				var cb = region.Views.OfType<ICommandBar>().LastOrDefault(cb => string.Equals(cb.CommandGroup, group, StringComparison.Ordinal));
				if (cb is not null)
				{
					region.Activate(cb);
					return;
				}
			}
		}
	}

	private void HandleActiveCommandBarChanged(object sender, NotifyCollectionChangedEventArgs e)
	{
		// Activations made by the refresh itself are not recorded as the user's choice.
		if (m_updatingCommandBars)
		{
			return;
		}

		var activity = m_activityManager.Current;
		if (activity is not null)
		{
			var activeView = CommandBarsRegion.ActiveViews.FirstOrDefault();
			if (activeView is ICommandBar commandBar)
			{
				m_activeCommandBar[activity] = commandBar.Identifier;
			}
			else if (activeView is null)
			{
				m_activeCommandBar.Remove(activity);
			}
			else
			{
				// NOTE: We differentiate between "Actions" and the default command bar (which is the only
				// other command bar a registered IActivity can have). This is necessary to ensure that
				// the correct default command bar is selected when e.g. switching between analysis documents.
				m_activeCommandBar[activity] = ActionsIdentifier;
			}
		}
	}

	private readonly IActivityManager m_activityManager;
	private readonly IForeground m_foreground;
	private readonly IRegionManager m_regionManager;
	private bool m_updatingCommandBars;
	private bool m_commandBarsDirty;
	/// <summary>
	/// Last selected command bar for each activity instance, or ActionsIdentifier when the active
	/// view was not an ICommandBar.
	/// </summary>
	private readonly IDictionary<IActivity, Guid> m_activeCommandBar = new Dictionary<IActivity, Guid>();

	/// <summary>
	/// A value created once per process and used only as the marker for the Actions choice.
	/// </summary>
	private static readonly Guid ActionsIdentifier = Guid.NewGuid();
}
