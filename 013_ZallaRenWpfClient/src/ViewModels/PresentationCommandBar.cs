using System;
using ZallaRen.WpfClient.Infrastructure;

namespace ZallaRen.WpfClient.ViewModels
{
	/// <summary>
	/// Base of the command bars that a presentation shows in the "PresentationBar" group. All bars of
	/// one kind share the identifier, so the bar the user picked is found again in another document.
	/// </summary>
	public abstract class PresentationCommandBar : ViewModelBase, ICommandBar
	{
		public const string PresentationBarGroup = "PresentationBar";

		public Guid Identifier => GetType().GUID;

		public string CommandGroup => PresentationBarGroup;

		public virtual string Description => "Presentation";

		public bool IsEnabled => true;
	}
}
