using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using ZallaRen.Browse.Actions;
using ZallaRen.Common;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Utilities;

namespace ZallaRen.WpfClient.Activities
{
	/// <summary>
	/// Base of the activities: its name, resolver and actions, the view state that the activity
	/// manager sets, and its menu and tool bar (<see cref="CreateMenu"/>, <see cref="CreateToolBar"/>).
	/// As a command target it offers a routed command first to <see cref="ChildCommandTarget"/>,
	/// then to the handlers added through <see cref="AddHandler"/>. As a link target it opens the
	/// links that name one of its link actions (<see cref="OpenActionLinks"/>) and no files.
	/// </summary>
	public abstract class ActivityBase : PropertyChangedBase, IActivity, ICommandTarget, IForegroundAware
	{
		private readonly CommandHandlers m_handlers = new();
		private bool m_isHighlighted;
		private bool m_isPrimary;
		private bool m_isMaximized;
		private bool m_isMainViewMaximized;
		private bool m_isInForeground;

		protected ActivityBase(IResolver resolver, string name, IActionSource? actionSource = null)
		{
			Resolver = resolver;
			Name = name;
			ActionSource = actionSource!;
		}

		public string Name { get; }

		public IActionSource ActionSource { get; }

		public IResolver Resolver { get; }

		public abstract object CreateMenu();

		public abstract object CreateToolBar();

		public bool IsHighlighted
		{
			get => m_isHighlighted;
			set => UpdateProperty(ref m_isHighlighted, value);
		}

		public virtual IEnumerable<string> CommandBarPriority => Array.Empty<string>();

		public bool IsPrimary
		{
			get => m_isPrimary;
			set => UpdateProperty(ref m_isPrimary, value);
		}

		public bool IsMaximized
		{
			get => m_isMaximized;
			set => UpdateProperty(ref m_isMaximized, value);
		}

		public virtual bool IsMainViewMaximized
		{
			get => m_isMainViewMaximized;
			set => UpdateProperty(ref m_isMainViewMaximized, value);
		}

		/// <summary>
		/// Set by the activity manager when the activity's view becomes the active one and when
		/// another takes its place.
		/// </summary>
		public bool IsInForeground
		{
			get => m_isInForeground;
			set
			{
				if (UpdateProperty(ref m_isInForeground, value))
					OnIsInForegroundChanged();
			}
		}

		protected virtual void OnIsInForegroundChanged()
		{
		}

		/// <summary>
		/// The target that gets the routed commands before the activity's own handlers; none by
		/// default.
		/// </summary>
		protected virtual ICommandTarget? ChildCommandTarget => null;

		/// <summary>
		/// Handles the command while this activity is the target; without canExecute it can always
		/// execute.
		/// </summary>
		protected void AddHandler(ICommand command, Action<object?> execute, Func<object?, bool>? canExecute = null)
		{
			m_handlers.Add(command, execute, canExecute);
		}

		public void PreviewExecute(ExecutedRoutedEventArgs e)
		{
			ChildCommandTarget?.PreviewExecute(e);
		}

		public void Execute(ExecutedRoutedEventArgs e)
		{
			m_handlers.Execute(ChildCommandTarget, e);
		}

		public void CanExecute(CanExecuteRoutedEventArgs e)
		{
			m_handlers.CanExecute(ChildCommandTarget, e);
		}

		/// <summary>
		/// Opens each quanovel link whose host names a link action (<see cref="IMriAction"/>) that the
		/// activity's module registered under that name ("quanovel://browse/node" to "browse") and
		/// returns those links; the others are left to the file links.
		/// </summary>
		public virtual async Task<IReadOnlyCollection<Mri>> OpenActionLinks(IReadOnlyCollection<Mri> links)
		{
			var opened = links.Where(link => link.IsQuanovel && Resolver.IsRegistered<IMriAction>(link.Host)).ToList();
			foreach (var link in opened)
				await Resolver.Resolve<IMriAction>(link.Host).Open(link).ConfigureAwait(true);
			return opened;
		}

		public virtual Task<IReadOnlyCollection<Mri>> OpenFileLinks(IReadOnlyCollection<Mri> links, CancellationToken cancellationToken)
		{
			return Task.FromResult<IReadOnlyCollection<Mri>>(Array.Empty<Mri>());
		}

		/// <summary>
		/// Nothing to keep: closing goes on.
		/// </summary>
		public virtual CancelResult Closing(CloseMode mode)
		{
			return CancelResult.None;
		}
	}
}
