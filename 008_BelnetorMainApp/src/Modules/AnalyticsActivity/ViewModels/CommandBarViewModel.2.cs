using System;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels
{
	/// <summary>
	/// An <see cref="ICommandBar"/> implementation wrapping another <see cref="ICommandBar"/> and
	/// controllable by an <see cref="IManuscriptViewModel"/>.
	/// </summary>
	public sealed class CommandBarViewModel : ViewModelBase, ICommandBar
	{
		/// <summary>
		/// Creates a command bar pass-through object.
		/// </summary>
		public CommandBarViewModel(ICommandBar inner)
		{
			// Only this constructor sets IsEnabled; the manuscript overload leaves it false.
			this.Content = inner;
			this.IsEnabled = true;
		}

		/// <summary>
		/// Creates a command bar pass-through object.
		/// </summary>
		public CommandBarViewModel(ICommandBar inner, IManuscriptViewModel manuscript)
		{
			this.Content = inner;
			// IsEnabled stays false here because the getter-only property is not assigned in this
			// overload.
			this.Manuscript = manuscript;
		}

		/// <inheritdoc cref="ICommandBar.Identifier" />
		public Guid Identifier => this.Content.Identifier;

		/// <inheritdoc cref="ICommandBar.CommandGroup" />
		public string CommandGroup => this.Content.CommandGroup;

		/// <inheritdoc cref="ICommandBar.Description" />
		public string Description => this.Content.Description;

		/// <inheritdoc cref="ICommandBar.IsEnabled" />
		public bool IsEnabled { get; }

		/// <summary>
		/// The manuscript view model controlling this command bar instance, or <c>null</c> when not
		/// applicable.
		/// </summary>
		public IManuscriptViewModel? Manuscript { get; }

		/// <summary>
		/// The inner command bar.
		/// </summary>
		public ICommandBar Content { get; }
	}
}
