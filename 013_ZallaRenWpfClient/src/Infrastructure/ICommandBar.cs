using System;

namespace ZallaRen.WpfClient.Infrastructure
{
	/// <summary>
	/// A command bar shown in the command bars region. Bars of one command group stand for the
	/// same place in the ribbon; the identifier tells a bar apart when the selection is restored.
	/// </summary>
	public interface ICommandBar
	{
		Guid Identifier { get; }

		string CommandGroup { get; }

		string Description { get; }

		bool IsEnabled { get; }
	}

	/// <summary>
	/// An activity or view that contributes command bars while it is current.
	/// </summary>
	public interface ICommandBarSource
	{
		IReadOnlyList<ICommandBar> CommandBars { get; }
	}

	/// <summary>
	/// Keeps the command bars region in step with the current activity.
	/// </summary>
	public interface ICommandBarService
	{
		/// <summary>
		/// Asks for the command bars to be gathered again; restoreSelection brings back the bar that
		/// the user last picked in the activity.
		/// </summary>
		void NotifyRefresh(bool restoreSelection = false);

		/// <summary>
		/// Activates the bar of the named command group, if one is shown.
		/// </summary>
		void ActivateCommandBarGroup(string name);
	}

	/// <summary>
	/// Command bar service of a program that shows no command bars (the add-ins, published assets).
	/// </summary>
	public sealed class NullCommandBarService : ICommandBarService
	{
		public void NotifyRefresh(bool restoreSelection = false)
		{
		}

		public void ActivateCommandBarGroup(string name)
		{
		}
	}
}
